using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Analytics {
/// <summary>
/// Explicit values run 0 to 22 with no gaps. A number read back maps to a member by value, so
/// reordering or renumbering changes which step it names.
/// </summary>
public enum StepId {
    Joystick = (int) 0,
    Perceive = (int) 1,
    IntroduceFindMouseScore = (int) 2,
    Roll = (int) 3,
    Skill = (int) 4,
    Run = (int) 5,
    EatCheese = (int) 6,
    Ghost = (int) 7,
    PickEnergyPotion = (int) 8,
    IntroduceFullEnergy = (int) 9,
    TransportEnergyPotion = (int) 10,
    IntroducePersonalScore = (int) 11,
    IntroduceCheeseSpawning = (int) 12,
    TransportCheese = (int) 13,
    IntroduceArrest = (int) 14,
    IntroduceRebirthTime = (int) 15,
    FirstGhost = (int) 16,
    Win = (int) 17,
    Lose = (int) 18,
    Tie = (int) 19,
    Score = (int) 20,
    MainProcessOver = (int) 21,
    SceneSelect = (int) 22,
}
}
