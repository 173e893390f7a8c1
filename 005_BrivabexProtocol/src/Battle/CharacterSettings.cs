/*
 * Serialized setup for spawning a character: template, skin, position, facing angle and AI
 * settings, with an optional owner entity, mimic end time and display name key.
 */
using Brivabex.Physics;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CharacterSettings : SimulatorObject.ISettings
    {
        /// <summary>
        /// Nullable fields map to optional protocol fields and stay null when absent.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? OwnerEntityId;

        [ProtoField(2)]
        [FastBuff.FbField(2)]
        public string TemplateId;

        [ProtoField(4)]
        [FastBuff.FbField(4)]
        public Brivabex.Protocol.Characters.CharacterProps.Skin CurrentSkin;

        [ProtoField(5)]
        [FastBuff.FbField(5)]
        public Vector2D Position;

        [ProtoField(6)]
        [FastBuff.FbField(6)]
        public float RotationAngle;

        /// <summary>
        /// Defaults to a new instance, so settings built in code carry AI settings even if this
        /// field is never set.
        /// </summary>
        [ProtoField(7)]
        [FastBuff.FbField(7)]
        public AI.StatedCharacterAISettings AISettings = new AI.StatedCharacterAISettings();

        [ProtoField(8, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(8, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? MimicEndTime;

        [ProtoField(9, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(9, Rule = FastBuff.FbFieldRule.Optional)]
        public string DisplayNameKey;
    }
}
