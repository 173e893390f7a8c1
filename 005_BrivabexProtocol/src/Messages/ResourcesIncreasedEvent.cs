/*
 * Defines a result-less event bundling resource gains: a list of currency-increase events and one
 * experience-increase event. Both fields are optional for ProtoSharp and required for FastBuff.
 */
using System.Collections.Generic;
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ResourcesIncreasedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// There is no initializer, so this list is null on a fresh instance.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Required)]
        public List<CurrencyIncreasedEvent> CurrencyIncreaseds;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public ExpIncreasedEvent ExpIncreased;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ResourcesIncreasedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
