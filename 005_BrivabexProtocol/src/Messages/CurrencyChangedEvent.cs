/*
 * Reports a user's gold and diamond totals after a change, as an event with no result code; both
 * totals are unsigned 32-bit numbers.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class CurrencyChangedEvent : Event
    {
        [ProtoField(1), FbField(1)]
        public UInt32 Gold;
        [ProtoField(2), FbField(2)]
        public UInt32 Diamond;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
