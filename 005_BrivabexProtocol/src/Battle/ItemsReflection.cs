/*
 * Serializable payloads for item motion. There is one snapshot type per motion mode (idle, follow,
 * linear, momentum) and a matching started event for each. Idle carries no data, follow names its
 * target entity, linear carries a stop time, and momentum carries drag. The events add the
 * starting velocity where the mode moves in a straight line.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemIdleMotionSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemFollowMotionSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// The entity id to follow, matching the id carried by the follow event.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint FollowTargetEntityId;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemLinearMotionSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// The same stop time that ItemLinearMotionStartedEvent carries. The snapshot omits the
        /// velocity.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemMomentumMotionSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public float Drag;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemIdleMotionStartedEvent : Event.IArgs
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemFollowMotionStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint FollowTargetEntityId;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemLinearMotionStartedEvent : Event.IArgs
    {
        /// <summary>
        /// The velocity is only sent when the motion starts; the linear snapshot keeps just
        /// StopTime.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Brivabex.Physics.Vector2D Velocity;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint StopTime;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ItemMomentumMotionStartedEvent : Event.IArgs
    {
        /// <summary>
        /// The initial velocity, which together with Drag defines the momentum motion; the snapshot
        /// keeps only the drag.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Brivabex.Physics.Vector2D Velocity;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public float Drag;
    }
}
