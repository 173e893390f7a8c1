/*
 * Reports a new login by its SessionToken. LastSessionToken is optional, so it may be null when no
 * earlier session is sent.
 */
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotifyNewLogin: Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public string SessionToken;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public string LastSessionToken;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
