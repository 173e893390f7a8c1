/*
 * Extends the AI agent template list with battle-wide AI settings, each stored under its own
 * explicit field number.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.AI;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI {
    [ProtoMessage]
    [FbMessage]
    public class AIConfig : AIAgentTemplateList {
        [ProtoField(14)]
        [FbField(14)]
        public float AbortVehicleToCheeseDistance;

        //配置当前agent的值的最大评估时间
        [ProtoField(1)]
        [FbField(1)]
        public uint AgentEvaluationDuration;

        /// <summary>
        /// Serialized as field 15, apart from fields 1 and 14.
        /// </summary>
        [ProtoField(15)]
        [FbField(15)]
        public bool EnableDebug;
    }
}
