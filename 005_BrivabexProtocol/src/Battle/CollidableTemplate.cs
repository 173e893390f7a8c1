/*
 * Holds an optional collider description that can be read from XML attributes or from either
 * binary encoding, and turns it into a concrete collider template. ColliderLayerId acts as the
 * switch. Without it, CreateCollider builds nothing and Validate checks nothing. With it,
 * CreateCollider must find a positive circle radius or two positive box sizes. Subclasses call
 * ValidateColliderExists when a collider is required.
 */
namespace Brivabex.Protocol.Battle
{
    using Battle.Physics;
    using static Brivabex.Protocol.DataConfig;
    using FastBuff;
    using ProtoSharp;
    using System.Xml.Serialization;
    using Utils;

    [ProtoMessage]
    [FbMessage]
    public class CollidableTemplate : IConfg
    {
        /// <summary>
        /// Every field is nullable and marked Optional for FastBuff, so an absent value can be told
        /// apart from zero.
        /// </summary>
        [ProtoField(1)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        [XmlAttribute]
        public CollisionLayer? ColliderLayerId;

        [ProtoField(2)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        [XmlAttribute]
        public float? ColliderOffsetX;

        [ProtoField(3)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        [XmlAttribute]
        public float? ColliderOffsetY;

        [XmlAttribute]
        [ProtoField(4)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public float? CircleColliderRadius;

        [XmlAttribute]
        [ProtoField(5)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public float? BoxColliderSizeX;

        [XmlAttribute]
        [ProtoField(6)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public float? BoxColliderSizeY;

        /// <summary>
        /// A circle wins over a box: any radius above zero returns a circle even when box sizes are
        /// also set. Lifted comparisons with null are false, so a missing radius falls through to
        /// the box check. Example: layer set, radius null, sizes 2 and 3 gives a 2 by 3 box with
        /// both offsets defaulting to 0. Any other combination returns null.
        /// </summary>
        public ColliderTemplate CreateCollider()
        {
            if (!this.ColliderLayerId.HasValue)
            {
                return null;
            }
            if (this.CircleColliderRadius > 0.0f)
            {
                return new CircleColliderTemplate()
                {
                    LayerId = this.ColliderLayerId.Value,
                    OffsetX = this.ColliderOffsetX ?? 0,
                    OffsetY = this.ColliderOffsetY ?? 0,
                    Radius = this.CircleColliderRadius.Value
                };
            }
            if (this.BoxColliderSizeX > 0 && this.BoxColliderSizeY > 0)
            {
                return new BoxColliderTemplate()
                {
                    LayerId = this.ColliderLayerId.Value,
                    OffsetX = this.ColliderOffsetX ?? 0,
                    OffsetY = this.ColliderOffsetY ?? 0,
                    SizeX = this.BoxColliderSizeX.Value,
                    SizeY = this.BoxColliderSizeY.Value
                };
            }
            return null;
        }

        /// <summary>
        /// Only a set layer triggers the check. Example: layer set, radius 0, box 2 by 0 makes
        /// CreateCollider return null, and that null is handed to ValidateNotNull with the collider
        /// label.
        /// </summary>
        public virtual void Validate()
        {
            if (this.ColliderLayerId.HasValue)
            {
                this.CreateCollider().ValidateNotNull("碰撞体");
            }
        }

        /// <summary>
        /// 确保碰撞体存在。
        /// </summary>
        protected void ValidateColliderExists()
        {
            // Checks only the layer, not the shape. A layer with no usable sizes passes here and
            // is left to Validate.
            if (this.ColliderLayerId == null)
            {
                throw new ValidationNullException("碰撞体");
            }
        }
    }
}
