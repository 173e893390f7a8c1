/*
 * Declares the energy potion's template, with the AP amount it restores and the score it grants.
 * The component exposes that template, its Energy value and three public delegate fields for pick,
 * failed pick and eat callbacks.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 能量药水
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EnergyPotionTemplate : ItemTemplate
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint Energy; // ap回复值


        [ProtoField(2), FbField(2), XmlAttribute]
        public uint EatScore = 100; // 玩家可获得的积分数

        public override void Validate()
        {
            base.Validate();
            // A potion template fails validation without a circle collider or with zero Energy;
            // EatScore is not checked.
            CircleCollider.ValidateNotNull("圆形碰撞体");
            Energy.ValidateNotZero("Energy");
        }
    }
    // 能量药水
    public sealed class EnergyPotion : ItemComponent
    {
        // 事件
        public delegate void EnergyPotionPickerEventHandler(EnergyPotion sender, EnergyPotionPicker picker);
        public delegate void EnergyPotionEaterEventHandler(EnergyPotion sender, EnergyPotionEater eater);
        /// <summary>
        /// These are plain delegate fields rather than events, so outside code can replace or
        /// invoke them directly.
        /// </summary>
        public EnergyPotionPickerEventHandler OnPicked;
        public EnergyPotionPickerEventHandler OnPickFailed;
        public EnergyPotionEaterEventHandler OnEated;
        public EnergyPotionTemplate Template
        {
            get { return (EnergyPotionTemplate)ItemTemplate; }
        }
        public uint Energy
        {
            get { return ((EnergyPotionTemplate)ItemTemplate).Energy; }
        }
    }
} 
