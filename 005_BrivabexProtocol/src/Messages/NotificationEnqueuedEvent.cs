/*
 * A request to queue a notification and the event recording that it was queued. The request stores
 * only the wrapped BasicMessage, and the event adds the sequence number tied to that message.
 */
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class EnqueueNotification: Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public BasicMessage Message;

        /// <summary>
        /// Reads message.BasicMessage, so passing a null message throws NullReferenceException.
        /// </summary>
        public EnqueueNotification(Dvm.Message message)
        {
            Message = message.BasicMessage;
        }

        public EnqueueNotification()
        {
        }

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
    
    
    [ProtoMessage]
    [FbMessage]
    public class NotificationEnqueuedEvent : Event
    {
        /// <summary>
        /// Ok is the only outcome.
        /// </summary>
        public enum Result
        {
            Ok,
        }
        
        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ulong NotificationSequence;

        [ProtoField(3)]
        [FbField(3)]
        public BasicMessage NotificationMessage;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
