using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Ok is 0, the default. The other eight members are distinct non-Ok outcomes.
/// </summary>
public enum UseSkillResult {
    Ok = (int) 0,
    GameOver = (int) 1,
    Death = (int) 2,
    AttackCooldown = (int) 3,
    CharacterSkillBeingUsed = (int) 4,
    TrampolinistNotIdle = (int) 5,
    CanNotUseSkill = (int) 6,
    SkillCooldown = (int) 7,
    ItemBeingReleasing = (int) 8,
}
}
