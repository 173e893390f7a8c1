/*
 * A request carrying a notification sequence, and its reply. The reply's only result is Ok and its
 * sequence is optional.
 */
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class QueryNotificationSequence : Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ulong NotificationSequence;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class QueryNotificationSequenceAck : Message
    {
        public enum Result
        {
            Ok,
        }
        
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        /// <summary>
        /// Nullable, so a reply may leave it null. Reading Value then throws
        /// InvalidOperationException, so check HasValue first.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public ulong? NotificationSequence;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
