/*
 * Enqueues one ChangePlayerName notification, reads it back from its sequence and decodes it. It
 * then expires everything below the next sequence and checks that the queue is empty.
 */
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Notification;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class NotificationTests
    {
        [Fact]
        public void QueuedNotificationIsTakenBackFromItsSequence()
        {
            // Needed so that DeserializedMessage can decode the stored message back into its type.
            ProtocolMessages.InitializeSerializers();
            var queue = new NotificationQueueEntity(new NotificationQueueSnapshot());

            var enqueued = queue.EnqueueNotification(new EnqueueNotification(new ChangePlayerName { NewName = "Bob" }));
            queue.ApplyEvent(enqueued);

            var ack = queue.QueryNotifications(new QueryNotifications { StartNotificationSequence = enqueued.NotificationSequence });
            var notification = Assert.Single(ack.Notifications);
            Assert.Equal(enqueued.NotificationSequence, notification.Sequence);
            Assert.Equal("Bob", Assert.IsType<ChangePlayerName>(notification.DeserializedMessage).NewName);

            // Using sequence + 1 as the bound removes the one queued notification, so a query
            // starting from zero finds none.
            var expired = queue.ExpireNotifications(enqueued.NotificationSequence + 1);
            queue.ApplyEvent(expired);
            Assert.Empty(queue.QueryNotifications(new QueryNotifications { StartNotificationSequence = 0 }).Notifications);
        }
    }
}
