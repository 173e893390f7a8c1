/*
 * Defines currency settings that are read from XML attributes and also carried as ProtoSharp and
 * FastBuff messages, using the same field numbers 1 to 3 in both, plus a list type that passes its
 * Currency elements to the shared DataConfigContainer through GetElements.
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
    /// 货币配置：初始值和上限
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CurrencyConfig : IConfigElement<CurrencyType>
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public CurrencyType Id { get; set; }

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public uint MaxValue;

        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public uint InitialValue;

        /// <summary>
        /// Rejects an Id that is not a defined CurrencyType value and a MaxValue of 0; InitialValue
        /// is not examined here, so any uint passes.
        /// </summary>
        public void Validate()
        {
            Id.ValidateIsDefined("货币类型");
            MaxValue.ValidateNotZero("货币上限");
        }
    }

    /// <summary>
    /// 货币配置列表
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CurrencyList : DataConfigContainer<CurrencyType, CurrencyConfig>
    {
        [XmlElement("Currency")]
        [ProtoField(1)]
        [FbField(1)]
        public CurrencyConfig[] Currencies;

        public override IEnumerable<CurrencyConfig> GetElements()
        {
            return Currencies;
        }
    }
}
