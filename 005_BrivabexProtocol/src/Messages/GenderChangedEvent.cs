/*
 * Defines the event reporting a gender change: a result (Ok 0, InvalidGender 1) and the new
 * gender.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class GenderChangedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,

            InvalidGender,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        /// <summary>
        /// This is non-nullable, so an unset value reads as default(Gender), the enum's zero value.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public Gender Gender;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public GenderChangedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
