/*
 * Reply carrying an announcement text. Its only result code is Ok, and the announcement is
 * optional, so it may be absent.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryAnnouncementAck : Message
    {
        public enum Result
        {
            Ok
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public string Announcement;
    }
}
