/*
 * Serialized configuration for AdaptiveSimpleAgent: score-gap ranges that each name an agent
 * template id, plus a fallback id used when no range matches. Validation rejects an empty
 * condition list or an empty fallback id.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System.Xml.Serialization;
    using Brivabex.Protocol.Utils;
    using Dvm;
    using FastBuff;
    using ProtoSharp;

    [ProtoMessage]
    [FbMessage]
    public class AdaptiveSimpleAgentTemplate : AIAgentTemplate
    {
        [ProtoField(1), FbField(1), XmlElement("Condition")]
        public Condition[] Conditions;
        [ProtoField(2), FbField(2), XmlAttribute]
        public string FallbackAgentTemplateId = "Default";

        public override void Validate()
        {
            base.Validate();
            Conditions.ValidateNotEmpty("条件");
            FallbackAgentTemplateId.ValidateNotEmpty("AI 模板 ID");
        }

        [ProtoMessage]
        [FbMessage]
        public class Condition : DataConfig.IConfg
        {
            [ProtoField(1), FbField(1), XmlAttribute]
            public string AgentTemplateId;
            [ProtoField(2), FbField(2), XmlAttribute]
            public int MinDeltaScore;
            [ProtoField(3), FbField(3), XmlAttribute]
            public int MaxDeltaScore;

            void DataConfig.IConfg.Validate()
            {
                // An inverted range is rejected, but Min equal to Max is allowed and matches
                // exactly one gap value.
                if (MaxDeltaScore < MinDeltaScore)
                    throw new ValidationException("MaxScoreDelta mst >= MinScoreDelta");
                AgentTemplateId.ValidateNotEmpty("AI 模板 ID");
            }
        }
    }
}
