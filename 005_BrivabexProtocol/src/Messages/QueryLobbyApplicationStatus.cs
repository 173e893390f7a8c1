/*
 * Request asking for the lobby application status of one user, given by user id.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryLobbyApplicationStatus : Message
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public ulong UserId;
    }
}
