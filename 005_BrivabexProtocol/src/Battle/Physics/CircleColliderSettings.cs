/*
 * Serializable runtime settings for a circle collider, adding a radius to the center and layer
 * inherited from ColliderSettings.
 */
using ProtoSharp;
using Brivabex.Physics;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle.Physics
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CircleColliderSettings : ColliderSettings
    {
        /// <summary>
        /// 碰撞体半径。
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public float Radius;
    }
}
