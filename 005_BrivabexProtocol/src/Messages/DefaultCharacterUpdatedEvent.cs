/*
 * Defines the event reporting a change of default character: a result plus the character and skin
 * template ids, all with the default field rule.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class DefaultCharacterUpdatedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit: Ok 0, InvalidCharacterTemplateId 1, InvalidSkinTemplateId 2,
        /// SameCharacter 3.
        /// </summary>
        public enum Result
        {
            Ok,

            InvalidCharacterTemplateId,
            InvalidSkinTemplateId,
            SameCharacter,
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

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public DefaultCharacterUpdatedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
