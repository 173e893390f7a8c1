/*
 * Bit flags for an interruption filter, one bit per activity from 1 to 128. All is int.MaxValue,
 * which sets every non-sign bit.
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
[global::System.Flags]
public enum InterruptionFilter {
    Skill = 1,
    Item = 2,
    TrampolinistAim = 4,
    DriveVehicle = 8,
    EatCheese = 16,
    TransportCheese = 32,
    Bubble = 64,
    Knockback = 128,
    All = 2147483647,
}
}
