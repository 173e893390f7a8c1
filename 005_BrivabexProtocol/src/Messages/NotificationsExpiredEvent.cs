/*
 * An event whose result is Ok or NoExpiredNotification, carrying a MaxNotificationSequence.
 * Implicit enum numbering makes Ok 0 and NoExpiredNotification 1.
 */
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotificationsExpiredEvent : Event
    {
        public enum Result
        {
            Ok,
            
            NoExpiredNotification,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ulong MaxNotificationSequence;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
