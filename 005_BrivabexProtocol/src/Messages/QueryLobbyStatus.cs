/*
 * Request for the lobby's status; it has no fields of its own.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryLobbyStatus : Message
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;
    }
}
