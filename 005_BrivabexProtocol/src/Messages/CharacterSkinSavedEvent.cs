/*
 * Defines the event reporting a saved character skin: a result, the character and skin template
 * ids, and an array of custom skin parameters. All four fields use the default field rule, with no
 * optional marker.
 */
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class CharacterSkinSavedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Numbering is implicit, from Ok 0 to InvalidCustomParameterColor 4, so inserting a member
        /// shifts every later value.
        /// </summary>
        public enum Result
        {
            Ok,

            InvalidCharacterTemplateId,
            InvalidSkinTemplateId,
            InvalidCustomParameterName,
            InvalidCustomParameterColor,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public string CharacterTemplateId;

        [ProtoField(3)]
        [FbField(3)]
        public string SkinTemplateId;

        [ProtoField(4)]
        [FbField(4)]
        public CharacterProps.SkinCustomParameter[] CustomParameters;
        
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public CharacterSkinSavedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
