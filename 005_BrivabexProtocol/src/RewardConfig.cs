/*
 * Reward configuration data that can be read from XML attributes and elements and encoded by
 * ProtoSharp and FastBuff. A RewardConfig groups currency and item rewards under a string key, and
 * RewardList hands its rewards to the DataConfigContainer base through GetElements. Each field has
 * the same number in both binary encodings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol
{
    /// <summary>
    /// 货币奖励
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CurrencyReward : DataAdapters.ICurrency
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public CurrencyType Id;

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public uint Amount;

        /// <summary>
        /// The explicit interface members report Id as the currency Type, so code that uses
        /// DataAdapters.ICurrency reads the same two fields that the XML and the wire carry.
        /// </summary>
        CurrencyType DataAdapters.ICurrency.Type { get { return Id; } }

        uint DataAdapters.ICurrency.Amount { get { return Amount; } }
    }

    /// <summary>
    /// 道具奖励
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ItemReward : DataAdapters.IItem
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public string Id { get; set; }

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public uint Amount { get; set; }

        /// <summary>
        /// XmlIgnore means this value is never read from the XML config, but it still travels as
        /// field 3 in both binary encodings.
        /// </summary>
        [XmlIgnore]
        [ProtoField(3)]
        [FbField(3)]
        public uint ValueAfterChanged { get; set; }
    }

    /// <summary>
    /// 奖励配置：一组货币和道具
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class RewardConfig : IConfigElement<string>
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public string Id { get; set; }

        [XmlElement("Currency")]
        [ProtoField(2)]
        [FbField(2)]
        public CurrencyReward[] Currencies;

        [XmlElement("Item")]
        [ProtoField(3)]
        [FbField(3)]
        public ItemReward[] Items;

        public void Validate()
        {
            // Only the Id is checked, so a reward with no Currencies and no Items still passes.
            Id.ValidateNotEmpty("奖励ID");
        }
    }

    /// <summary>
    /// 奖励配置列表
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class RewardList : DataConfigContainer<string, RewardConfig>
    {
        [XmlElement("Reward")]
        [ProtoField(1)]
        [FbField(1)]
        public RewardConfig[] Rewards;

        public override IEnumerable<RewardConfig> GetElements()
        {
            // Returns the array itself rather than a copy, so changes made through the result also
            // change Rewards.
            return Rewards;
        }
    }
}
