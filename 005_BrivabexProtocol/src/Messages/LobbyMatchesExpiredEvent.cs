using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyMatchesExpiredEvent : Event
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
        /// Holds match ids and starts empty, so ids can be added without a null check.
        /// </summary>
        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public List<ulong> Matches = new List<ulong>();
    }
}
