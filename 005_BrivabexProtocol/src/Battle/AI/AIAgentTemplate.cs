using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The ai agent configurations to build an ai agent.
    /// Field numbers are the serialized identity of each member. Keep existing numbers unchanged
    /// when adding fields.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class AIAgentTemplate : DataConfig.IConfigElement<string>, DataConfig.IConfg
    {
        /// <summary>
        /// The template id of the ai.
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute] public string Id { get; set; }

        /// <summary>
        /// Mouse CAN open door.
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute] public bool CanOpenDoor = true;
        /// <summary>
        /// Mouse CAN close door.
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute] public bool CanCloseDoor = true;
        /// <summary>
        /// The X extent to detect whether a mouse in front of the closed door.
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute] public float DetectDoorExtentX = 5f;
        /// <summary>
        /// The Y extent to detect whether a mouse in front of the closed door.
        /// </summary>
        [ProtoField(5), FbField(5), XmlAttribute] public float DetectDoorExtentY = 5f;

        /// <summary>
        /// The expect win rate.
        /// </summary>
        [ProtoField(11), FbField(11), XmlAttribute]
        public float ExpectWinRate = 0f;

        public virtual void Validate()
        {
            Id.ValidateNotEmpty("ID");
        }
    }

    [ProtoMessage]
    [FbMessage]
    public class AIAgentTemplateList : DataConfigContainer<string, AIAgentTemplate>
    {
        [ProtoField(1, Rule = ProtoFieldRule.Repeated),
            FbField(1, Rule = FbFieldRule.Repeated),
            XmlElement("SimpleAgent")]
        public SimpleAgentTemplate[] SimpleAgents;

        [ProtoField(2, Rule = ProtoFieldRule.Repeated),
            FbField(2, Rule = FbFieldRule.Repeated),
            XmlElement("AdaptiveSimpleAgent")]
        public AdaptiveSimpleAgentTemplate[] AdaptiveSimpleAgents;

        /// <summary>
        /// Both agent kinds are merged into one list for lookup by Id.
        /// </summary>
        public override IEnumerable<AIAgentTemplate> GetElements()
        {
            var list = new List<AIAgentTemplate>();
            if (SimpleAgents != null) list.AddRange(SimpleAgents);
            if (AdaptiveSimpleAgents != null) list.AddRange(AdaptiveSimpleAgents);
            return list;
        }
    }

    [ProtoMessage]
    [FbMessage]
    [XmlRoot("AI")]
    public sealed class AIConfig : AIAgentTemplateList
    {
        /// <summary>
        /// Time between agent evaluations, in simulator time units. The runner's debug log prints
        /// these as milliseconds.
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint AgentEvaluationDuration = 1000;

        [ProtoField(14), FbField(14), XmlAttribute]
        public float AbortVehicleToCheeseDistance = 3f;

        [ProtoField(15), FbField(15), XmlAttribute]
        public bool EnableDebug = false;

        [XmlIgnore]
        public SimpleAgentTemplate DefaultAgentTemplate { get; private set; }

        /// <summary>
        /// A template with Id "Default" must exist. The evaluation interval must be nonzero,
        /// because the runner adds it to the current time to schedule the next evaluation, and zero
        /// would re-evaluate on every update.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            DefaultAgentTemplate = FindElement<SimpleAgentTemplate>("Default");
            DefaultAgentTemplate.ValidateNotNull("默认 AI 设置");
            AgentEvaluationDuration.ValidateNotZero("评估间隔");
        }
    }
}
