/*
 * Item configuration container, read from an Items XML root that holds one repeated element per
 * item kind and that also serializes by field number. GetElements flattens every kind's list into
 * one cached list in a fixed order, collecting the pickable templates into a second list along the
 * way. PickableItems is only filled once GetElements has run. Validate requires at least one
 * cheese.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    [XmlRoot("Items")]
    public class ItemTemplateList : DataConfigContainer<string, ItemTemplate>
    {
        /// <summary>
        /// XmlElement without a wrapper means repeated Cheese elements sit directly under Items. A
        /// kind with no elements leaves its list null, which MergeItems tolerates. The field
        /// numbers identify each list on the wire, so they must stay stable.
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Cheese")]
        public List<CheeseTemplate> Cheeses;

        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("GluePuddle")]
        public List<GluePuddleTemplate> GluePuddles;

        [ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("BananaPeel")]
        public List<BananaPeelTemplate> BananaPeels;

        [ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("TimeBomb")]
        public List<TimeBombTemplate> TimeBombs;

        [ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("SmokeScreen")]
        public List<SmokeScreenTemplate> SmokeScreens;

        [ProtoSharp.ProtoField(6, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(6, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Tire")]
        public List<TireTemplate> Tires;

        [ProtoSharp.ProtoField(7, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(7, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Catcher")]
        public List<CatcherTemplate> Catchers;

        [ProtoSharp.ProtoField(8, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(8, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("AnywhereDoor")]
        public List<AnywhereDoorTemplate> AnywhereDoors;

        [ProtoSharp.ProtoField(9, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(9, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("QigongBomb")]
        public List<QigongBombTemplate> QigongBombs;

        [ProtoSharp.ProtoField(10, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(10, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("AddBuffItem")]
        public List<AddBuffItemTemplate> AddBuffItems;

        [ProtoSharp.ProtoField(11, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(11, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("SkillPill")]
        public List<SkillPillTemplate> SkillPills;

        [ProtoSharp.ProtoField(12, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(12, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Push")]
        public List<PushTemplate> Pushes;

        [ProtoSharp.ProtoField(13, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(13, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Slingshot")]
        public List<SlingshotTemplate> Slingshots;

        [ProtoSharp.ProtoField(14, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(14, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Tombstone")]
        public List<TombstoneTemplate> Tombstones;

        [ProtoSharp.ProtoField(15, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(15, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("EnergyCookie")]
        public List<EnergyCookieTemplate> EnergyCookies;

        [ProtoSharp.ProtoField(16, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(16, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Fake")]
        public List<FakeTemplate> Fakes;

        [ProtoSharp.ProtoField(17, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(17, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("EnergyPotion")]
        public List<EnergyPotionTemplate> EnergyPotions;

        [ProtoSharp.ProtoField(18, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(18, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Treasure")]
        public List<TreasureTemplate> Treasures;

        [ProtoSharp.ProtoField(19, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(19, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Poison")]
        public List<PoisonTemplate> Poisons;

        [ProtoSharp.ProtoField(20, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(20, Rule = FastBuff.FbFieldRule.Optional)]
        [XmlElement("Bubble")]
        public List<BubbleTemplate> Bubbles;

        /// <summary>
        /// Null until the first GetElements call, then cached. Lists changed after that call are
        /// not reflected.
        /// </summary>
        private List<ItemTemplate> m_items;
        /// <summary>
        /// Filled in the same pass as m_items, so PickableItems returns null before GetElements has
        /// run.
        /// </summary>
        private List<PickableItemTemplate> m_pickableItems;

        /// <summary>
        /// Of the per-kind lists, only Cheeses is checked for emptiness here.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Cheeses.ValidateNotEmpty("奶酪");
        }

        /// <summary>
        /// The merge order fixes the enumeration order. For example, two cheeses, no glue puddles
        /// and one tire yield cheese1, cheese2, tire1.
        /// </summary>
        public override IEnumerable<ItemTemplate> GetElements()
        {
            if (m_items == null)
            {
                m_items = new List<ItemTemplate>();
                m_pickableItems = new List<PickableItemTemplate>();

                MergeItems(Cheeses);
                MergeItems(GluePuddles);
                MergeItems(BananaPeels);
                MergeItems(TimeBombs);
                MergeItems(SmokeScreens);
                MergeItems(Tires);
                MergeItems(Catchers);
                MergeItems(AnywhereDoors);
                MergeItems(QigongBombs);
                MergeItems(AddBuffItems);
                MergeItems(SkillPills);
                MergeItems(Pushes);
                MergeItems(Slingshots);
                MergeItems(Tombstones);
                MergeItems(EnergyCookies);
                MergeItems(Fakes);
                MergeItems(EnergyPotions);
                MergeItems(Treasures);
                MergeItems(Poisons);
                MergeItems(Bubbles);
            }
            return m_items;
        }

        /// <summary>
        /// Null lists are skipped. Each template goes into m_items, and any template that is also a
        /// PickableItemTemplate goes into m_pickableItems as well. Duplicate ids are not checked
        /// here.
        /// </summary>
        private void MergeItems<T>(List<T> items) where T : ItemTemplate
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    m_items.Add(item);
                    var pickable = item as PickableItemTemplate;
                    if (pickable != null)
                        m_pickableItems.Add(pickable);
                }
            }
        }

        /// <summary>
        /// Excluded from XML and carries no field number, because it is derived from the lists
        /// above.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<PickableItemTemplate> PickableItems => m_pickableItems;
    }
}
