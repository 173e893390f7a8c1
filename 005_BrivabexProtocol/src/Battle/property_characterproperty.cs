using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Boolean properties are numbered from 0. FloatPropertyName also starts at 0, so values from the
/// two enums must not be mixed.
/// </summary>
public enum BooleanPropertyName {
    CanMove = (int) 0,
    CanRotate = (int) 1,
    CanAttack = (int) 2,
    CanBeAttack = (int) 3,
    CanUseSkill = (int) 4,
    CanDriveVehicle = (int) 5,
    CanTransportTimeBomb = (int) 6,
}

public enum FloatPropertyName {
    MaxSpeed = (int) 0,
    MomentumAcceleration = (int) 1,
    BounceMaxSpeed = (int) 2,
    ViewRadius = (int) 3,
}
}
