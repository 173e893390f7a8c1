/*
 * Reply to a user restriction query, with a result of Ok or QueryUserRestrictionFailure and an
 * optional array of user ids that may be absent.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryUserRestrictionsAck : Message
    {
        public enum Result
        {
            Ok,
            QueryUserRestrictionFailure
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong[] UserIds;
    }
}
