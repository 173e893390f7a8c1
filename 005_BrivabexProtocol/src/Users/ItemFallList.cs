/*
 * Defines configurable drop tables that turn a random roll into an ItemProps, or null when nothing
 * drops. Each entry either names an item directly or points by id at another list, which is looked
 * up in UserItems.ItemFallLists and rolled recursively, so lists can nest. A list must be
 * validated before it is rolled, because Validate caches the weighted total and marks the last
 * round-table entry, and rolling depends on both. Round-table lists raise an entry's chance each
 * time it is missed, keeping per-key miss counters in the caller's IContext. ItemFallLists gathers
 * both list kinds into one cached sequence.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;
namespace Brivabex.Protocol.Users {
    [ProtoMessage, FbMessage]
    public class ItemFallList : IConfigElement<string> {
        [XmlAttribute]
        [ProtoField(1), FbField(1)]
        public string Id { get; set; }

        /// <summary>
        /// Only the id is checked here; subclasses extend this with the checks on their entries.
        /// </summary>
        public virtual void Validate() {
            Id.ValidateNotEmpty("道具掉落列表ID");
        }

        /// <summary>
        /// 产生一个按照该列表设定的概率的物品（可能产生0件物品）
        /// </summary>
        /// <returns>产生的物品</returns>
        public virtual ItemProps GenerateRandomItem(IContext context) {
            // Subclasses override this; the base list type itself has no rolling rule.
            throw new NotSupportedException();
        }

        [ProtoMessage, FbMessage]
        public class ItemFall : IConfg {
            [XmlAttribute]
            [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
            public string ItemId;           // 掉落物品

            [XmlAttribute]
            [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
            public string ListId;           // 掉落列表

            public virtual void Validate() {
                // Exactly one of ItemId and ListId must be set: the condition throws when both are
                // empty and also when both are filled.
                if (string.IsNullOrEmpty(ItemId) == string.IsNullOrEmpty(ListId))
                    throw new ValidationException("掉落道具和掉落背包不能同时为空");
            }

            internal virtual ItemProps GenerateRandomItem(IContext context) {
                // A ListId takes precedence, and an id that FindElement does not resolve yields no
                // drop (null) rather than an error.
                if (!string.IsNullOrEmpty(ListId)) // 产生子列表
                {
                    var list = UserItems.ItemFallLists.FindElement(ListId);
                    if (list != null)
                        return list.GenerateRandomItem(context);
                    else
                        return null;
                }
                else // 产生物品
                {
                    // A direct item always starts at amount 1; the weighted entry multiplies it
                    // afterwards.
                    return new ItemProps {Id = ItemId, Amount = 1};
                }
            }
        }

        /// <summary>
        /// 道具掉落上下文接口定义
        /// </summary>
        public interface IContext {
            Random Random { get; }

            /// <summary>
            /// Keys are built by RoundTableItemFallList from its own Id and the entry target; the
            /// context owns the counter storage.
            /// </summary>
            uint GetMissCount(string key);
            void IncreaseMissCount(string key);
            void ClearMissCount(string key);
        }
    }


    [ProtoMessage, FbMessage]
    public sealed class WeightedItemFallList : ItemFallList {
        [ProtoField(1), FbField(1)]
        [XmlElement("ItemFall")]
        public ItemFall[] ItemFalls;

        public override void Validate() {
            base.Validate();

            ItemFalls.ValidateNotEmpty("掉落项");
            // The total is cached here and read by GenerateRandomItem, so Validate has to run
            // before any roll.
            m_totalWeight = (int) ItemFalls.Sum(i => i.Weight);
        }

        public override ItemProps GenerateRandomItem(IContext context) {
            // Next(total) gives 0 to total-1, so randomWeight ranges 1 to total. With weights 3,
            // 5, 2 (total 10), a roll of 4 passes 3, then reaches 8 and picks the second entry;
            // rolls 1-3, 4-8 and 9-10 map to the three entries.
            var randomWeight = context.Random.Next(m_totalWeight) + 1;
            uint weight = 0;
            // The predicate adds to the captured weight as First walks the entries in order and
            // stops at the first match.
            var fall = ItemFalls.First(f => {
                weight += f.Weight;
                return weight >= randomWeight;
            });

            return fall.GenerateRandomItem(context);
        }

        [ProtoMessage, FbMessage]
        public new class ItemFall : ItemFallList.ItemFall {
            [XmlAttribute]
            [ProtoField(1), FbField(1)]
            public uint MinCount;           // 道具最小掉落数

            [XmlAttribute]
            [ProtoField(2), FbField(2)]
            public uint MaxCount;           // 道具最大掉落数

            [XmlAttribute]
            [ProtoField(3), FbField(3)]
            public uint Weight;             // 物品掉落权重

            public override void Validate() {
                base.Validate();

                MinCount.ValidateNotZero("最小数量");
                MaxCount.ValidateNotZero("最大数量");
                if (MinCount > MaxCount)
                    throw new ValidationException("最小数量不能大于最大数量");
                // Zero weight is rejected so every entry owns at least one roll value.
                Weight.ValidateNotZero("权重");
            }

            internal override ItemProps GenerateRandomItem(IContext context) {
                var itemProps = base.GenerateRandomItem(context);
                if (itemProps == null)
                    return null;

                // The upper bound of Next is exclusive, hence the +1: MinCount 2 and MaxCount 5
                // give Next(2, 6), an amount from 2 to 5.
                var amount = (uint) context.Random.Next((int) MinCount, (int) MaxCount + 1);
                // Multiplying rather than assigning also scales sub-list results: a nested drop of
                // 3 with a roll of 4 becomes 12.
                itemProps.Amount *= amount;

                return itemProps;
            }
        }

        private int m_totalWeight;
    }


    [ProtoMessage, FbMessage]
    public sealed class RoundTableItemFallList : ItemFallList {
        /// <summary>
        /// 掉落项。列表中靠前的优先
        /// </summary>
        [ProtoField(1), FbField(1)]
        [XmlElement("ItemFall")]
        public ItemFall[] ItemFalls;

        public override void Validate() {
            base.Validate();

            ItemFalls.ValidateNotEmpty("掉落项");

            // 最后一个掉落项强制100%
            ItemFalls[ItemFalls.Length - 1].IsLast = true;
        }

        public override ItemProps GenerateRandomItem(IContext context) {
            // One roll in [0, 1) is compared against the running sum of entry probabilities in
            // order, so earlier entries are tested first.
            var probability = (float) context.Random.NextDouble();
            var totalProb   = 0f;
            ItemFall result = null;

            foreach (var itemFall in ItemFalls) {
                // Random 概率调整
                string key = null;
                // Counters are per list and per target: list A pointing at item X uses the key
                // "A-Item-X".
                if (itemFall.IsRoundTableProbability)
                    key = !string.IsNullOrEmpty(itemFall.ListId) ? Id + "-List-" + itemFall.ListId : Id + "-Item-" + itemFall.ItemId;

                // Once an entry is chosen, the loop keeps going only to bump the miss counters of
                // later round-table entries.
                if (result == null) {
                    var missCount = 0u;
                    if (itemFall.IsRoundTableProbability)
                        missCount = context.GetMissCount(key);
                    totalProb += itemFall.CalculateProbability(missCount);

                    if (probability <= totalProb) {
                        result = itemFall;
                        if (itemFall.IsRoundTableProbability)
                            context.ClearMissCount(key);
                        // Skips the increment below, since the chosen entry's counter was just
                        // cleared.
                        continue;
                    }
                }

                // Reached by every round-table entry that was not chosen, whether it comes before
                // or after the hit.
                if (itemFall.IsRoundTableProbability)
                    context.IncreaseMissCount(key);
            }

            // The last entry's forced probability of 1, set by Validate, makes the running sum
            // reach the roll, so result is set by the end of the loop.
            return result.GenerateRandomItem(context);
        }

        [ProtoMessage, FbMessage]
        public new class ItemFall : ItemFallList.ItemFall {
            // 平均概率
            [XmlAttribute]
            [ProtoField(1), FbField(1)]
            public float AverageProbability;

            // 最大 Miss 次数
            [XmlAttribute]
            [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
            public uint?            MaxMissCount;

            // 最小概率
            [XmlAttribute]
            [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
            public float?           MinProbability;

            // 概率计算参数: y = [minProb] + (x / ([maxMissCount] - 1)) ^ [probPower] * (1 - [minProb])
            [XmlAttribute]
            [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
            public float? ProbabilityPower;

            /// <summary>
            /// Not read from XML; only the owning list's Validate sets it, on the final entry.
            /// </summary>
            [XmlIgnore]
            public bool IsLast { get; set; }

            [XmlIgnore]
            public bool IsRoundTableProbability {
                // All three optional fields must be set; otherwise the entry uses
                // AverageProbability and keeps no miss counter.
                get { return MaxMissCount.HasValue && MinProbability.HasValue && ProbabilityPower.HasValue; }
            }

            public float CalculateProbability(uint missCount) {
                if (IsLast)
                    return 1;

                if (!IsRoundTableProbability)
                    return AverageProbability;

                // Round table probability
                var minProb = MinProbability.Value;
                var pow     = ProbabilityPower.Value;
                // With MinProbability 0.1, MaxMissCount 5, power 2 and 2 misses: (2/4)^2 = 0.25,
                // giving 0.1 + 0.25 * 0.9 = 0.325; at 4 misses the chance reaches 1.
                return minProb + (float) Math.Pow(missCount / (MaxMissCount.Value - 1f), pow) * (1 - minProb);
            }

            public override void Validate() {
                base.Validate();

                // The round-table fields are checked only when all three are present.
                if (IsRoundTableProbability) {
                    MaxMissCount.Value.ValidateNotZero("最大错失次数");
                    MinProbability.Value.ValidateGreaterThanZero("最低概率");
                    MinProbability.Value.ValidateLessThan(AverageProbability, "最低概率");
                    ProbabilityPower.Value.ValidateGreaterThanOrEqualTo(1f, "概率幂");
                }
            }
        }
    }


    [ProtoMessage, FbMessage]
    public class ItemFallLists : DataConfigContainer<string, ItemFallList> {
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        [XmlElement("WeightedItemFallList")]
        public WeightedItemFallList[] WeightedItemFallLists;

        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        [XmlElement("RoundTableItemFallList")]
        public RoundTableItemFallList[] RoundTableItemFallLists;

        public override System.Collections.Generic.IEnumerable<ItemFallList> GetElements() {
            // Built once on the first call and cached, weighted lists first and then round-table
            // ones; later changes to either array are not reflected.
            if (m_lists == null) {
                m_lists = new System.Collections.Generic.List<ItemFallList>();
                MergeElements(m_lists, WeightedItemFallLists);
                MergeElements(m_lists, RoundTableItemFallLists);
            }
            return m_lists;
        }

        private static void MergeElements<T>(System.Collections.Generic.List<ItemFallList> list, T[] elements) where T : ItemFallList {
            // Both arrays are optional, so a missing one adds nothing.
            if (elements != null) {
                foreach (var element in elements)
                    list.Add(element);
            }
        }

        private System.Collections.Generic.List<ItemFallList> m_lists;
    }
}
