/*
 * Tracks one user's follow and block relations with other users, in event-sourced style. The
 * public command methods check a request against current state, and sometimes against external
 * query responses. They return an event carrying a result code and change nothing themselves.
 * OnApplyEvent later takes each event and, for Ok results only, updates the contact dictionary,
 * the following and blocking counters, or the follower and liked counts held in State. The
 * dictionary and counters are rebuilt from the snapshot at construction, and OnCreateSnapshot
 * writes the active contacts back into State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Users
{
    public sealed class ContactsContext : GameplayContext<ContactsSnapshot>
    {
        public delegate void ContactChangedEventHandler(ContactsContext sender, UInt64 userId);
        /// <summary>
        /// Raised only after an Ok follow event has been applied, so handlers already see the
        /// updated contact and counter.
        /// </summary>
        public event ContactChangedEventHandler OnContactFollowed;
        public event ContactChangedEventHandler OnContactUnfollowed;

        /// <summary>
        /// Keyed by the other user's id. An entry stays here after both IsFollowing and IsBlocking
        /// turn false; FindContact treats such entries as absent, and the next snapshot drops them.
        /// </summary>
        private Dictionary<UInt64, ContactsSnapshot.Contact> m_contacts = new Dictionary<UInt64, ContactsSnapshot.Contact>();
        /// <summary>
        /// Matches the number of entries with IsFollowing set: it is counted at construction, then
        /// changed only by applied Ok follow and unfollow events.
        /// </summary>
        private UInt32 m_followingCount;
        private UInt32 m_blockingCount;

        internal ContactsContext(UserEntity user, ContactsSnapshot snapshot) : base(user, snapshot)
        {
            if(snapshot.Contacts != null)
            {
                foreach (ContactsSnapshot.Contact i in snapshot.Contacts)
                {
                    // Dictionary.Add throws ArgumentException if the snapshot lists the same
                    // UserId twice.
                    m_contacts.Add(i.UserId, i);
                    if (i.IsFollowing)
                        m_followingCount++;
                    if (i.IsBlocking)
                        m_blockingCount++;
                }
            }
        }

        internal override void OnCreateSnapshot()
        {
            // Only followed or blocked contacts are persisted, so an entry made inactive by an
            // unfollow or unblock disappears here. An empty dictionary stores null, while a
            // dictionary holding only inactive entries stores an empty array.
            State.Contacts = m_contacts.Values.Count > 0 ? m_contacts.Values.Where(c => c.IsFollowing || c.IsBlocking).ToArray() : null;
            base.OnCreateSnapshot();
        }

        /// <summary>
        /// Checks run in order: following oneself, already following, then the MaxFollowingCount
        /// limit. With a limit of 100 and 100 current followings, the result is MaxFollowingCount.
        /// With no response the passing result is Ok; a supplied response is consulted only after
        /// the local checks pass, and then its result, chat room and followed flag are copied.
        /// </summary>
        public ContactFollowedEvent FollowContact(FollowContact request, ContactFollowedEvent response = null)
        {
            ContactFollowedEvent e = User.CreateEvent<ContactFollowedEvent>();
            e.UserId = request.UserId;
            if(e.UserId == User.UserId)
                e.R = ContactFollowedEvent.Result.InvalidUserId;
            else
            {
                ContactsSnapshot.Contact contact = FindContact(request.UserId, c => c.IsFollowing);
                if(contact != null)
                    e.R = ContactFollowedEvent.Result.ContactAlreadyFollowing;
                else if(FollowingCount >= DataConfig.User.MaxFollowingCount)
                    e.R = ContactFollowedEvent.Result.MaxFollowingCount;
                else if(response == null)
                    e.R = ContactFollowedEvent.Result.Ok;
                else
                {
                    e.R = response.R;
                    e.ChatRoomId = response.ChatRoomId;
                    e.IsFollowed = response.IsFollowed;
                }
            }
            return e;
        }

        public ContactUnfollowedEvent UnfollowContact(UnfollowContact request)
        {
            ContactUnfollowedEvent e = User.CreateEvent<ContactUnfollowedEvent>();
            e.UserId = request.UserId;
            // A contact that is only blocked, not followed, yields ContactNotExist.
            ContactsSnapshot.Contact contact = FindContact(request.UserId, c => c.IsFollowing);
            if(contact == null)
                e.R = ContactUnfollowedEvent.Result.ContactNotExist;
            else
                e.R = ContactUnfollowedEvent.Result.Ok;
            return e;
        }

        public ContactBlockedEvent BlockContact(BlockContact request)
        {
            ContactBlockedEvent e = User.CreateEvent<ContactBlockedEvent>();
            e.UserId = request.UserId;
            // Blocking is accepted only for a contact that is currently followed; any other user
            // gets ContactNotExist.
            ContactsSnapshot.Contact contact = FindContact(request.UserId, c => c.IsFollowing);
            if(contact == null)
                e.R = ContactBlockedEvent.Result.ContactNotExist;
            else if(contact.IsBlocking)
                e.R = ContactBlockedEvent.Result.ContactAlreadyBlocked;
            else
                e.R = ContactBlockedEvent.Result.Ok;
            return e;
        }

        public ContactUnblockedEvent UnblockContact(UnblockContact request)
        {
            ContactUnblockedEvent e = User.CreateEvent<ContactUnblockedEvent>();
            e.UserId = request.UserId;
            ContactsSnapshot.Contact contact = FindContact(request.UserId, c => c.IsBlocking);
            if(contact == null)
                e.R = ContactUnblockedEvent.Result.ContactNotExist;
            else
                e.R = ContactUnblockedEvent.Result.Ok;
            return e;
        }

        /// <summary>
        /// Runs up to three steps in order (followers, follower count, liked count), each only when
        /// its request flag is set. The first failing step returns at once, leaving later fields
        /// unset. Both count steps read the first entry of the same userViewResponse.
        /// </summary>
        public ContactsUpdatedEvent UpdateContacts(UpdateContacts request, QueryReverseContactViewsAck followerResponse = null, QueryUserViewsAck userViewResponse = null)
        {
            ContactsUpdatedEvent e = User.CreateEvent<ContactsUpdatedEvent>();
            if (request.UpdateFollowers)
            {
                if (followerResponse == null || followerResponse.R != QueryReverseContactViewsAck.Result.Ok)
                    e.R = ContactsUpdatedEvent.Result.QueryFollowersFailure;
                else
                {
                    if (followerResponse.Contacts != null)
                    {
                        // Only contacts with IsFollowed set count as followers, and FriendCount is
                        // their number. For example, five returned contacts of which three have
                        // IsFollowed give FriendCount 3.
                        e.FollowerUserIds = followerResponse.Contacts.Where(c => c.IsFollowed).Select(c => c.UserId).ToArray();
                        e.FriendCount = (UInt32)e.FollowerUserIds.Length;
                    }
                    else
                        e.FriendCount = 0;
                }
                if (e.R != ContactsUpdatedEvent.Result.Ok)
                    return e;
            }
            if (request.UpdateFollowerCount)
            {
                if (userViewResponse == null || userViewResponse.R != QueryUserViewsAck.Result.Ok || userViewResponse.UserViews == null || userViewResponse.UserViews.Count == 0)
                    e.R = ContactsUpdatedEvent.Result.QueryFollowerCountFailure;
                else
                    e.FollowerCount = userViewResponse.UserViews.First().FollowerCount;
                if (e.R != ContactsUpdatedEvent.Result.Ok)
                    return e;
            }
            if (request.UpdateLikedCount)
            {
                if (userViewResponse == null || userViewResponse.R != QueryUserViewsAck.Result.Ok || userViewResponse.UserViews == null || userViewResponse.UserViews.Count == 0)
                    e.R = ContactsUpdatedEvent.Result.QueryLikedCountFailure;
                else
                    e.LikedCount = userViewResponse.UserViews.First().LikedCount;
            }
            return e;
        }

        /// <summary>
        /// Only the five contact event types are handled; any other event passes through with no
        /// effect.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch ((object)@event)
            {
                case ContactFollowedEvent e:
                    OnContactFollowedEvent(e);
                    break;
                case ContactUnfollowedEvent e:
                    OnContactUnfollowedEvent(e);
                    break;
                case ContactBlockedEvent e:
                    OnContactBlockedEvent(e);
                    break;
                case ContactUnblockedEvent e:
                    OnContactUnblockedEvent(e);
                    break;
                case ContactsUpdatedEvent e:
                    OnContactsUpdatedEvent(e);
                    break;
            }
        }

        void OnContactFollowedEvent(ContactFollowedEvent e)
        {
            if (e.R != ContactFollowedEvent.Result.Ok)
                return;
            // EnsureContact reuses an inactive entry left by an earlier unfollow or unblock, so
            // CreateTime keeps the timestamp from when the entry was first created rather than
            // this event's timestamp.
            ContactsSnapshot.Contact contact = EnsureContact(e.UserId, e.Timestamp);
            contact.IsFollowing = true;
            contact.ChatRoomId = e.ChatRoomId.Value;
            contact.IsFollowed = e.IsFollowed.HasValue ? e.IsFollowed.GetValueOrDefault() : false;
            // The counter is adjusted rather than recounted, so it stays correct only because
            // FollowContact rejects a follow of an already-followed contact.
            ++m_followingCount;
            OnContactFollowed?.Invoke(this, e.UserId);
        }

        void OnContactUnfollowedEvent(ContactUnfollowedEvent e)
        {
            if (e.R != ContactUnfollowedEvent.Result.Ok)
                return;
            ContactsSnapshot.Contact contact = EnsureContact(e.UserId, e.Timestamp);
            contact.IsFollowing = false;
            --m_followingCount;
            OnContactUnfollowed?.Invoke(this, e.UserId);
        }

        void OnContactBlockedEvent(ContactBlockedEvent e)
        {
            if (e.R != ContactBlockedEvent.Result.Ok)
                return;
            ContactsSnapshot.Contact contact = EnsureContact(e.UserId, e.Timestamp);
            // A blocked contact keeps its IsFollowing flag, so it can appear in both Followings
            // and Blockings.
            contact.IsBlocking = true;
            ++m_blockingCount;
        }

        private void OnContactUnblockedEvent(ContactUnblockedEvent e)
        {
            if (e.R != ContactUnblockedEvent.Result.Ok)
                return;
            ContactsSnapshot.Contact contact = EnsureContact(e.UserId, e.Timestamp);
            contact.IsBlocking = false;
            --m_blockingCount;
        }

        private void OnContactsUpdatedEvent(ContactsUpdatedEvent e)
        {
            if (e.R != ContactsUpdatedEvent.Result.Ok)
                return;
            if (e.FollowerUserIds != null)
            {
                // Only active contacts already in the dictionary are marked; unknown ids create no
                // entry. IsFollowed is never cleared here.
                foreach (ulong id in e.FollowerUserIds)
                {
                    ContactsSnapshot.Contact contact = FindContact(id);
                    if (contact != null)
                        contact.IsFollowed = true;
                }
            }
            if(e.FollowerCount.HasValue)
                State.FollowerCount = e.FollowerCount.Value;
            if (e.LikedCount.HasValue)
                State.LikedCount = e.LikedCount.Value;
        }

        public ContactsSnapshot.Contact FindContact(UInt64 userId)
        {
            ContactsSnapshot.Contact result;
            // An entry with neither flag set is reported as missing.
            if (m_contacts.TryGetValue(userId, out result) && (result.IsFollowing || result.IsBlocking))
                return result;
            return null;
        }

        /// <summary>
        /// Returns the contact only when it is active and the predicate holds. For example,
        /// FindContact(id, c =&gt; c.IsBlocking) is null for a contact that is followed but not
        /// blocked.
        /// </summary>
        public ContactsSnapshot.Contact FindContact(UInt64 userId, Predicate<ContactsSnapshot.Contact> predicate)
        {
            ContactsSnapshot.Contact contact = FindContact(userId);
            if (contact != null && predicate(contact))
                return contact;
            return null;
        }

        /// <summary>
        /// Creates and stores a blank contact stamped with the event timestamp only when no entry
        /// exists. Otherwise the existing entry, active or not, is returned unchanged for the
        /// caller to set its flags.
        /// </summary>
        ContactsSnapshot.Contact EnsureContact(UInt64 userId, Int64 timestamp)
        {
            ContactsSnapshot.Contact result;
            if (!m_contacts.TryGetValue(userId, out result))
            {
                result = new ContactsSnapshot.Contact
                {
                    UserId = userId,
                    CreateTime = timestamp
                };
                m_contacts.Add(userId, result);
            }
            return result;
        }

        /// <summary>
        /// Also yields inactive entries, which FindContact ignores.
        /// </summary>
        public IEnumerable<ContactsSnapshot.Contact> AllContacts => m_contacts.Values;
        public IEnumerable<ContactsSnapshot.Contact> Followings => m_contacts.Values.Where(c => c.IsFollowing);
        public UInt32 FollowingCount => m_followingCount;
        public UInt32 FollowerCount => State.FollowerCount;
        public IEnumerable<ContactsSnapshot.Contact> Blockings => m_contacts.Values.Where(c => c.IsBlocking);
        public UInt32 BlockingCount => m_blockingCount;
        public UInt32 LikedCount => State.LikedCount;
        /// <summary>
        /// Counts mutual follows from State.Contacts, which is set at load and refreshed only by
        /// OnCreateSnapshot. The value therefore reflects the last snapshot, not changes applied
        /// since; with no stored contacts it is 0.
        /// </summary>
        public UInt32 FriendCount => (UInt32)(State.Contacts?.Count(c => c.IsFollowing && c.IsFollowed) ?? 0);
    }
}
