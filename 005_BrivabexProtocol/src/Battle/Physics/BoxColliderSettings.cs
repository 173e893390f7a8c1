/*
 * Serializable runtime settings for a box collider, adding a size vector to the center and layer
 * inherited from ColliderSettings.
 */
using ProtoSharp;
using Brivabex.Physics;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle.Physics
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class BoxColliderSettings : ColliderSettings
    {
        /// <summary>
        /// 碰撞体大小。
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public Vector2D Size;
    }
}
