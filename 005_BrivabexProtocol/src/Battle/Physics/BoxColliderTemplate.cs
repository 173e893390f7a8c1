/*
 * Configuration entry for a box collider, read from XML attributes and also serializable. Width
 * and height are kept as separate floats so that each can be an attribute, and Size joins them
 * into a vector or splits a vector back into them.
 */
using ProtoSharp;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 方形碰撞体。
    /// </summary>
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class BoxColliderTemplate : ColliderTemplate
    {
        /// <summary>
        /// 碰撞体大小 X。
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public float SizeX;

        /// <summary>
        /// 碰撞体大小 Y。
        /// </summary>
        [XmlAttribute]
        [ProtoField(2)]
        [FastBuff.FbField(2)]
        public float SizeY;

        public override void Validate()
        {
            base.Validate();
            // Both sides must be strictly positive, so a zero or negative size fails validation
            // after the base layer check.
            SizeX.ValidateGreaterThan(0.0f, "方形碰撞体大小X");
            SizeY.ValidateGreaterThan(0.0f, "方形碰撞体大小Y");
        }

        /// <summary>
        /// 碰撞体大小。
        /// </summary>
        public Vector2D Size
        {
            get
            {
                return new Vector2D(SizeX, SizeY);
            }
            set
            {
                SizeX = value.X;
                SizeY = value.Y;
            }
        }
    }
}
