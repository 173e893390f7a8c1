/*
 * Configures poison items: the buff template applied to enemies and its duration, which is added
 * to the current simulator time at each application. Validate rejects an empty buff id and a zero
 * duration.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PoisonTemplate : ItemTemplate
    {
        /// <summary>
        /// 毒物Buff。
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        [XmlAttribute]
        public string PoisonBuffTemplateId = "Poison";

        /// <summary>
        /// 触发Buff持续时间。
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        [XmlAttribute]
        public uint PoisonBuffDuration = 300;

        public override void Validate()
        {
            base.Validate();
            PoisonBuffTemplateId.ValidateNotEmpty("毒物Buff");
            PoisonBuffDuration.ValidateNotZero("毒物Buff持续时间");
        }
    }
}
