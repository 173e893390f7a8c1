/*
 * Records the result of unblocking a contact in the same shape as the block event: a result code
 * and the unsigned 64-bit id of the user concerned.
 */
using Brivabex.Protocol.EventSourcing;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class ContactUnblockedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            ContactNotExist = 1,
            ContactAlreadyBlocked = 2,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public UInt64 UserId;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
