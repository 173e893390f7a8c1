/*
 * Defines the analytics configuration tree: the root holds a list of step groups, each group holds
 * its steps, and each step carries an id and a description. Every class is marked for XML,
 * ProtoSharp and FastBuff serialization with matching field numbers, and the Validate methods
 * check required values.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Analytics {
    [ProtoMessage]
    [FbMessage]
    public class AnalyticsConfig : DataConfig.IConfg {
        [ProtoField(1)]
        [FbField(1)]
        public StepGroupList StepGroups;

        /// <summary>
        /// Only checks that the group list itself is present.
        /// </summary>
        public void Validate() {
            StepGroups.ValidateNotNull("步骤组");
        }

        [ProtoMessage]
        [FbMessage]
        public class StepGroupList : DataConfigContainer<StepGroupId, StepGroup> {
            [XmlElement("Group")]
            [ProtoField(1)]
            [FbField(1)]
            public StepGroup[] Groups;

            /// <summary>
            /// Hands the Groups array to the DataConfigContainer base as its element sequence, so
            /// the base works over exactly what was deserialized.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<StepGroup> GetElements() => Groups;
        }

        [ProtoMessage]
        [FbMessage]
        public class StepGroup : DataConfigContainer<StepId, Step>, DataConfig.IConfigElement<StepGroupId>, DataConfig.IConfg {
            [XmlAttribute]
            [ProtoField(1)]
            [FbField(1)]
            public StepGroupId Id { get; set; }

            [XmlElement("Step")]
            [ProtoField(2)]
            [FbField(2)]
            public Step[] Steps;

            public override System.Collections.Generic.IEnumerable<Step> GetElements() => Steps;
        }

        [ProtoMessage]
        [FbMessage]
        public class Step : DataConfig.IConfigElement<StepId>, DataConfig.IConfg {
            [XmlAttribute]
            [ProtoField(1)]
            [FbField(1)]
            public StepId Id { get; set; }

            [XmlAttribute]
            [ProtoField(2)]
            [FbField(2)]
            public string Description;

            public void Validate() {
                // A description that is null or empty fails validation for the step.
                Description.ValidateNotEmpty("步骤描述 ");
            }
        }
    }
}
