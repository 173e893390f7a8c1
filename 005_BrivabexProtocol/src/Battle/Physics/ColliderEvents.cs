using ProtoSharp;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 碰撞体中心已改变事件。
    /// </summary>
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class ColliderCenterChangedEvent : Event.IArgs
    {
        /// <summary>
        /// 碰撞体中心。
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public Vector2D Center;
    }

    /// <summary>
    /// 碰撞体中心已改变取消事件。
    /// </summary>
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class ColliderCenterCancelChangedEvent : Event.IArgs
    {
    }
}
