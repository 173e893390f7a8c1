using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 挖地道出现在地面的状态
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TunnelOutSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 挖地道出地面的时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// 挖地道出地面的时间
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TunnelOutStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 挖地道出地面的时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }
}
