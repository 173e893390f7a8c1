/*
 * Bit-flag filters for choosing targets by team, role and status. The combined members are unions
 * of the single bits, for example FriendsAndSelf = 1 | 2 = 3 and ExceptBlocking = 2 | 4 = 6.
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
[global::System.Flags]
public enum TargetTeamFilter {
    None = 0,
    Self = 1,
    Friends = 2,
    Enemies = 4,
    FriendsAndSelf = 3,
    All = 7,
}

[global::System.Flags]
public enum TargetRoleFilter {
    None = 0,
    Cat = 1,
    Mouse = 2,
    All = 3,
}

[global::System.Flags]
public enum TargetStatusFilter {
    None = 0,
    Blocking = 1,
    Visible = 2,
    Ground = 4,
    All = 7,
    ExceptBlocking = 6,
}
}
