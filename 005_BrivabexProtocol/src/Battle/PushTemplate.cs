/*
 * Configures a pickable push item: the buff applied to pushed characters and how long it lasts,
 * how far characters and cheese are pushed, an angle range, and a query radius and angle. It
 * builds on PickableItemTemplate and turns on IsHoldable and IsUsable, so
 * PickableItem.GetUseItemReslt passes its usable check. AutoDestroyAfterUsed stays true, so
 * applying a used event removes the item.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 推奶酪。
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PushTemplate : PickableItemTemplate
    {
        /// <summary>
        /// 推人Buff。
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        [XmlAttribute]
        public string PushCharacterBuffTemplateId = "Knockback";

        /// <summary>
        /// 推成员的距离。
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        [XmlAttribute]
        public float PushCharacterDistance = 4.0f;

        /// <summary>
        /// 推手击飞的Buff持续时间。
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        [XmlAttribute]
        public uint PushCharacterDuration = 500;

        /// <summary>
        /// 推动奶酪的距离。
        /// </summary>
        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        [XmlAttribute]
        public float PushCheeseDistance = 5.0f;

        /// <summary>
        /// 最小角度。
        /// </summary>
        [ProtoSharp.ProtoField(5)]
        [FastBuff.FbField(5)]
        [XmlAttribute]
        public float PushMinAngle = -15f;

        /// <summary>
        /// 最大角度。
        /// </summary>
        [ProtoSharp.ProtoField(6)]
        [FastBuff.FbField(6)]
        [XmlAttribute]
        public float PushMaxAngle = 15f;

        /// <summary>
        /// 查询半径范围。
        /// </summary>
        [ProtoSharp.ProtoField(7)]
        [FastBuff.FbField(7)]
        [XmlAttribute]
        public float QueryRadius = 2.0f;

        /// <summary>
        /// 查询角度最大范围。
        /// </summary>
        [ProtoSharp.ProtoField(8)]
        [FastBuff.FbField(8)]
        [XmlAttribute]
        public float MaxQueryAngle = 180.0f;

        /// <summary>
        /// 推人碰撞半径。
        /// </summary>
        [ProtoSharp.ProtoField(9)]
        [FastBuff.FbField(9)]
        [XmlAttribute]
        public float PushAttackRadius = 1.0f;

        public override bool IsHoldable => true;

        /// <summary>
        /// Being usable lets a picked push item move to the used state through PickableItem.
        /// </summary>
        public override bool IsUsable => true;

        /// <summary>
        /// After the base checks, the buff id must be non-empty, both push distances above zero and
        /// the duration non-zero. The query radius and angle may be zero but not negative.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            PushCharacterBuffTemplateId.ValidateNotEmpty("推人 Buff");
            PushCharacterDistance.ValidateGreaterThanZero("推人 速度");
            PushCheeseDistance.ValidateGreaterThanZero("推奶酪的距离");
            PushCharacterDuration.ValidateNotZero("推手 击飞的时间");
            QueryRadius.ValidateGreaterThanOrEqualToZero("查询距离");
            MaxQueryAngle.ValidateGreaterThanOrEqualToZero("查询角度");
        }
    }
}
