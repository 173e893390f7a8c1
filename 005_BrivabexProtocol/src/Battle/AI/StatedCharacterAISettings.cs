using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The AI settings of the characters.
    /// </summary>
    [ProtoSerializable]
    [ProtoIdentity("veyifgdq-fey5-h14f-x5s8-rppg5i1t3hu0")]
    public class StatedCharacterAISettings
    {
        /// <summary>
        /// The mouse ai id.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string AIAgentTemplateId { get; set; }
    }
}
