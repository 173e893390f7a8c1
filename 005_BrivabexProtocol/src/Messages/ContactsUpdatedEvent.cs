/*
 * Carries refreshed contact figures for a user: a result code naming which query failed, the
 * follower ids and three counts.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class ContactsUpdatedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            QueryFollowerCountFailure = 1,
            QueryFollowersFailure = 2,
            QueryLikedCountFailure = 3,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// The follower list and all three counts are optional; the counts are nullable, so a
        /// missing count stays null rather than reading as zero.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public UInt64[] FollowerUserIds;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public UInt32? FollowerCount;
        [ProtoField(4, Rule = ProtoFieldRule.Optional), FbField(4, Rule = FbFieldRule.Optional)]
        public UInt32? FriendCount;
        [ProtoField(5, Rule = ProtoFieldRule.Optional), FbField(5, Rule = FbFieldRule.Optional)]
        public UInt32? LikedCount;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
