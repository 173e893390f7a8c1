/*
 * Heartbeat request message with no fields; Meta returns the static s_metaInfo, which starts as
 * null.
 */
using ProtoSharp;
using Dvm;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 心跳请求
    /// </summary>
    [ProtoMessage, FbMessage]
    public class Heartbeat : Message
    {
        protected override Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Message.MetaInfo s_metaInfo = null;
    }
}
