/*
 * Asks for notifications starting from a given sequence. The reply echoes that start sequence and
 * returns entries of the same Notification type the queue snapshot stores.
 */
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class QueryNotifications : Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ulong StartNotificationSequence;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class QueryNotificationsAck : Message
    {
        public enum Result
        {
            Ok,
        }
        
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        [ProtoField(2)]
        [FbField(2)]
        public ulong StartNotificationSequence;

        /// <summary>
        /// Reuses NotificationQueueSnapshot.Notification, so each returned entry can decode its
        /// message lazily through DeserializedMessage. The array is optional and may be null.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public NotificationQueueSnapshot.Notification[] Notifications;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
