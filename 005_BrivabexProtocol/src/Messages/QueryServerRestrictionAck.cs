/*
 * Reply to a server restriction query. Its only result is Ok, and its single flag tells whether
 * login is enabled.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryServerRestrictionAck : Message
    {
        public enum Result
        {
            Ok
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public bool EnableLogin;
    }
}
