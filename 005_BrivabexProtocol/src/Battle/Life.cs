/*
 * Defines the serialized state and events of a character's life component. The alive snapshot
 * holds attack permissions, death count and HP. The dead snapshot keeps only the death count. The
 * events cover death, respawn, HP changes and the adding or removing of attack-permission
 * modifiers. Each message carries both ProtoSharp and FastBuff attributes with matching field
 * numbers.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class AliveSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// The base value true holds unless modifiers added by CanAttackChangedEvent change the
        /// calculated value.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public ChangableBooleanProperty CanAttack = new ChangableBooleanProperty
        {
            BaseValue = true
        };

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public ChangableBooleanProperty CanBeAttacked = new ChangableBooleanProperty
        {
            BaseValue = true
        };

        /// <summary>
        /// Carried over into DeadSnapshot and back again on respawn, so the count survives every
        /// life.
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint DeathCount;

        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public uint HP;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class DeadSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// There is no HP field here. LifeManager.HP reports 0 for a dead character.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint DeathCount;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CanAttackChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CanAttackCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CanBeAttackedChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CanBeAttackedCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class DiedEvent : Event.IArgs
    {
        public enum DeathReason
        {
            Attack,
            TimeBomb,
            Tunnel,
            Mimic,
            GhostHammer
        }

        /// <summary>
        /// Optional because a death can have no killer, as when a mimic times out and applies
        /// damage with a null attacker.
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? KillerEntityId;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public DeathReason Reason;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class RespawnedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint SpawnerEntityId;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class HPDamagedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint AttackerEntityId;

        /// <summary>
        /// This is the HP left after the hit, not the damage amount. LifeManager copies it straight
        /// into AliveSnapshot.HP.
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint HP;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class HPRecoveredEvent : Event.IArgs
    {
        /// <summary>
        /// This is the resulting HP, already capped at MaxHP, not the amount recovered.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint HP;
    }
}
