/*
 * Configuration entry for a circle collider whose radius comes from an XML attribute and is
 * checked after the base layer check.
 */
using ProtoSharp;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 圆形碰撞体。
    /// </summary>
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CircleColliderTemplate : ColliderTemplate
    {
        /// <summary>
        /// 碰撞体半径。
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public float Radius;

        public override void Validate()
        {
            base.Validate();
            // Unlike box sizes, a radius of exactly zero passes.
            Radius.ValidateGreaterThanOrEqualTo(0.0f, "圆形半径");
        }
    }
}
