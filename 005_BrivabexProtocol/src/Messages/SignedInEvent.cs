/*
 * Reports a daily sign-in: the result code, the sign-in time and streak count when present, and
 * the rewards split into every-day and continuous parts, each given as currency and item increase
 * arrays.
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
    public class SignedInEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            HasSignIn = 1,
            NoSegment = 2,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// A signed Int64 that is nullable and optional, so it stays null when no time is set.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public Int64? SignInTime;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public UInt32? ContinuousSignInCount;
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public CurrencyIncreasedEvent[] EveryDaySignCurrencyIncreaseds;
        /// <summary>
        /// The four reward arrays are independent optional fields, so an event can hold every-day
        /// rewards without continuous ones or the reverse.
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public CurrencyIncreasedEvent[] ContinuousSignCurrencyIncreaseds;
        [ProtoField(6, Rule = ProtoFieldRule.Optional), FbField(6, Rule = FbFieldRule.Optional)]
        public ItemIncreasedEvent[] EveryDaySignItemIncreaseds;
        [ProtoField(7, Rule = ProtoFieldRule.Optional), FbField(7, Rule = FbFieldRule.Optional)]
        public ItemIncreasedEvent[] ContinuousSignItemIncreaseds;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
