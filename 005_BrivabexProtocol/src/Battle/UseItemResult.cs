using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Ok is 0, the default. The other seven members are distinct non-Ok outcomes.
/// </summary>
public enum UseItemResult {
    Ok = (int) 0,
    LostControl = (int) 1,
    NotHoldingItem = (int) 2,
    Unusable = (int) 3,
    AlreadyUsed = (int) 4,
    NoFakeableElementAround = (int) 5,
    HasEnemyAround = (int) 6,
    SkillBeingUsed = (int) 7,
}
}
