/*
 * Turns a batch of fetched lobby notifications into one event, then on apply passes the battle's
 * status changes and each notification on to registered processors. FetchNotifications checks the
 * batch against current state to decide which battle events to attach and where to cut the batch.
 * OnNotificationsFetchedEvent later applies those battle events first, then walks the kept
 * notifications in order and raises MaxNotificationSequence. Notifications that no processor
 * accepts wait in an in-memory list, outside State, until RegisterProcessor adds a processor that
 * takes them.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Dvm;

namespace Brivabex.Protocol.Users
{
    public sealed class NotificationsContext : GameplayContext<NotificationsSnapshot>
    {
        /// <summary>
        /// Notifications that no processor accepted on apply, kept in arrival order. Each newly
        /// registered processor is offered all of them, and the ones it accepts are dropped. The
        /// list lives on the context, not in State, so it is not part of the snapshot.
        /// </summary>
        private readonly List<NotificationQueueSnapshot.Notification> m_notifications = new List<NotificationQueueSnapshot.Notification>();
        /// <summary>
        /// Processors in registration order. Every one sees each applied notification, even after
        /// an earlier one has returned true.
        /// </summary>
        private readonly List<NotificationProcessor> m_processors = new List<NotificationProcessor>();

        internal NotificationsContext(UserEntity user, NotificationsSnapshot snapshot) :
            base(user, snapshot)
        {
        }

        public NotificationsFetchedEvent FetchNotifications(QueryNotificationsAck ack)
        {
            // The event starts as Ok. The loop only trims the list and fills the battle slots; it
            // never changes the result.
            NotificationsFetchedEvent e = User.CreateEvent<NotificationsFetchedEvent>();
            e.R = NotificationsFetchedEvent.Result.Ok;
            e.StartNotificationSequence = ack.StartNotificationSequence;
            e.Notifications = ack.Notifications;
            if (ack.Notifications != null)
            {
                for (int i = 0; i < ack.Notifications.Length; i++)
                {
                    NotificationQueueSnapshot.Notification notification = ack.Notifications[i];
                    // Only notifications newer than the highest sequence applied so far produce
                    // battle events. The whole list still goes into the event, and every entry in
                    // it reaches the processors on apply. An entry refused after an earlier one filled
                    // a slot may be refused only because that one is not applied yet: the list then
                    // ends before it, so the next fetch brings it again, checked against the new state.
                    if (notification.Sequence > this.State.MaxNotificationSequence
                        && !ProcessNotification(e, notification.DeserializedMessage)
                        && (e.LobbyApplicationStatusChanged != null || e.LobbyBattleStatusChanged != null || e.LobbyTeamStatusChanged != null))
                    {
                        // Array.Resize gives e.Notifications a new array of length i, so
                        // ack.Notifications keeps all its entries. Example: with max 10, entry 11
                        // is an application change the battle accepts into its slot, and entry 12
                        // is a battle change the battle rejects. Here i is 1, so the event keeps
                        // only 11. If a rejected entry comes before any slot is filled, it stays
                        // in the list and the loop goes on.
                        Array.Resize(ref e.Notifications, i);
                        break;
                    }
                }
            }
            return e;
        }

        /// <summary>
        /// Fetch-time dispatch on the message's runtime type. A null message matches no case, so it
        /// counts as handled.
        /// </summary>
        bool ProcessNotification(NotificationsFetchedEvent e, Message notify)
        {
            switch (notify)
            {
                case NotifyLobbyApplicationStatusChange notifyApplicationStatus: return ProcessNotifyLobbyApplicationStatusChange(e, notifyApplicationStatus);
                case NotifyBattleRoomStatusChange notifyBattleStatus: return ProcessNotifyLobbyBattleStatusChange(e, notifyBattleStatus);
                case NotifyLobbyTeamStatusChange notifyTeamStatus: return ProcessNotifyLobbyTeamStatusChange(e, notifyTeamStatus);
            }
            // Message types with no battle handler count as handled, so false only means the
            // battle rejected the change. FetchNotifications ends the event before such an entry
            // when an earlier entry of the batch filled a slot.
            return true;
        }

        /// <summary>
        /// The battle builds its change event from its current, unapplied state. Only an Ok result
        /// lands in the slot, so a later accepted entry of the same kind in one batch replaces an
        /// earlier one.
        /// </summary>
        bool ProcessNotifyLobbyApplicationStatusChange(NotificationsFetchedEvent e, NotifyLobbyApplicationStatusChange notify)
        {
            LobbyApplicationStatusChangedEvent applyEvent = this.Battle.NotifyLobbyApplicationStatusChange(notify);
            if (applyEvent.R == LobbyApplicationStatusChangedEvent.Result.Ok)
            {
                e.LobbyApplicationStatusChanged = applyEvent;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern for battle room status, filling LobbyBattleStatusChanged only on Ok.
        /// </summary>
        bool ProcessNotifyLobbyBattleStatusChange(NotificationsFetchedEvent e, NotifyBattleRoomStatusChange n)
        {
            LobbyBattleStatusChangedEvent applyEvent = this.Battle.NotifyBattleRoomStatusChange(n);
            if (applyEvent.R == LobbyBattleStatusChangedEvent.Result.Ok)
            {
                e.LobbyBattleStatusChanged = applyEvent;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern for team status, filling LobbyTeamStatusChanged only on Ok.
        /// </summary>
        bool ProcessNotifyLobbyTeamStatusChange(NotificationsFetchedEvent e, NotifyLobbyTeamStatusChange notify)
        {
            LobbyTeamStatusChangedEvent applyEvent = this.Battle.NotifyLobbyTeamStatusChange(notify);
            if (applyEvent.R == LobbyTeamStatusChangedEvent.Result.Ok)
            {
                e.LobbyTeamStatusChanged = applyEvent;
                return true;
            }
            return false;
        }

        #region Register Processors

        // process true if processor process the notification.
        public delegate bool NotificationProcessor(ulong sequence, Message message);

        /// <summary>
        /// Adds the processor, then offers it every buffered notification at once. The ones it
        /// returns true for leave the buffer, so a late processor still receives notifications
        /// applied before it existed. Processors registered earlier are not asked again.
        /// </summary>
        public void RegisterProcessor(NotificationProcessor processor)
        {
            this.m_processors.Add(processor);
            this.m_notifications.RemoveAll(notification => processor(notification.Sequence, notification.DeserializedMessage));
        }

        /// <summary>
        /// Removes the first matching delegate; buffered notifications are left as they are.
        /// </summary>
        public void UnregisterProcessor(NotificationProcessor processor)
        {
            this.m_processors.Remove(processor);
        }

        #endregion

        public ulong MaxNotificationSequence => this.State.MaxNotificationSequence;

        #region Event Sourcing

        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case NotificationsFetchedEvent fetchedEvent:
                    OnNotificationsFetchedEvent(fetchedEvent);
                    break;
            }
        }

        void OnNotificationsFetchedEvent(NotificationsFetchedEvent e)
        {
            // A non-Ok event changes nothing, neither battle state nor the sequence. Battle events
            // are applied before the processors run, so processors see the battle already updated.
            if (e.R != NotificationsFetchedEvent.Result.Ok)
                return;
            if (e.LobbyApplicationStatusChanged != null)
                this.Battle.OnApplyEvent(e.LobbyApplicationStatusChanged);
            if (e.LobbyBattleStatusChanged != null)
                this.Battle.OnApplyEvent(e.LobbyBattleStatusChanged);
            if (e.LobbyTeamStatusChanged != null)
                this.Battle.OnApplyEvent(e.LobbyTeamStatusChanged);
            if (e.Notifications != null)
            {
                foreach (NotificationQueueSnapshot.Notification notification in e.Notifications)
                {
                    ProcessNotification(notification);
                    // The sequence only grows: with max 12, reapplying entries 11 and 12 leaves it
                    // at 12, and entry 15 raises it to 15. Entries at or below the max still reach
                    // the processors here.
                    this.State.MaxNotificationSequence =
                        Math.Max(this.State.MaxNotificationSequence, notification.Sequence);
                }
            }
        }

        void ProcessNotification(NotificationQueueSnapshot.Notification notification)
        {
            // Set if at least one processor accepts the notification. With no processors
            // registered, every notification is buffered.
            bool eaten = false;
            foreach (NotificationProcessor processor in this.m_processors)
            {
                if (processor(notification.Sequence, notification.DeserializedMessage))
                    eaten = true;
            }
            if (!eaten)
                this.m_notifications.Add(notification);
        }

        #endregion
    }
}
