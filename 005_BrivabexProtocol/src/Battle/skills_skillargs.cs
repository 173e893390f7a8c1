using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Composite members are bit unions: FriendsAndSelf 3 is Self | Friends, and All 7 is all three
/// bits.
/// </summary>
[global::System.Flags]
public enum TargetTeamFilter {
    None = (int) 0,
    Self = (int) 1,
    Friends = (int) 2,
    Enemies = (int) 4,
    FriendsAndSelf = (int) 3,
    All = (int) 7,
}

[global::System.Flags]
public enum TargetRoleFilter {
    None = (int) 0,
    Cat = (int) 1,
    Mouse = (int) 2,
    All = (int) 3,
}

[global::System.Flags]
public enum TargetStatusFilter {
    None = (int) 0,
    Blocking = (int) 1,
    Visible = (int) 2,
    Ground = (int) 4,
    All = (int) 7,
    /// <summary>
    /// ExceptBlocking is 6, which is Visible | Ground, or All without Blocking.
    /// </summary>
    ExceptBlocking = (int) 6,
}
}
