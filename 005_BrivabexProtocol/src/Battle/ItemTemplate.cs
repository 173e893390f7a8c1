/*
 * Defines the base serialized configuration for items. Each field is mapped to an XML attribute
 * and to ProtoSharp and FastBuff field numbers. Validate checks the id, the collider and the
 * collision solve type, and subclasses extend it. SkillItemTemplate adds string lists naming
 * skills and items for immunity and interruption.
 */
using System.Xml.Serialization;
using ProtoSharp;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public partial class ItemTemplate : DataConfig.IConfigElement<string>, DataConfig.IConfg
    {
        [XmlAttribute, ProtoField(2, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Repeated)]
        public string AssetPath;

        [XmlAttribute, ProtoField(3, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Repeated)]
        public float ViewRadius;

        /// <summary>
        /// Collision response used when nothing else is configured.
        /// </summary>
        [XmlAttribute]
        [ProtoField(4)]
        [FastBuff.FbField(4)]
        public CollisionSolver.SolveType CollisionSolveType = CollisionSolver.SolveType.Bounce;

        [XmlAttribute, ProtoField(5, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Repeated)]
        public string[] Tags;

        /// <summary>
        /// Overrides call this first, as GluePuddleTemplate does, then add their own checks.
        /// </summary>
        public virtual void Validate()
        {
            Id.ValidateNotEmpty("道具 ID");
            // Collider comes from the CircleCollider or BoxCollider field, so validation fails
            // unless one of them is set.
            Collider.ValidateNotNull("碰撞体");
            CollisionSolveType.ValidateIsDefined("接触类型 SolveType");
        }

     }//~class ItemTemplate

    [ProtoMessage]
    [FastBuff.FbMessage]
    public partial class SkillItemTemplate : ItemTemplate
    {
        /// <summary>
        /// Field numbers restart at 1 here because these fields belong to the SkillItemTemplate
        /// message, not to the base one.
        /// </summary>
        [XmlAttribute, ProtoField(1, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Repeated)]
        public string[] CanImmuneBuffSkills;

        [XmlAttribute, ProtoField(2, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Repeated)]
        public string[] CanInterruptSkills;

        [XmlAttribute, ProtoField(3, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Repeated)]
        public string[] CanImmuneItems;

        [XmlAttribute, ProtoField(4, Rule = ProtoFieldRule.Repeated), FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Repeated)]
        public string[] CanInterruptItems;

    }//~class SkillItemTemplate
}//~namespace Brivabex.Protocol.Battle
