/*
 * Configuration for Mimicry: an optional prepare duration, an invincibility buff template and
 * duration, and the lifetime of the copy. Validate rejects an empty buff id and zero durations,
 * but allows a zero PrepareDuration.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class MimicryTemplate : SkillTemplate
    {
        #region Fields

        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public uint PrepareDuration = 0;

        /// <summary>
        /// Buff template applied to both the caster and the copy; Mimicry reads it under this exact
        /// spelling.
        /// </summary>
        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public string InvincileBuffTemplateId = "Invincible";

        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public uint InvincibleBuffDuration = 1000;

        /// <summary>
        /// Added to Simulator.Time to give the copy's MimicEndTime.
        /// </summary>
        [XmlAttribute]
        [ProtoField(4)]
        [FbField(4)]
        public uint MimicExistenceDuration = 5000;

        #endregion

        #region Methods

        public override void Validate()
        {
            base.Validate();
            InvincileBuffTemplateId.ValidateNotEmpty("无敌模板 ID");
            InvincibleBuffDuration.ValidateNotZero("无敌持续时间（毫秒）");
            MimicExistenceDuration.ValidateNotZero("分身持续时间（毫秒）");
        }

        #endregion
    }
}
