using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// One bit per interruption source. All is int.MaxValue, so it also covers unnamed bits.
/// </summary>
[global::System.Flags]
public enum InterruptionFilter {
    Skill = (int) 1,
    Item = (int) 2,
    TrampolinistAim = (int) 4,
    DriveVehicle = (int) 8,
    EatCheese = (int) 16,
    TransportCheese = (int) 32,
    Bubble = (int) 64,
    Knockback = (int) 128,
    All = (int) 2147483647,
}
}
