/*
 * Caches player details by user id and fetches missing ones from the server through awaitable
 * queries. Initialize seeds the cache with the user's own player, which never expires, and
 * schedules Expire every m_clearTime seconds. Query builds a WaitForQuery whose coroutine requests
 * only uncached ids. Callers yield on it, then read Result and the indexer. Fetched entries expire
 * m_expireTime seconds after arrival, and Clear skips the AppRuntime player's id.
 */
using Brivabex.App;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.DataAdapters;
using UnityEngine;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol;
using System;

namespace Brivabex.Users
{
    class UserViewQuery : CmBehaviour
    {
        User m_user;
        [SerializeField]
        uint m_clearTime = 30;
        [SerializeField]
        int m_expireTime = 300; // Seconds
        Dictionary<ulong, PlayerDetail> m_userViews = new Dictionary<ulong, PlayerDetail>();

        class PlayerDetail
        {
            public readonly IPlayerDetail Detail;
            /// <summary>
            /// Absolute Time.time after which Expire drops the entry; infinity keeps it forever.
            /// </summary>
            public readonly float ExpireTime;

            public PlayerDetail(IPlayerDetail detail, float expireTime)
            {
                Detail = detail;
                ExpireTime = expireTime;
            }
        }

        public void Initialize()
        {
            m_user = GetComponent<User>();

            m_userViews.Add(m_user.Entity.UserId, new PlayerDetail(m_user.Entity.Player, float.PositiveInfinity));

            // InvokeRepeating finds Expire by name, so renaming that method stops expiry without a
            // compile error.
            InvokeRepeating("Expire", m_clearTime, m_clearTime);
        }

        public class WaitForQuery : CustomYieldInstruction
        {
            UserViewQuery m_query;
            App.CoroutineController.ICoroutineCreator m_creator;
            ulong[] m_userIds;
            bool m_blocking;
            QueryUserViewsAck.Result? m_result;

            public WaitForQuery(UserViewQuery userViewQuery, App.CoroutineController.ICoroutineCreator creator, IEnumerable<ulong> userIds, bool blocking)
            {
                m_query = userViewQuery;
                m_creator = creator;
                // Duplicate ids are removed so the request and the indexer see each id once.
                m_userIds = userIds.Distinct().ToArray();
                m_blocking = blocking;

                // The CoQuery coroutine is handed to the creator at construction; keepWaiting
                // becomes false once that coroutine sets m_result.
                m_creator.CreateCoroutine(CoQuery());
            }

            IEnumerator CoQuery()
            {
                ulong[] newUserIds = m_userIds.Where(userId => !m_query.m_userViews.ContainsKey(userId)).Distinct().ToArray();
                // Cached ids are not requested again; if every id is cached, the result is Ok at
                // once.
                if (newUserIds.Length == 0)
                {
                    m_result = QueryUserViewsAck.Result.Ok;
                    yield break;
                }

                // In blocking mode, waits until no other user request is in flight before sending.
                while (m_blocking && AppRuntime.User.Requesting)
                {
                    yield return null;
                }

                var req = AppRuntime.User.QueryUserViews(new QueryUserViews { UserIds = newUserIds }, m_blocking);
                yield return req;

                var res = req.ResponseMessage as QueryUserViewsAck;
                if (res != null && res.R == QueryUserViewsAck.Result.Ok)
                {
                    m_result = QueryUserViewsAck.Result.Ok;
                    if (res.UserViews != null)
                    {
                        foreach (var userView in res.UserViews)
                        {
                            // Overwrites any entry for the id and refreshes its expiry; for
                            // example, at Time.time 100 with m_expireTime 300 it expires after
                            // 400.
                            m_query.m_userViews[userView.UserId] = new PlayerDetail(userView, Time.time + m_query.m_expireTime);
                        }
                    }
                }
                else
                {
                    // A missing or wrongly typed response counts as Error; any non-Ok result
                    // caches nothing.
                    m_result = res != null ? res.R : QueryUserViewsAck.Result.Error;
                }
            }

            public QueryUserViewsAck.Result Result
            {
                get
                {
                    if (!m_result.HasValue)
                    {
                        throw new InvalidOperationException("Query not complete");
                    }

                    return m_result.Value;
                }
            }

            public IPlayerDetail this[ulong userId]
            {
                get
                {
                    if (!m_result.HasValue)
                    {
                        throw new InvalidOperationException("Query not complete");
                    }

                    // Only ids passed to this query may be read, even if the shared cache holds
                    // others.
                    if (!m_userIds.Contains(userId))
                    {
                        throw new InvalidOperationException("UserId not exist");
                    }

                    PlayerDetail detail;
                    if (m_query.m_userViews.TryGetValue(userId, out detail))
                    {
                        return detail.Detail;
                    }

                    // Null when the server returned no view for a requested id, or when the entry
                    // was cleared or expired before this read.
                    return null;
                }
            }


            public override bool keepWaiting
            {
                get { return !m_result.HasValue; }
            }
        }

        public WaitForQuery Query(App.CoroutineController.ICoroutineCreator creator, IEnumerable<ulong> userIds, bool blocking = true)
        {
            return new WaitForQuery(this, creator, userIds, blocking);
        }

        public WaitForQuery Query(App.CoroutineController.ICoroutineCreator creator, ulong userId, bool blocking = true)
        {
            return new WaitForQuery(this, creator, new ulong[] { userId }, blocking);
        }

        public void Clear(ulong userId)
        {
            if (userId != AppRuntime.User.Entity.Player.UserId)
            {
                m_userViews.Remove(userId);
            }
        }

        void Expire()
        {
            // Keys are copied to an array first, because removing entries while enumerating the
            // dictionary would throw.
            ulong[] toBeRemoved =
                (from player in m_userViews where player.Value.ExpireTime < Time.time select player.Key).ToArray();

            foreach (var userId in toBeRemoved)
            {
                Clear(userId);
            }
        }
    }
}
