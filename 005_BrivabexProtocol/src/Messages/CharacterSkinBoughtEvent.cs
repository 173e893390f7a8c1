/*
 * Describes the outcome of buying a character skin as a serializable event: a result code, the
 * character and skin template ids, and, optionally, currency and item decrease events nested
 * inside it. Meta returns the shared static s_metaInfo, which starts out null.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Utils;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class CharacterSkinBoughtEvent : Event
    {
        /// <summary>
        /// Result codes have explicit Int32 numbers, so reordering members does not change any
        /// code's value; Ok is zero and is the default of R on a new instance.
        /// </summary>
        public enum Result : Int32
        {
            Ok = 0,
            InvalidCharacterTemplateId = 1,
            InvalidSkinTemplateId = 2,
            SkinAlreadyBought = 3,
            InvalidFragmentTemplateId = 4,
            NotEnoughFragment = 5,
            NotEnoughCurrency = 6,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public String CharacterTemplateId;
        [ProtoField(3), FbField(3)]
        public String SkinTemplateId;
        /// <summary>
        /// Both decrease events are optional reference fields that may stay null, so one purchase
        /// can record a currency cost, an item cost, both or neither.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public CurrencyDecreasedEvent CurrencyDecreased;
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public ItemDecreasedEvent ItemDecreased;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
