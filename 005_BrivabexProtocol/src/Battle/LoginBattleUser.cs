/*
 * Login request to the battle server, with UserId as field 1 and Token as field 2; Meta returns
 * the static s_metaInfo.
 */
using ProtoSharp;
using Dvm;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class LoginBattleUser : Message
    {
        [ProtoField(1), FbField(1)]
        public ulong UserId;
        [ProtoField(2), FbField(2)]
        public string Token;

        protected override Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Message.MetaInfo s_metaInfo = null;
    }
}
