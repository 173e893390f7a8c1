/*
 * Reply to a lobby application status query, carrying a user id and a result of either Ok or
 * ApplicationNotExist.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryLobbyApplicationStatusAck : Message
    {
        public enum Result
        {
            Ok,
            ApplicationNotExist,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong UserId;
    }
}
