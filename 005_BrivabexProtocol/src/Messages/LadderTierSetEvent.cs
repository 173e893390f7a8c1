/*
 * Defines the event reporting a ladder tier being set: a result with explicit values, the tier and
 * a cup count.
 */
using System;
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class LadderTierSetEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok = 0,
            InvalidTier = 1,
            InvalidCups = 2,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public LadderTier Tier;

        /// <summary>
        /// UInt32 spans 0 to 4294967295, so the cup count can never be negative.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt32 Cups;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public LadderTierSetEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
