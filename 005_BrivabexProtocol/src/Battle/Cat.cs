/*
 * Serialized states of the cat role: CatSnapshot while alive, with AttackCooldownStopTime null
 * when no cooldown runs, and CatDeathSnapshot while dead, whose StopTime is the simulator time
 * after which the cat respawns.
 */
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Characters;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CatSnapshot : CharacterRoleSnapshot
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? AttackCooldownStopTime;
    }

    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CatDeathSnapshot : CharacterRoleSnapshot
    {
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }
}
