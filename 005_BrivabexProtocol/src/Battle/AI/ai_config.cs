/*
 * Declares the bit flags naming the actions a character bot may take, and the internal IAction
 * contract that compares two actions and builds an ActionRunner for an Agent.Runner. Each named
 * flag is a single bit, and All is int.MaxValue, which sets every bit but the sign bit.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI {
[global::System.Flags]
public enum CharacterAIActionMask {
    UseCharacterSkill = 1,
    Patrol = 2,
    AvoidCharacterOverlap = 4,
    PickUpTreasure = 8,
    UseItem = 16,
    DriveVehicle = 32,
    HideInGrass = 64,
    ApproachCheeseLamp = 128,
    ChaseMouse = 2048,
    EatCheese = 4096,
    DodgeGhostHammer = 8192,
    ChaseMouseGhost = 16384,
    EatEnergyPotion = 32768,
    EscapeFromCat = 2097152,
    PickUpCheese = 4194304,
    TransportCheese = 8388608,
    AbortTimeBomb = 16777216,
    PickUpEnergyPotion = 33554432,
    TransportEnergyPotion = 67108864,
    UseGhostHammer = 134217728,
    RescueMouse = 268435456,
    All = 2147483647,
}

internal interface IAction
{
    bool IsSameAction(IAction other);

    ActionRunner CreateRunner(Agent.Runner runner);
}
}
