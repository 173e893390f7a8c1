/*
 * Defines the event reporting a daily sign-in: a result plus an optional sign-in time, slot index
 * and continuous sign-in count.
 */
using System;
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class SignInDaySetEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are explicit (Ok 0, HasSignIn 1, NoSegment 2), so reordering keeps the numbers.
        /// </summary>
        public enum Result
        {
            Ok = 0,
            HasSignIn = 1,
            NoSegment = 2,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        /// <summary>
        /// The three payload fields are nullable, so each reads null when not set.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public Int64? SignInTime;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public int? Index;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public UInt32? ContinuousSignInCount;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public SignInDaySetEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
