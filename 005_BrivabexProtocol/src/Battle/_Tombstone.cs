/*
 * Declares the serializable configuration, snapshot and events for a tombstone item. Its energy
 * charges toward a maximum that grows with the death count, faster with more chargers. The
 * snapshot keeps a starting point made of start energy, start time and charger count. It also
 * keeps optional stop times for the appear and disappear phases. The events carry those values:
 * the initialized event sets the maximum, start and appear end, the charge-started event resets
 * the starting point, and the disappear event sets its own stop time.
 */
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class TombstoneTemplate : ItemTemplate
    {
        public override void Validate()
        {
            base.Validate();
            ValidationExtensions.ValidateNotZero(ChargePrepareDuration, "充能准备时间（毫秒）");
            ValidationExtensions.ValidateNotNull(Qte, "Qte");
            ValidationExtensions.ValidateNotZero(QteMaxEnergy, "Qte 最大能量");
            ValidationExtensions.ValidateNotZero(AppearDuration, "出现持续的时间");
            ValidationExtensions.ValidateNotZero(DisappearDuration, "消失持续的时间");
        }

        /// <summary>
        /// Death counts start at 1, and counts past the table use its last entry. Example with the
        /// defaults: 2 gives index 1 and 20000, while 5 gives index 4, which is past the end, so
        /// 30000. With unchecked arithmetic, 0 wraps to uint.MaxValue and also picks the last
        /// entry.
        /// </summary>
        public uint GetMaxEnergy(uint deathCount)
        {
            var mIndex = deathCount - 1;
            return mIndex >= MaxEnergies.Length ? MaxEnergies[MaxEnergies.Length - 1] : MaxEnergies[mIndex];
        }

        /// <summary>计算总充能速度。</summary>
        public uint CalculateChargeSpeed(uint chargers)
        {
            // Zero chargers leave only the automatic rate. Example with the defaults: 3 chargers
            // give 1000 + 1000 × 3 = 4000.
            return EnergyAutoChargeSpeed + EnergyChargeSpeed * chargers;
        }

        /// <summary>充能的时间（毫秒）</summary>
        [XmlAttribute, ProtoField(1), FbField(1)]
        public uint ChargePrepareDuration = 100;

        /// <summary>最大胜利能量，和死亡次数有关，如果超出死亡次数对应的量表，取量表的最大值</summary>
        [XmlAttribute, ProtoField(2), FbField(2)]
        public uint[] MaxEnergies = { 10000, 20000, 30000 };

        /// <summary>能量自动增加速度的时间</summary>
        [XmlAttribute, ProtoField(3), FbField(3)]
        public uint EnergyAutoChargeSpeed = 1000;

        /// <summary>每秒鼠标能量充能的速度</summary>
        [XmlAttribute, ProtoField(4), FbField(4)]
        public uint EnergyChargeSpeed = 1000;

        /// <summary>Qte</summary>
        [ProtoField(5), FbField(5)]
        public QteTemplate Qte = new QteTemplate();

        /// <summary>Qte 最大祈福能量</summary>
        [XmlAttribute, ProtoField(6), FbField(6)]
        public uint QteMaxEnergy = 1000;

        /// <summary>出现那一刻的时间</summary>
        [XmlAttribute, ProtoField(7), FbField(7)]
        public uint AppearDuration = 500;

        /// <summary>消失那一刻的时间</summary>
        [XmlAttribute, ProtoField(8), FbField(8)]
        public uint DisappearDuration = 500;
    }

    /// <summary>
    /// Charging state is kept as a starting point, so a new charger count is reflected by a new
    /// StartEnergy and StartTime.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>最大祈福能量</summary>
        [ProtoField(1), FbField(1)]
        public uint MaxEnergy;

        /// <summary>起始充能能量</summary>
        [ProtoField(2), FbField(2)]
        public uint StartEnergy;

        /// <summary>起始时间</summary>
        [ProtoField(3), FbField(3)]
        public uint StartTime;

        /// <summary>充能的人数</summary>
        [ProtoField(4), FbField(4)]
        public uint ChargerCount;

        /// <summary>出现的停止时间（期间不显示，出现后停止时间会设为 null ）</summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public uint? AppearStopTime;

        /// <summary>消失的停止时间（期间不显示，消失后停止时间会设为 null ）</summary>
        [ProtoField(6, Rule = ProtoFieldRule.Optional), FbField(6, Rule = FbFieldRule.Optional)]
        public uint? DisappearStopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class TombstoneInitializedEvent : Event.IArgs
    {
        /// <summary>最大祈福能量</summary>
        [ProtoField(1), FbField(1)]
        public uint MaxEnergy;

        /// <summary>起始时间</summary>
        [ProtoField(2), FbField(2)]
        public uint StartTime;

        /// <summary>出现的停止时间</summary>
        [ProtoField(3), FbField(3)]
        public uint AppearStopTime;
    }

    /// <summary>
    /// Applied to restart the starting point, for example when the number of chargers changes.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargeStartedEvent : Event.IArgs
    {
        /// <summary>起始充能能量</summary>
        [ProtoField(1), FbField(1)]
        public uint StartEnergy;

        /// <summary>起始时间</summary>
        [ProtoField(2), FbField(2)]
        public uint StartTime;

        /// <summary>充能的人数</summary>
        [ProtoField(3), FbField(3)]
        public uint ChargerCount;
    }

    /// <summary>
    /// Carries no data.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneIdleEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class TombstoneDisappearEvent : Event.IArgs
    {
        /// <summary>
        /// Moment when the disappear phase ends.
        /// </summary>
        [ProtoField(1), FbField(1)] public uint DisappearStopTime;
    }
}
