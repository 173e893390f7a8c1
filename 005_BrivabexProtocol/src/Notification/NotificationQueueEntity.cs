/*
 * Keeps a notification queue as event-sourced state. EnqueueNotification and ExpireNotifications
 * only build events from the current snapshot, and the snapshot changes only when OnApplyEvent
 * receives those events: enqueues append entries and raise MaxNotificationSequence, while expiries
 * drop entries from the front. Each event should be applied before the next is built, since
 * sequence numbers come from the snapshot at creation time.
 */
namespace Brivabex.Protocol.Notification
{
    using System;
    using System.Linq;
    using Brivabex.Protocol.EventSourcing;
    using Brivabex.Protocol.Messages;

    public sealed class NotificationQueueEntity : Entity<NotificationQueueSnapshot>
    {
        public NotificationQueueEntity(NotificationQueueSnapshot snapshot)
            : base(snapshot) { }

        public NotificationEnqueuedEvent EnqueueNotification(EnqueueNotification req)
        {
            var evt = CreateEvent<NotificationEnqueuedEvent>();
            // Next sequence is one past the snapshot's highest, e.g. 7 gives 8; two enqueues built
            // before either is applied would share the same number.
            evt.NotificationSequence = Snapshot.MaxNotificationSequence + 1;
            evt.NotificationMessage = req.Message;
            return evt;
        }

        public NotificationsExpiredEvent ExpireNotifications(ulong maxNotificationSequence)
        {
            var evt = CreateEvent<NotificationsExpiredEvent>();
            evt.MaxNotificationSequence = maxNotificationSequence;
            // Entries are appended in sequence order, so index 0 holds the oldest; if it is not
            // below the bound nothing would be removed and R is marked so, otherwise R stays as
            // CreateEvent left it.
            if (Snapshot.Notifications.Count == 0 ||
                Snapshot.Notifications[0].Sequence >= maxNotificationSequence)
                evt.R = NotificationsExpiredEvent.Result.NoExpiredNotification;
            return evt;
        }

        protected override void OnApplyEvent(Event evt)
        {
            var e = evt as NotificationEnqueuedEvent;
            if (e != null)
            {
                OnNotificationEnqueuedEvent(e);
                return;
            }

            var e2 = evt as NotificationsExpiredEvent;
            if (e2 != null)
            {
                OnNotificationsExpiredEvent(e2);
            }
        }

        private void OnNotificationEnqueuedEvent(NotificationEnqueuedEvent e)
        {
            // Events whose result is not Ok leave the snapshot untouched.
            if (e.R != NotificationEnqueuedEvent.Result.Ok)
                return;

            var notif = new NotificationQueueSnapshot.Notification
            {
                Sequence = e.NotificationSequence,
                Message = e.NotificationMessage,
                CreateTime = e.Timestamp
            };
            Snapshot.Notifications.Add(notif);
            // Math.Max keeps the highest sequence from moving backward; expiry never lowers it, so
            // the sequence query still reports it after entries are gone.
            Snapshot.MaxNotificationSequence = Math.Max(Snapshot.MaxNotificationSequence, e.NotificationSequence);
        }

        private void OnNotificationsExpiredEvent(NotificationsExpiredEvent e)
        {
            if (e.R != NotificationsExpiredEvent.Result.Ok)
                return;

            // Removes every entry with a sequence below the bound and keeps the bound itself:
            // [3,4,5] with bound 5 finds index 1 and leaves [5]; no match gives -1 and removes
            // nothing.
            var lastIndex = Snapshot.Notifications.FindLastIndex(n => n.Sequence < e.MaxNotificationSequence);
            Snapshot.Notifications.RemoveRange(0, lastIndex + 1);
        }

        public QueryNotificationSequenceAck QueryNotificationSequence(QueryNotificationSequence req)
        {
            return new QueryNotificationSequenceAck
            {
                R = QueryNotificationSequenceAck.Result.Ok,
                NotificationSequence = Snapshot.MaxNotificationSequence
            };
        }

        public QueryNotificationsAck QueryNotifications(QueryNotifications req)
        {
            return new QueryNotificationsAck
            {
                R = QueryNotificationsAck.Result.Ok,
                StartNotificationSequence = req.StartNotificationSequence,
                Notifications = Snapshot.Notifications.Where(n => n.Sequence >= req.StartNotificationSequence).ToArray()
            };
        }
    }
}
