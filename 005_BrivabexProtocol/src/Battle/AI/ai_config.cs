using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI {
/// <summary>
/// Each action is one bit. All is int.MaxValue, every bit except the sign bit, so it also covers
/// bits with no named action. No member is zero.
/// </summary>
[global::System.Flags]
public enum CharacterAIActionMask {
    UseCharacterSkill = (int) 1,
    Patrol = (int) 2,
    AvoidCharacterOverlap = (int) 4,
    PickUpTreasure = (int) 8,
    UseItem = (int) 16,
    DriveVehicle = (int) 32,
    HideInGrass = (int) 64,
    ApproachCheeseLamp = (int) 128,
    ChaseMouse = (int) 2048,
    EatCheese = (int) 4096,
    DodgeGhostHammer = (int) 8192,
    ChaseMouseGhost = (int) 16384,
    EatEnergyPotion = (int) 32768,
    EscapeFromCat = (int) 2097152,
    PickUpCheese = (int) 4194304,
    TransportCheese = (int) 8388608,
    AbortTimeBomb = (int) 16777216,
    PickUpEnergyPotion = (int) 33554432,
    TransportEnergyPotion = (int) 67108864,
    UseGhostHammer = (int) 134217728,
    RescueMouse = (int) 268435456,
    All = (int) 2147483647,
}

internal interface IAction
{
    bool IsSameAction(IAction other);

    ActionRunner CreateRunner(Agent.Runner runner);
}
}
