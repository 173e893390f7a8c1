/*
 * Groups three optional lists of nested events: item increases, treasure increases and item fall
 * status updates. LadderBattleCompletedEvent and TreasureOpenCompletedEvent both nest this type.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using System.Collections.Generic;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class RandomItemsIncreasedEvent : Event
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public List<ItemIncreasedEvent> ItemsIncreased;
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public List<TreasureIncreasedEvent> TreasuresIncreased;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public List<ItemFallStatusUpdatedEvent> ItemFallStatusesUpdated;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
