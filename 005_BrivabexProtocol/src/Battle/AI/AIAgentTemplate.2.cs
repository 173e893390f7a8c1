using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The ai agent configurations to build an ai agent.
    /// </summary>
    [ProtoSerializable]
    [ProtoIdentity("buodhjoy-gapb-0934-xjgk-znpzftydsqzc")]
    public class AIAgentTemplate
    {
        /// <summary>
        /// The template id of the ai.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        /// <summary>
        /// Mouse CAN open door.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public bool CanOpenDoor { get; set; }

        /// <summary>
        /// Mouse CAN close door.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public bool CanCloseDoor { get; set; }

        /// <summary>
        /// The X extent to detect whether a mouse in front of the closed door.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public float DetectDoorExtentX { get; set; }

        /// <summary>
        /// The Y extent to detect whether a mouse in front of the closed door.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public float DetectDoorExtentY { get; set; }

        /// <summary>
        /// The expect win rate. 
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        public float ExpectWinRate { get; set; }
    }
}
