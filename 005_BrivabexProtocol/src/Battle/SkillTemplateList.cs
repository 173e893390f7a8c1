/*
 * Holds every configured skill, with each concrete kind in its own typed array read from its own
 * XML element name and field number. GetElements flattens the arrays into one list the first time
 * it is called, sorts it by ShowOrder and then by Id, and keeps the list in m_list for later
 * calls. Because of that cache, changes made to the arrays after the first call do not show up in
 * the returned list. CharacterSkillTemplateList adds nothing but the CharacterSkills XML root, so
 * a character skill file deserializes straight into this layout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Each typed array is optional and may be null when its element kind is absent; MergeElements
    /// treats a null array as empty.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class SkillTemplateList : DataConfigContainer<string, SkillTemplate>
    {
        /// <summary>
        /// 丢道具
        /// </summary>
        [XmlElement("ThrowItem")]
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public ThrowItemTemplate[] ThrowItem;

        /// <summary>
        /// 释放期间让附近的玩家添加Buff
        /// </summary>
        [XmlElement("AddAoeBuffs")]
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public AddAoeBuffsTemplate[] AddAoeBuffs;

        /// <summary>
        /// 分身闪现
        /// </summary>
        [XmlElement("Flash")]
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public FlashTemplate[] Flashs;

        /// <summary>
        /// 装道具
        /// </summary>
        [XmlElement("LoadItem")]
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public LoadItemTemplate[] LoadItems;

        /// <summary>
        /// 挖地道
        /// </summary>
        [XmlElement("Tunnel")]
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public TunnelTemplate[] Tunnels;

        /// <summary>
        /// 移形换影模版
        /// </summary>
        [XmlElement("Anywhere")]
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public AnywhereTemplate[] Anywheres;

        /// <summary>
        /// 变大模版
        /// </summary>
        [XmlElement("Bigger")]
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Optional)]
        public BiggerTemplate[] Biggers;

        /// <summary>
        /// 直接跨墙
        /// </summary>
        [XmlElement("ClimbOverWall")]
        [ProtoField(8, Rule = ProtoFieldRule.Optional)]
        [FbField(8, Rule = FbFieldRule.Optional)]
        public ClimbOverWallTemplate[] OverWalls;

        /// <summary>
        /// 变身模版
        /// </summary>
        [XmlElement("Mimicry")]
        [ProtoField(9, Rule = ProtoFieldRule.Optional)]
        [FbField(9, Rule = FbFieldRule.Optional)]
        public MimicryTemplate[] Mimicries;

        /// <summary>
        /// 横冲直撞
        /// </summary>
        [XmlElement("Rush")]
        [ProtoField(10, Rule = ProtoFieldRule.Optional)]
        [FbField(10, Rule = FbFieldRule.Optional)]
        public RushTemplate[] Rushes;

        /// <summary>
        /// Stays null until GetElements first runs. It is private, so XmlSerializer never writes
        /// it, and it is not recalculated after deserialized arrays change.
        /// </summary>
        private List<SkillTemplate> m_list;

        /// <summary>
        /// Builds the merged list once and returns the same instance from then on. Merge order only
        /// decides insertion order, because the sort reorders everything. For example, Rush with
        /// ShowOrder 2 and Tunnel with ShowOrder 1 come out as Tunnel then Rush.
        /// </summary>
        public override IEnumerable<SkillTemplate> GetElements()
        {
            if (m_list == null)
            {
                m_list = new List<SkillTemplate>();

                MergeElements(m_list, ThrowItem);

                MergeElements(m_list, AddAoeBuffs);

                MergeElements(m_list, Flashs);

                MergeElements(m_list, LoadItems);

                MergeElements(m_list, Tunnels);

                MergeElements(m_list, Anywheres);

                MergeElements(m_list, Biggers);

                MergeElements(m_list, OverWalls);

                MergeElements(m_list, Mimicries);

                MergeElements(m_list, Rushes);

                // The sort runs after all merges, so the final order does not depend on which
                // array a template came from.
                m_list.Sort(SkillSorter);
            }
            return m_list;
        }

        /// <summary>
        /// Orders ascending by ShowOrder and then by Id when orders tie. For example, two skills
        /// with ShowOrder 1 and Ids "A" and "B" give "A" first. string.CompareTo is
        /// culture-sensitive, and a null Id in the first argument would throw, which is why
        /// Validate requires an Id.
        /// </summary>
        private static int SkillSorter(SkillTemplate s1, SkillTemplate s2)
        {
            int r = s1.ShowOrder.CompareTo(s2.ShowOrder);
            if (r == 0)
                r = s1.Id.CompareTo(s2.Id);
            return r;
        }

        /// <summary>
        /// The SkillTemplate constraint lets an array of any derived template kind be appended to
        /// the base-typed list without casting. A null array adds nothing.
        /// </summary>
        private static void MergeElements<T>(List<SkillTemplate> list, T[] elements) where T : SkillTemplate
        {
            if (elements != null)
            {
                foreach (T element in elements)
                    list.Add(element);
            }
        }
    }

    /// <summary>
    /// 角色技能的列表
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    [XmlRoot("CharacterSkills")]
    public sealed class CharacterSkillTemplateList : SkillTemplateList
    {
    }
}
