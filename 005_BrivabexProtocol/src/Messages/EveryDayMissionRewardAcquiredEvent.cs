/*
 * Reports claiming a daily mission reward: a result code, the mission before and after, and arrays
 * of the currency and item increase events that make up the reward.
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
    public class EveryDayMissionRewardAcquiredEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            InvalidGroupId = 1,
            MissionTimeout = 2,
            ConditionNotSatisfied = 3,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// Field numbers jump from 1 to 3, so tag 2 is unused in this message; each field still
        /// carries the same number in its Proto and Fb attributes.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public MissionSnapshot.Mission OldMission;
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public MissionSnapshot.Mission NewMission;
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public CurrencyIncreasedEvent[] EveryDayMissionCurrenciesIncreased;
        [ProtoField(6, Rule = ProtoFieldRule.Optional), FbField(6, Rule = FbFieldRule.Optional)]
        public ItemIncreasedEvent[] EveryDayMissionItemsIncreased;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
