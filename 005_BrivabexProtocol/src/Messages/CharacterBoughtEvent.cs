/*
 * Defines the event reporting a character purchase: a result, the character template id and a list
 * of currency-decrease events. Some Result values have two names, so both names compare equal.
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
    public class CharacterBoughtEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,

            InvalidCharacterTemplateId,
            AlreadyBoughtCharacter,
            LevelNotEnough,
            GoldNotEnough,
            DiamondNotEnough,
            // The client's names for the results above (BuyCharacter decides with those).
            NotUnlockable = LevelNotEnough,
            AlreadyOwned = AlreadyBoughtCharacter,
            InsufficientFunds = 8,
            NotEnoughDiamond = DiamondNotEnough,
            NotEnoughGold = GoldNotEnough,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public string CharacterTemplateId;

        /// <summary>
        /// There is no initializer, so this list is null on a fresh instance.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public List<CurrencyDecreasedEvent> CurrencyDecreaseds;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public CharacterBoughtEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
