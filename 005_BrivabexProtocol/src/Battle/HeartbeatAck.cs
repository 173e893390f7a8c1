/*
 * Heartbeat reply carrying ServerTime as field 1 in both the ProtoSharp and FastBuff layouts. Meta
 * returns the static s_metaInfo, initially null.
 */
using ProtoSharp;
using Dvm;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 心跳响应
    /// </summary>
    [ProtoMessage, FbMessage]
    public class HeartbeatAck : Message
    {
        /// <summary>
        /// 当前服务器时间（毫秒）
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint ServerTime;

        protected override Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Message.MetaInfo s_metaInfo = null;
    }
}
