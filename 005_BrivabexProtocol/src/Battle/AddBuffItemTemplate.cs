/*
 * Describes a pickable item that grants a buff, serialized to XML, ProtoSharp and FastBuff with
 * matching field numbers, and validated to need a buff id and a nonzero duration.
 */
using System.Xml.Serialization;
using FastBuff;
using Brivabex.Protocol.Utils;
using ProtoSharp;

namespace Brivabex.Protocol.Battle {
    [ProtoMessage]
    [FbMessage]
    public class AddBuffItemTemplate : PickableItemTemplate {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public string BuffTemplateId;
        
        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public uint BuffDuration;

        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public bool AutoUse = true;

        public override void Validate() {
            base.Validate();
            BuffTemplateId.ValidateNotEmpty("Buff ID");
            BuffDuration.ValidateNotZero("Buff持续时间");
        }

        /// <summary>
        /// While AutoUse keeps its default of true, the item is neither holdable nor usable;
        /// setting it false enables both.
        /// </summary>
        public override bool IsHoldable => !AutoUse;

        public override bool IsUsable => !AutoUse;
    }
}
