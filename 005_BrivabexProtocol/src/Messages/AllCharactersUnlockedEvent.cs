/*
 * Defines an event with no payload fields, so the event type alone is the message; Meta returns
 * the shared static s_metaInfo.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class AllCharactersUnlockedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public AllCharactersUnlockedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
