/*
 * Declares the battle team ids, 0 to 5 with Neutral at 0, and the numbered reasons a player's
 * score can change.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum BattleTeamId {
    Neutral = 0,
    Cat = 1,
    Mouse = 2,
    Red = 3,
    Blue = 4,
    Green = 5,
}

/// <summary>
/// Values fall in three ranges with gaps: 21 to 32, 41 to 54, and 61 to 69. Streaks count up by
/// one, for example QuintupleKill is Kill + 4.
/// </summary>
public enum PlayerScoreReason {
    Kill = 21,
    DoubleKill = 22,
    TripleKill = 23,
    QuadrupleKill = 24,
    QuintupleKill = 25,
    CatForceToAbortCheeseTransport = 26,
    EatCheese = 27,
    Chase = 28,
    CheeseEatingStarted = 29,
    CheeseEating = 30,
    EatEnergyPotion = 31,
    ProtectFriends = 32,
    /// <summary>
    /// Transport streaks mirror the kill streaks, so Transport + 4 = 45 is QuintupleTransport.
    /// </summary>
    Transport = 41,
    DoubleTransport = 42,
    TrippleTransport = 43,
    QuadrupleTransport = 44,
    QuintupleTransport = 45,
    Escape = 46,
    ChargingLamp = 47,
    CheeseTransportStarted = 48,
    CheeseHolding = 49,
    AttackCat = 50,
    CheeseTransportStartedNearCat = 51,
    GhostHammer = 52,
    EnergyPotionTransport = 53,
    MouseForceToAbortCheeseTransport = 54,
    /// <summary>
    /// Inspire and Bubble encode the number of mice in the value: Single, Double and Triple are 61
    /// to 63 and 65 to 67, so base + count - 1 gives each one.
    /// </summary>
    InspireSingleMouse = 61,
    InspireDoubleMouse = 62,
    InspireTripleMouse = 63,
    SmokeHidingFriend = 64,
    BubbleSingleMouse = 65,
    BubbleDoubleMouse = 66,
    BubbleTripleMouse = 67,
    OpenTreasureChest = 68,
    Rob = 69,
}
}
