/*
 * Base serializable settings shared by all collider shapes, holding the body center and layer id.
 * Shape-specific settings derive from it, and the CreateCollider overrides cast to them.
 */
using ProtoSharp;
using Brivabex.Physics;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle.Physics
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class ColliderSettings : SimulatorObject.ISettings
    {
        /// <summary>
        /// 碰撞体中心。
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public Vector2D Center;

        /// <summary>
        /// 所属碰撞层。
        /// </summary>
        [ProtoField(2)]
        [FastBuff.FbField(2)]
        public int LayerId;
    }
}
