/*
 * Reports a finished ladder battle: result code, season id, the cup change and resulting total,
 * the tier, and optionally random item rewards and a best tier.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Users;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class LadderBattleCompletedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            SeasonNotExist = 1,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public UInt32 SeasonId;
        /// <summary>
        /// Signed, unlike CupsAfterChanged, so it can hold a loss; the total itself is unsigned and
        /// cannot be negative.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public Int32 CupsChanged;
        [ProtoField(4), FbField(4)]
        public UInt32 CupsAfterChanged;
        [ProtoField(5), FbField(5)]
        public LadderTier Tier;
        [ProtoField(6, Rule = ProtoFieldRule.Optional), FbField(6, Rule = FbFieldRule.Optional)]
        public RandomItemsIncreasedEvent ItemIncreased;
        /// <summary>
        /// Nullable, so a best tier can be left out, while Tier, a non-nullable required field,
        /// always has a value.
        /// </summary>
        [ProtoField(7, Rule = ProtoFieldRule.Optional), FbField(7, Rule = FbFieldRule.Optional)]
        public LadderTier? BestTier;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
