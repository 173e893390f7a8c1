/*
 * Outcome codes for using an item: Ok (0) or one of seven failure reasons, numbered 1 to 7.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum UseItemResult {
    Ok = 0,
    LostControl = 1,
    NotHoldingItem = 2,
    Unusable = 3,
    AlreadyUsed = 4,
    NoFakeableElementAround = 5,
    HasEnemyAround = 6,
    SkillBeingUsed = 7,
}
}
