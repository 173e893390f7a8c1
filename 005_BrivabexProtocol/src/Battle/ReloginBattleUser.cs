/*
 * Reconnect request with the same UserId and Token fields as LoginBattleUser, plus
 * LastSyncFrameTime as field 3. Unlike the reply's fields, none is marked Optional.
 */
using ProtoSharp;
using Dvm;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class ReloginBattleUser : Message
    {
        [ProtoField(1), FbField(1)]
        public ulong UserId;
        [ProtoField(2), FbField(2)]
        public string Token;
        /// <summary>
        /// 最近一次同步的帧时间
        /// </summary>
        [ProtoField(3), FbField(3)]
        public uint LastSyncFrameTime;

        protected override Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Message.MetaInfo s_metaInfo = null;
    }
}
