/*
 * Configures the tunnel skill with the timings of its phases: ground selection, time underground
 * and time back on the surface. It also sets the buff added while tunnelling with its duration,
 * the buff ids that end the skill, and a distance tolerance. Validate extends the shared skill
 * checks with nonzero checks on each duration and the buff id. It also caches the squared
 * tolerance that NearestDistanceTolerantThresholdSquared exposes, so that value is only meaningful
 * after Validate has run.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 挖地道
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TunnelTemplate : SkillTemplate
    {
        #region 字段

        /// <summary>
        /// 地面选中时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public uint PrepareDuration = 300;

        /// <summary>
        /// 挖地道的时间
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public uint TunnelDuration = 7000;

        /// <summary>
        /// 挖地道出来在地面的时间
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public uint TunnelOutDuration = 800;

        /// <summary>
        /// 挖地道的时候添加Buff的模板Id
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        [XmlAttribute]
        public string TunnelBuffTemplateId = "Tunnel";

        /// <summary>
        /// 挖地道Buff持续时间
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        [XmlAttribute]
        public uint TunnelBuffDuration = 4000;

        /// <summary>
        /// 当添加以下的Buff时，将会结束技能
        /// </summary>
        [ProtoField(6)]
        [FbField(6)]
        [XmlAttribute]
        public string[] CanInterruptBuffs = new string[] { "Qigong" };

        /// <summary>
        /// 允许误差
        /// </summary>
        [ProtoField(7)]
        [FbField(7)]
        [XmlAttribute]
        public float NearestDistanceTolerantThreshold = 3;

        /// <summary>
        /// 允许误差的阈值平方
        /// </summary>
        private float m_nearestDistanceTolerantThresholdSquared;

        #endregion 字段

        #region 实例方法

        #region 数据验证

        /// <summary>
        /// Checks the base rules and then each tunnel phase duration and the buff, and also fills
        /// the cached squared tolerance, so this must run before
        /// NearestDistanceTolerantThresholdSquared is read.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            this.PrepareDuration.ValidateNotZero("准备时间（毫秒）");
            this.TunnelDuration.ValidateNotZero("挖地道的时间");
            this.TunnelOutDuration.ValidateNotZero("挖地道出地面的时间");
            this.TunnelBuffTemplateId.ValidateNotEmpty("挖地道的Buff");
            this.TunnelBuffDuration.ValidateNotZero("挖地道的Buff持续时间");

            // NearestDistanceTolerantThreshold itself is not range-checked. A default of 3 gives
            // 9, and a negative value still squares to a positive number.
            m_nearestDistanceTolerantThresholdSquared = NearestDistanceTolerantThreshold * NearestDistanceTolerantThreshold;
        }

        #endregion 数据验证

        /// <summary>
        /// Lets callers compare squared distances without taking a square root. It returns 0 until
        /// Validate has run, because the cached field starts at 0.
        /// </summary>
        public float NearestDistanceTolerantThresholdSquared => m_nearestDistanceTolerantThresholdSquared;

        #endregion 实例方法
    }
}
