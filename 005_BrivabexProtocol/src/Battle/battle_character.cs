using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Values 1 to 4 match BattleTeamPref, but 0 is Neutral here and Random there.
/// </summary>
public enum BattleTeamId {
    Neutral = (int) 0,
    Cat = (int) 1,
    Mouse = (int) 2,
    Red = (int) 3,
    Blue = (int) 4,
    Green = (int) 5,
}

/// <summary>
/// Values fall in three ranges with gaps: 21 to 32, 41 to 54, and 61 to 69. Streaks count up by
/// one, for example QuintupleKill is Kill + 4.
/// </summary>
public enum PlayerScoreReason {
    Kill = (int) 21,
    DoubleKill = (int) 22,
    TripleKill = (int) 23,
    QuadrupleKill = (int) 24,
    QuintupleKill = (int) 25,
    CatForceToAbortCheeseTransport = (int) 26,
    EatCheese = (int) 27,
    Chase = (int) 28,
    CheeseEatingStarted = (int) 29,
    CheeseEating = (int) 30,
    EatEnergyPotion = (int) 31,
    ProtectFriends = (int) 32,
    Transport = (int) 41,
    DoubleTransport = (int) 42,
    TrippleTransport = (int) 43,
    QuadrupleTransport = (int) 44,
    QuintupleTransport = (int) 45,
    Escape = (int) 46,
    ChargingLamp = (int) 47,
    CheeseTransportStarted = (int) 48,
    CheeseHolding = (int) 49,
    AttackCat = (int) 50,
    CheeseTransportStartedNearCat = (int) 51,
    GhostHammer = (int) 52,
    EnergyPotionTransport = (int) 53,
    MouseForceToAbortCheeseTransport = (int) 54,
    InspireSingleMouse = (int) 61,
    InspireDoubleMouse = (int) 62,
    InspireTripleMouse = (int) 63,
    SmokeHidingFriend = (int) 64,
    BubbleSingleMouse = (int) 65,
    BubbleDoubleMouse = (int) 66,
    BubbleTripleMouse = (int) 67,
    OpenTreasureChest = (int) 68,
    Rob = (int) 69,
}
}
