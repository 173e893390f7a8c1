/*
 * Names of a character's boolean and float properties; each enum is numbered from 0 with no gaps.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum BooleanPropertyName {
    CanMove = 0,
    CanRotate = 1,
    CanAttack = 2,
    CanBeAttack = 3,
    CanUseSkill = 4,
    CanDriveVehicle = 5,
    CanTransportTimeBomb = 6,
}

public enum FloatPropertyName {
    MaxSpeed = 0,
    MomentumAcceleration = 1,
    BounceMaxSpeed = 2,
    ViewRadius = 3,
}
}
