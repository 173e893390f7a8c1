/*
 * Enums describing a battle: how it was entered, its flags, its gameplay mode and its room size.
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Stored as a byte, so values must stay within 0 to 255.
/// </summary>
public enum BattleEntry : byte {
    Development = 0,
    Tutorial = 1,
    TrainingCamp = 2,
    FreestyleMatch = 3,
    LadderTournament = 4,
    Directly = 5,
}

[global::System.Flags]
public enum BattleFlags {
    None = 0,
    CompleteMatch = 1,
    NewbieBattle = 2,
}

/// <summary>
/// Tournament is an alias of Sym3v3 (1), so the two compare equal and the value 2 has no name.
/// </summary>
public enum BattleGameplay : byte {
    Cheese = 0,
    Sym3v3 = 1,
    Tournament = Sym3v3,
    Story = 3,
    BattleGround = 4,
    Survival = 5,
    Battle1V1V1V1 = 6,
    Tag = 7,
    ScoreBattle = 8,
    Pass = 9,
}

public enum BattleRoomSize : byte {
    Small = 0,
    Medium = 1,
    Large = 2,
    Shared = 3,
}
}
