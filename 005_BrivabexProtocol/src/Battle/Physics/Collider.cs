using Brivabex.Protocol.Physics;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Physics {
    /// <summary>
    /// 碰撞体设置
    /// </summary>
    [ProtoContract]
    public class ColliderTemplate {

        /// <summary>
        /// 获取碰撞层
        /// </summary>
        [ProtoMember(1, isRequired = true)]
        public CollisionLayer LayerId { get; set; }

        /// <summary>
        /// 偏移x
        /// </summary>
        [ProtoMember(2, isRequired = true)]
        public float OffsetX { get; set; }

        /// <summary>
        /// 偏移y
        /// </summary>
        [ProtoMember(3, isRequired = true)]
        public float OffsetY { get; set; }

    }

    /// <summary>
    /// 碰撞体设置
    /// </summary>
    [ProtoContract]
    public class ColliderSettings {
        /// <summary>
        /// 获取碰撞盒中心
        /// </summary>
        [ProtoMember(1, isRequired = true)]
        public Brivabex.Physics.Vector2D Center { get; set; }

        /// <summary>
        /// 获取层id
        /// </summary>
        [ProtoMember(2, isRequired = true)]
        public int LayerId { get; set; }
    }

    /// <summary>
    /// 碰撞体中心发生变换事件
    /// </summary>
    [ProtoContract]
    public class ColliderCenterChangedEvent {
        /// <summary>
        /// 获取当前中心
        /// </summary>
        [ProtoMember(1, isRequired = true)]
        public Brivabex.Physics.Vector2D Center { get; set; }
    }

    /// <summary>
    /// 碰撞体中心点取消发生变换事件
    /// </summary>
    [ProtoContract]
    public class ColliderCenterCancelChangedEvent {
    }

    /// <summary>
    /// 盒子碰撞体
    /// </summary>
    [ProtoContract]
    public class BoxColliderTemplate : ColliderTemplate {
        /// <summary>
        /// 获取尺寸x
        /// </summary>
        [ProtoMember(1, isRequired = true)]
        public float SizeX { get; set; }

        /// <summary>
        /// 获取尺寸y
        /// </summary>
        [ProtoMember(2, isRequired = true)]
        public float SizeY { get; set; }
    }

    /// <summary>
    /// 盒子碰撞体
    /// </summary>
    [ProtoContract]
    public class BoxColliderSettings : ColliderSettings {
        /// <summary>
        /// 获取尺寸
        /// </summary>
        [ProtoMember(1, isRequired = true)]
        public Brivabex.Physics.Vector2D Size { get; set; }
    }

    /// <summary>
    /// 圆形碰撞体
    /// </summary>
    [ProtoContract]
    public class CircleColliderTemplate : ColliderTemplate {

        /// <summary>
        /// 获取半径
        /// </summary>
        [ProtoMember(1, isRequired = true)]
        public float Radius { get; set; }
    }

}
