/*
 * Outcome codes for using a skill: Ok (0) or one of eight failure reasons, numbered 1 to 8.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum UseSkillResult {
    Ok = 0,
    GameOver = 1,
    Death = 2,
    AttackCooldown = 3,
    CharacterSkillBeingUsed = 4,
    TrampolinistNotIdle = 5,
    CanNotUseSkill = 6,
    SkillCooldown = 7,
    ItemBeingReleasing = 8,
}
}
