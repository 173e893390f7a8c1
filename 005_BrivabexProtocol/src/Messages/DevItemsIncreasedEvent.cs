/*
 * Defines an event reporting a direct item grant: a result plus two nested events, one for an item
 * increase and one for a treasure increase. Both nested fields are references that stay null until
 * assigned.
 */
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class DevItemsIncreasedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit: Ok 0, InvalidItemId 1, InvalidCount 2, ItemMax 3.
        /// </summary>
        public enum Result
        {
            Ok,

            InvalidItemId,
            InvalidCount,
            ItemMax,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public ItemIncreasedEvent ItemIncrease;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public TreasureIncreasedEvent TreasureIncrease;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public DevItemsIncreasedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
