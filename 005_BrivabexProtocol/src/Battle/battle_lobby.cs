using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Stored as a byte, so values must stay within 0 to 255 despite the int casts.
/// </summary>
public enum BattleEntry : byte {
    Development = (int) 0,
    Tutorial = (int) 1,
    TrainingCamp = (int) 2,
    FreestyleMatch = (int) 3,
    LadderTournament = (int) 4,
    Directly = (int) 5,
}

/// <summary>
/// CompleteMatch and NewbieBattle are separate bits and may be set together. None is the empty set.
/// </summary>
[global::System.Flags]
public enum BattleFlags {
    None = (int) 0,
    CompleteMatch = (int) 1,
    NewbieBattle = (int) 2,
}

public enum BattleGameplay : byte {
    Cheese = (byte) 0,
    Sym3v3 = (byte) 1,
    Tournament = Sym3v3,
    Story = (byte) 3,
    BattleGround = (byte) 4,
    Survival = (byte) 5,
    Battle1V1V1V1 = (byte) 6,
    Tag = (byte) 7,
    ScoreBattle = (byte) 8,
    Pass = (byte) 9,
}

public enum BattleRoomSize : byte {
    Small = (byte) 0,
    Medium = (byte) 1,
    Large = (byte) 2,
    Shared = (byte) 3,
}
}
