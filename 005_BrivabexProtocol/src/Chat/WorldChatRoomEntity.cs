/*
 * Keeps a world chat room's members in two collections that stay in step: a dictionary by user id
 * for lookups, and a B-tree ordered by last update time, newest first, for range scans. The
 * constructor loads both from a snapshot, and CreateSnapshot writes them back. EnsureUser moves a
 * user's index entry whenever their update time changes. That lets ExpireChatRoomUsers scan only
 * the stale tail and FilterReceivers take the most recent users from the front. Blocked users are
 * kept in a separate set that is replaced whole on each update.
 */
using System;
using System.Collections.Generic;
using CSharpTest.Net.Collections;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using System.Linq;

namespace Brivabex.Protocol.Chat
{
    public class WorldChatRoomEntity : ChatRoomEntity
    {
        /// <summary>
        /// Holds the same users as m_index; every add and remove below touches both.
        /// </summary>
        private Dictionary<ulong, ChatRoomSnapshot.User> m_users;
        /// <summary>
        /// Keyed by (UpdateTime, UserId) under UserKeyComparer, so enumeration runs from the most
        /// recently updated user to the least.
        /// </summary>
        private BTreeDictionary<UserKey, ChatRoomSnapshot.User> m_index;
        private HashSet<ulong> m_blockedUsers = new HashSet<ulong>();

        public WorldChatRoomEntity(ChatRoomSnapshot snapshot)
            : base(snapshot)
        {
            m_users = new Dictionary<ulong, ChatRoomSnapshot.User>();
            m_index = new BTreeDictionary<UserKey, ChatRoomSnapshot.User>(64, UserKeyComparer.Default);
            if (snapshot.Users != null)
            {
                foreach (var item in snapshot.Users)
                {
                    // Dictionary.Add throws on a duplicate user id, so the snapshot must list each
                    // user once.
                    m_users.Add(item.UserId, item);
                    m_index.Add(GetKey(item), item);
                }
            }
            if (snapshot.BlockedUsers != null)
            {
                foreach (var item in snapshot.BlockedUsers)
                    m_blockedUsers.Add(item);
            }
        }

        public override ChatRoomSnapshot CreateSnapshot()
        {
            var result = base.CreateSnapshot();
            result.Users = m_users.Values.ToList();
            result.BlockedUsers = m_blockedUsers?.ToArray();
            return result;
        }

        public override ChatRoomUsersExpiredEvent ExpireChatRoomUsers()
        {
            var result = base.ExpireChatRoomUsers();
            // The range runs from the cutoff down to timestamp 0 in the index's descending order.
            // For example, a 5-minute timeout gives 5 * 60 * 1000 = 300000 ms, so the cutoff is
            // now minus 300000 and only users idle at least that long are listed. They are
            // reported in the event here, not removed.
            var key1 = new UserKey(ServerTimeHelper.TimestampNow - Template.OnlineTimeoutMinutes * 60u * 1000u, 0);
            var key2 = new UserKey(0, ulong.MaxValue);
            var expiredUsers = m_index.EnumerateRange(key1, key2);
            foreach (var item in expiredUsers)
            {
                // The event is created only when the base returned none and at least one user has
                // expired.
                if (result == null)
                    result = CreateEvent<ChatRoomUsersExpiredEvent>();
                result.UserIds.Add(item.Key.UserId);
            }
            return result;
        }

        protected override ChatRoomSnapshot.User FindUser(ulong userId)
        {
            ChatRoomSnapshot.User user;
            m_users.TryGetValue(userId, out user);
            return user;
        }

        protected override void RemoveUser(ulong userId)
        {
            ChatRoomSnapshot.User user;
            if (m_users.TryGetValue(userId, out user))
            {
                m_users.Remove(userId);
                m_index.Remove(GetKey(user));
            }
        }

        protected override ChatRoomSnapshot.User EnsureUser(ulong userId, long timestamp)
        {
            UserKey? oldKey = null;
            ChatRoomSnapshot.User user;
            if (m_users.TryGetValue(userId, out user))
            {
                // The old key must be taken before UpdateTime changes, because the index key is
                // built from it and removal needs the exact stored key.
                oldKey = GetKey(user);
                user.UpdateTime = timestamp;
            }
            else
            {
                // A new user starts after the room's latest message sequence, so messages sent
                // before they joined are outside their range.
                user = new ChatRoomSnapshot.User
                {
                    UserId = userId,
                    MinMessageSequence = Snapshot.MaxMessageSequence + 1,
                    UpdateTime = timestamp,
                };
                m_users.Add(userId, user);
            }
            // An unchanged timestamp gives an identical key, so the existing index entry is still
            // correct.
            if (oldKey.HasValue && oldKey.Value.Timestamp == timestamp)
                return user;
            if (oldKey.HasValue)
                m_index.Remove(oldKey.Value);
            m_index.Add(GetKey(user), user);
            return user;
        }

        public override IEnumerable<ChatRoomSnapshot.User> FilterReceivers()
        {
            // Takes from the front of the index, so receivers are the most recently active users,
            // up to the template's limit.
            return m_index.Take((int)Template.MaxNotificationUserCount).Select(u => u.Value);
        }

        protected override void UpdateBlockUsers(ulong[] userIds)
        {
            base.UpdateBlockUsers(userIds);
            // The set is replaced, not merged, so a null or empty array leaves no one blocked.
            m_blockedUsers.Clear();
            if (userIds?.Length > 0)
            {
                foreach (var item in userIds)
                    m_blockedUsers.Add(item);
            }
        }

        protected override bool IsSenderBlocked(ChatSender sender)
        {
            // Only user senders can be blocked, and such a sender needs a UserId because .Value is
            // read without a check.
            return sender.Type == ChatSenderType.User && m_blockedUsers.Contains(sender.UserId.Value);
        }

        /// <summary>
        /// Enumerates in index order, most recent first.
        /// </summary>
        public override IEnumerable<ChatRoomSnapshot.User> Users => m_index.Values;
        public override int UserCount => m_index.Count;

        #region UserKey
        private static UserKey GetKey(ChatRoomSnapshot.User user)
        {
            return new UserKey(user.UpdateTime, user.UserId);
        }

        private struct UserKey
        {
            public readonly ulong UserId;
            public readonly long Timestamp;

            /// <summary>
            /// The parameters take time first and user id second, the reverse of the field order.
            /// </summary>
            public UserKey(long updateTime, ulong userId)
            {
                UserId = userId;
                Timestamp = updateTime;
            }
        }

        private class UserKeyComparer : IComparer<UserKey>
        {
            public static readonly UserKeyComparer Default = new UserKeyComparer();

            int IComparer<UserKey>.Compare(UserKey x, UserKey y)
            {
                // The arguments are swapped to sort by descending time, so of times 2000 and 1000
                // the 2000 key comes first. Equal times fall back to ascending user id, so two
                // users never share a key.
                int result = y.Timestamp.CompareTo(x.Timestamp);
                if (result == 0)
                    result = x.UserId.CompareTo(y.UserId);
                return result;
            }
        }
        #endregion
    }
}
