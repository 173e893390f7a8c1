/*
 * Runs a contact-list popup. It loads either the accounts the local user follows or the accounts
 * following them, depending on the view type passed to Create. Start wires the view's click events
 * to handlers; anything that waits on a server request runs as a coroutine. Follow and unfollow
 * first check the request through the local contacts entity, then send it, and on an Ok reply
 * patch the shown rows in place rather than reloading. Viewing a profile reloads the whole list
 * only if the following count changed meanwhile. In modes without extra buttons, a row click
 * stores the player in SelectedPlayer and ends the director.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Chat;
using Brivabex.Protocol;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.UI;

namespace Brivabex.Main
{
    internal class ContactListDirector : CoroutineDirector
    {
        private ContactListView m_view;
        /// <summary>
        /// Set once by Create. It decides which list Start loads and how follow and unfollow
        /// replies change the view.
        /// </summary>
        private ContactListViewType m_type;
        /// <summary>
        /// Kept so OnFollowUserComplete can close the add dialog after a follow succeeds.
        /// </summary>
        private InputBox m_inputBox;
        /// <summary>
        /// Written only by SelectPlayer, so it stays null when the director ends through the window
        /// closing instead.
        /// </summary>
        private IPlayerDetail m_selectedPlayer;

        public ContactListDirector()
        {
        }

        /// <summary>
        /// Start reads m_type, so Create sets it on the new instance right after
        /// GameDirector.Create returns it.
        /// </summary>
        public static ContactListDirector Create(ContactListViewType type)
        {
            var director = GameDirector.Create<ContactListDirector>();
            director.m_type = type;
            return director;
        }

        private void Start()
        {
            var window = (ContactListWindow)Window;
            m_view = window.ContactListView;
            m_view.Initialize(true);
            // A plain row click goes straight to SelectPlayer. Send, view, follow and unfollow
            // wait on requests, so each runs in its own coroutine.
            m_view.OnClickPlayer += player => SelectPlayer(player);
            m_view.OnClickSendMessage += player => CreateCoroutine(SendMessage(player.UserId));
            m_view.OnClickView += userId => CreateCoroutine(ViewPlayerInfo(userId));
            m_view.OnClickFollow += player => CreateCoroutine(FollowUser(player.UserId));
            m_view.OnClickUnfollow += player => CreateCoroutine(UnfollowUser(player.UserId));
            m_view.OnClickAdd += () => AddFollowUser();

            // Closing the window ends the director too.
            window.OnDisposing += End;

            // ContactListViewType.WithoutExtraButton matches neither branch, so in that mode
            // nothing is loaded here.
            if (m_type == ContactListViewType.Following)
            {
                CreateCoroutine(ShowFollowing());
            }
            else if (m_type == ContactListViewType.Followed || m_type == ContactListViewType.FollowedWithoutExtraButton)
            {
                CreateCoroutine(ShowFollower());
            }
        }

        /// <summary>
        /// The view raises OnClickPlayer only in the modes without extra buttons, so choosing a row
        /// there finishes the director at once.
        /// </summary>
        private void SelectPlayer(IPlayerDetail player)
        {
            m_selectedPlayer = player;
            End();
        }

        private IEnumerator SendMessage(ulong userId)
        {
            // The contact room id is built from both user ids, the local user's first.
            var chatRoomUid = ChatRoomUid.CreateContact(AppRuntime.User.Entity.UserId, userId);
            yield return ChatProxyDirector.Create(null, chatRoomUid);
        }

        private IEnumerator ViewPlayerInfo(ulong userId)
        {
            // Read before the profile screen opens and compared after it closes, so a follow or
            // unfollow made there reloads the list.
            var count = AppRuntime.User.Entity.Contacts.FollowingCount;
            // Fetches the clicked user's view data before the profile screen can open.
            var rq = AppRuntime.User.UserViewQuery.Query(this, userId, true);
            yield return rq;

            if (rq.Result == QueryUserViewsAck.Result.Ok)
            {
                var clickedPlayer = rq[userId];
                yield return PlayerInfoDirector.Create(clickedPlayer, PlayerInfoView.Style.ViewOnlyWithVisit, true);
            }
            else
            {
                // The string-table key is built from the result's enum name, giving
                // "QueryUserViewsAck.Result." followed by that name.
                var message = AppRuntime.StringTable[string.Format("QueryUserViewsAck.Result.{0}", rq.Result)];
                yield return MessageBox.Show(message);
            }

            var newCount = AppRuntime.User.Entity.Contacts.FollowingCount;

            // Only the Following and Followed modes reload. The FollowedWithoutExtraButton mode
            // never shows the view button, so it never reaches here.
            if (newCount != count)
            {
                if (m_type == ContactListViewType.Following)
                {
                    yield return CreateCoroutine(ShowFollowing());
                }
                else if (m_type == ContactListViewType.Followed)
                {
                    yield return CreateCoroutine(ShowFollower());
                }
            }
        }

        /// <summary>
        /// onComplete is invoked only with true, and only after the server answers Ok. Callers that
        /// pass nothing just get the tip message.
        /// </summary>
        private IEnumerator FollowUser(ulong userId, Action<bool> onComplete = null)
        {
            var follow = new FollowContact();
            follow.UserId = userId;
            // The local contacts entity judges the request first. If its result is not Ok, no
            // request is sent and only a tip naming that result is shown.
            var result = AppRuntime.User.Entity.Contacts.FollowContact(follow);

            if (result.R == ContactFollowedEvent.Result.Ok)
            {
                var request = AppRuntime.User.FollowContact(userId);
                yield return request;

                // The reply is cast to ContactFollowedEvent. Its R decides the outcome and its
                // UserId picks the row in Followed mode.
                var response = (ContactFollowedEvent)request.ResponseMessage;

                if (response.R == ContactFollowedEvent.Result.Ok)
                {
                    // In Following mode the new account is not yet in the list, so its view is
                    // queried and a row is appended. In Followed mode the row already exists and
                    // only its friend flag is set.
                    if (m_type == ContactListViewType.Following)
                    {
                        var rq = AppRuntime.User.UserViewQuery.Query(this, userId, true);
                        yield return rq;

                        m_view.AddPlayer(rq[userId]);
                    }
                    else if (m_type == ContactListViewType.Followed)
                    {
                        m_view.ResetPlayerFriendStatus(response.UserId, true);
                    }

                    if (onComplete != null)
                        onComplete(true);

                    AppRuntime.User.UserViewQuery.Clear(userId);
                }

                // A tip is shown for every server result, Ok included, using the key
                // "ContactFollowedEvent.Result." plus the result name.
                TipsBox.Show(AppRuntime.StringTable["ContactFollowedEvent.Result." + response.R]);
            }
            else
            {
                TipsBox.Show(AppRuntime.StringTable["ContactFollowedEvent.Result." + result.R]);
            }
        }

        private IEnumerator UnfollowUser(ulong userId)
        {
            var unfollow = new UnfollowContact();
            unfollow.UserId = userId;
            // Mirrors FollowUser. A local result other than Ok stops before any request is sent.
            var result = AppRuntime.User.Entity.Contacts.UnfollowContact(unfollow);

            if (result.R == ContactUnfollowedEvent.Result.Ok)
            {
                var request = AppRuntime.User.UnfollowContact(userId);
                yield return request;

                var response = (ContactUnfollowedEvent)request.ResponseMessage;

                if (response.R == ContactUnfollowedEvent.Result.Ok)
                {
                    // In Following mode an unfollowed account leaves the list. In Followed mode
                    // its row stays and only loses the friend flag.
                    if (m_type == ContactListViewType.Following)
                    {
                        m_view.RemovePlayer(response.UserId);
                    }
                    else if (m_type == ContactListViewType.Followed)
                    {
                        m_view.ResetPlayerFriendStatus(response.UserId, false);
                    }

                    AppRuntime.User.UserViewQuery.Clear(userId);
                }

                TipsBox.Show(AppRuntime.StringTable["ContactUnfollowedEvent.Result." + response.R]);
            }
            else
            {
                TipsBox.Show(AppRuntime.StringTable["ContactUnfollowedEvent.Result." + result.R]);
            }
        }

        private IEnumerator ShowFollowing()
        {
            // Contacts are refreshed before Followings is read, so the ids below reflect the
            // latest state.
            yield return AppRuntime.User.UpdateContacts(true);

            // This is a deferred LINQ query, so Any, the view query and the Select below each walk
            // Followings again when they run.
            var followingUserIds = AppRuntime.User.Entity.Player.Contacts.Followings.Select(following => following.UserId);

            // With nothing followed, the list is cleared but the add button still shows, so the
            // user can follow someone.
            if (!followingUserIds.Any())
            {
                m_view.ResetPlayers(null, m_type);
                m_view.ShowAddButton(true);
            }
            else
            {
                var rq = AppRuntime.User.UserViewQuery.Query(this, followingUserIds, true);
                yield return rq;

                if (rq.Result == QueryUserViewsAck.Result.Ok)
                {
                    // Rows keep the order of Followings. Ids for which the query returned no
                    // player are dropped, so three ids with one missing give two rows.
                    var players = followingUserIds.Select(userId => new { userId, player = rq[userId] })
                                                  .Where(a => a.player != null)
                                                  .Select(a => a.player);

                    m_view.ResetPlayers(players, m_type);
                    // ResetPlayers hides the add button, so it is shown again afterwards.
                    m_view.ShowAddButton(true);
                }
                else
                {
                    var msg = AppRuntime.StringTable[string.Format("QueryUserViewsAck.Result.{0}", rq.Result)];
                    // On a failed query the previous rows stay unchanged and only a message box is
                    // shown.
                    yield return MessageBox.Show(msg);
                }
            }
        }

        private IEnumerator ShowFollower()
        {
            // The followers list is always fetched from the server after the contact refresh.
            // Unlike Following mode, no add button is offered here.
            yield return AppRuntime.User.UpdateContacts(false, true, true);

            var rqFollower = AppRuntime.User.QueryContactFollowers();
            yield return rqFollower;

            var response = (QueryContactFollowersAck)rqFollower.ResponseMessage;

            if (response.R == QueryContactFollowersAck.Result.Ok)
            {
                // A null or empty id array both clear the list.
                if (response.FollowerUserIds == null || response.FollowerUserIds.Length == 0)
                {
                    m_view.ResetPlayers(null, m_type);
                }
                else
                {
                    var rq = AppRuntime.User.UserViewQuery.Query(this, response.FollowerUserIds, true);
                    yield return rq;

                    if (rq.Result == QueryUserViewsAck.Result.Ok)
                    {
                        // Same as in ShowFollowing: rows follow the server's id order, and ids
                        // without a queried player are skipped.
                        var players = response.FollowerUserIds.Select(userId => new { userId, player = rq[userId] })
                                                              .Where(a => a.player != null)
                                                              .Select(a => a.player);

                        m_view.ResetPlayers(players, m_type);
                    }
                    else
                    {
                        var msg = AppRuntime.StringTable[string.Format("QueryUserViewsAck.Result.{0}", rq.Result)];
                        yield return MessageBox.Show(msg);
                    }
                }
            }
            else
            {
                yield return MessageBox.Show(AppRuntime.StringTable["QueryContactFollowersAck.Result." + response.R]);
            }
        }

        private void AddFollowUser()
        {
            // Opens an OK/Cancel dialog for a user id, with OnAddFollowUser as its button
            // callback.
            m_inputBox = InputBox.ShowOkCancel(AppRuntime.StringTable["PlayerInfoWindow.AddFollow"], string.Empty,
                AppRuntime.StringTable["PlayerInfoWindow.InputUserId"], OnAddFollowUser, InputBox.ContentType.UserId, true);
        }

        private bool OnAddFollowUser(int buttonIndex, string content)
        {
            // Any button other than index 0 returns true at once without touching the input.
            if (buttonIndex != 0)
                return true;

            if (!String.IsNullOrEmpty(content))
            {
                ulong userId;
                // Only a whole number that fits in ulong is accepted. For example "12345" starts a
                // follow, while "abc" or a value above ulong.MaxValue shows the same tip as empty
                // input.
                if (ulong.TryParse(content, out userId))
                {
                    CreateCoroutine(FollowUser(userId, OnFollowUserComplete));
                }
                else
                {
                    TipsBox.Show(AppRuntime.StringTable["ContactListView.InputCorrectUserId"]);
                }
            }
            else
            {
                TipsBox.Show(AppRuntime.StringTable["ContactListView.InputCorrectUserId"]);
            }

            // The OK path always returns false. The dialog is closed only by OnFollowUserComplete,
            // after the follow succeeds.
            return false;
        }

        private void OnFollowUserComplete(bool success)
        {
            // A failed follow leaves the dialog open so another id can be entered.
            if (success)
                m_inputBox.Dispose();
        }

        /// <summary>
        /// Null unless a row was chosen in one of the modes without extra buttons.
        /// </summary>
        public IPlayerDetail SelectedPlayer { get { return m_selectedPlayer; } }
    }
}
