/*
 * Pairs a string key with an unsigned miss count; RandomItemsIncreasedEvent carries a list of
 * these events.
 */
using Brivabex.Protocol.EventSourcing;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class ItemFallStatusUpdatedEvent : Event
    {
        [ProtoField(1), FbField(1)]
        public String Key;
        [ProtoField(2), FbField(2)]
        public UInt32 MissCount;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
