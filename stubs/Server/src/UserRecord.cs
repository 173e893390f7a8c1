// Plain stand-in for the game's lobby server, which is not rebuilt: one user held in memory,
// its 005 UserEntity and its notification queue, with the event store's one job of numbering
// each event before the entity applies it.
using System;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Notification;
using Brivabex.Protocol.Users;
using Dvm;
using Event = Brivabex.Protocol.EventSourcing.Event;

namespace Brivabex.Server
{
    internal sealed class UserRecord : UserEntity.IContext
    {
        private readonly NotificationQueueSnapshot m_queueSnapshot;

        public UserRecord(ulong userId)
        {
            Snapshot = new UserSnapshot { EntityId = EntityIdHelper.CreateUserEntityId(userId) };
            Entity = new UserEntity(Snapshot, this);
            m_queueSnapshot = new NotificationQueueSnapshot { EntityId = EntityIdHelper.CreateNotificationQueueEntityId(userId) };
            Notifications = new NotificationQueueEntity(m_queueSnapshot);
            Commit(Entity.InitializeUser(new InitializeUser()));
        }

        public UserSnapshot Snapshot { get; }

        public UserEntity Entity { get; }

        public NotificationQueueEntity Notifications { get; }

        public ulong UserId => Entity.UserId;

        /// <summary>The connection currently logged in as this user, if any.</summary>
        public Session Session { get; set; }

        /// <summary>Numbers the event after the user's last one and applies it.</summary>
        public TEvent Commit<TEvent>(TEvent e) where TEvent : Event
        {
            return EventStore.Commit(Entity, Snapshot, e);
        }

        /// <summary>Puts a message in the queue the client polls (QueryNotificationSequence).</summary>
        public void Notify(Message message)
        {
            EventStore.Commit(Notifications, m_queueSnapshot,
                Notifications.EnqueueNotification(new EnqueueNotification { Message = message.BasicMessage }));
        }

        void UserEntity.IContext.LogDebug(string msg, params object[] args)
        {
        }

        void UserEntity.IContext.LogError(string msg, params object[] args)
        {
            LobbyServer.Log("User error: " + msg, args);
        }

        public override string ToString() => "User#" + UserId;
    }

    internal static class EventStore
    {
        /// <summary>
        /// Gives the event the next sequence of its entity and applies it. Events whose result
        /// is not Ok are kept as well; the entities' handlers ignore them.
        /// </summary>
        public static TEvent Commit<TSnapshot, TEvent>(Entity<TSnapshot> entity, TSnapshot snapshot, TEvent e)
            where TSnapshot : Snapshot
            where TEvent : Event
        {
            if (e == null)
                return null;
            e.Sequence = ++snapshot.Sequence;
            entity.ApplyEvent(e);
            return e;
        }
    }
}
