/*
 * Reports the outcome of refreshing one daily mission: a result code, the mission before and
 * after, the refresh count, and the diamond cost as a nested currency decrease event.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    public class EveryDayMissionRefreshedEvent : Event
    {
        /// <summary>
        /// Result codes have fixed Int32 numbers; Ok is zero, so an event built without setting R
        /// reports success.
        /// </summary>
        public enum Result : Int32
        {
            Ok = 0,
            MissionTimeout = 1,
            InvalidMission = 2,
            DiamondNotEnough = 3,
            MissionComplete = 4,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// All fields after R are optional, so a failed refresh can be sent with only its result
        /// code set.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public MissionSnapshot.Mission OldMission;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public MissionSnapshot.Mission NewMission;
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public UInt32? RefreshCount;
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public CurrencyDecreasedEvent DiamondDecreased;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
