/*
 * Configuration and wire types for LoadItem. The template holds prepare and release durations plus
 * a list of item entries; each entry names the item to spawn, how long it lasts, and which
 * characters within what radius receive it. LoadItemAddedEvent carries the ids of the characters
 * that received an item. Every field uses the same number in its ProtoField and FbField
 * attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class LoadItemTemplate : SkillTemplate
    {
        #region Nested Types

        [ProtoMessage]
        [FbMessage]
        public class Item : DataConfig.IConfg
        {
            #region Fields

            [XmlAttribute]
            [ProtoField(1)]
            [FbField(1)]
            public string ItemTemplateId;

            /// <summary>
            /// Existence time added to Simulator.Time when each item is created; Validate rejects
            /// zero.
            /// </summary>
            [XmlAttribute]
            [ProtoField(2)]
            [FbField(2)]
            public uint ItemExistenceDuration = 3000;

            /// <summary>
            /// By default only the caster's own team is queried.
            /// </summary>
            [XmlAttribute]
            [ProtoField(3)]
            [FbField(3)]
            public TargetTeamFilter QueryTargetTeam = TargetTeamFilter.Self;

            [XmlAttribute]
            [ProtoField(4)]
            [FbField(4)]
            public TargetRoleFilter QueryTargetRole = TargetRoleFilter.All;

            [XmlAttribute]
            [ProtoField(5)]
            [FbField(5)]
            public TargetStatusFilter QueryTargetStatus = TargetStatusFilter.None;

            [XmlAttribute]
            [ProtoField(6)]
            [FbField(6)]
            public float QueryRadius = 4f;

            #endregion

            #region Field Validation

            /// <summary>
            /// Only the item id and existence duration are checked; the radius and filters are
            /// accepted as given.
            /// </summary>
            public void Validate()
            {
                ItemTemplateId.ValidateNotEmpty("加载的道具项");
                ItemExistenceDuration.ValidateNotZero("道具持续时间");
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Zero, the default, makes LoadItem skip the prepare phase.
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public uint PrepareDuration = 0;

        /// <summary>
        /// Zero makes LoadItem start cooldown directly after loading instead of a release phase.
        /// </summary>
        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public uint ReleaseDuration = 500;

        [XmlElement("Item")]
        [ProtoField(3)]
        [FbField(3)]
        public Item[] Items;

        #endregion

        #region Methods

        public override void Validate()
        {
            base.Validate();
            // Requires at least one item entry.
            Items.ValidateNotEmpty("加载的道具");
        }

        #endregion
    }

    [ProtoMessage]
    [FbMessage]
    public class LoadItemAddedEvent : Event.IArgs
    {
        #region Fields

        /// <summary>
        /// Character entity ids, one for each item created for this entry.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public List<uint> Targets = new List<uint>();

        [ProtoField(2)]
        [FbField(2)]
        public TargetTeamFilter QueryTargetTeam;

        #endregion
    }
}
