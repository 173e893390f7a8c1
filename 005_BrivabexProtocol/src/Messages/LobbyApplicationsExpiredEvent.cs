/*
 * Event listing the ids of lobby applications that expired; its only result code is Ok.
 */
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyApplicationsExpiredEvent : Event
    {
        public enum Result
        {
            Ok,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        /// <summary>
        /// Starts as an empty list rather than null, so ids can be added without creating it first.
        /// </summary>
        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public List<ulong> Applications = new List<ulong>();
    }
}
