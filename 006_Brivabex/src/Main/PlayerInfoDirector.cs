/*
 * Drives a PlayerInfoWindow that shows one player and lets the user edit their own profile or
 * follow, unfollow and message another player. Create stores the options that Start reads; Start
 * initializes the window and routes each view event to a coroutine owned by this director. Each
 * edit first applies the change to the local user entity, sends the request only when that local
 * result is Ok, and then either updates the view or shows the localized result text. A
 * DirectorStack.OnPop subscription, removed in OnDispose, refreshes the follower count when the
 * user returns to their own profile.
 */
namespace Brivabex.Main
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Brivabex.App;
    using Brivabex.Chat;
    using Brivabex.Protocol.Chat;
    using Brivabex.Protocol.DataAdapters;
    using Brivabex.Protocol.Messages;
    using Brivabex.Protocol.Users;
    using Brivabex.UI;

    /// <summary>
    /// 玩家信息层, 用于显示或操作一个玩家的属性
    /// </summary>
    class PlayerInfoDirector : CoroutineDirector
    {
        /// <summary>
        /// Taken from the base Window in Start.
        /// </summary>
        PlayerInfoWindow m_window;
        IPlayerDetail m_player;
        PlayerInfoView.Style m_style;
        bool m_isSelf;
        /// <summary>
        /// When true, Send Message pushes a chat director on top; when false, the director ends and
        /// sets m_sendMessageClicked for the caller to handle.
        /// </summary>
        bool m_pushChatDirector;
        /// <summary>
        /// Read by the caller through SendMessageClicked after this director ends.
        /// </summary>
        bool m_sendMessageClicked;
        /// <summary>
        /// Passed to the window to decide whether the record view is set up.
        /// </summary>
        bool m_withRecord;

        /// <summary>
        /// Fills the fields that Start reads, so a director made here is fully configured before
        /// its window initializes.
        /// </summary>
        public static PlayerInfoDirector Create(IPlayerDetail player, PlayerInfoView.Style style, bool pushChatDirector = true, bool withRecord = false)
        {
            PlayerInfoDirector director = GameDirector.Create<PlayerInfoDirector>();

            // The profile is treated as the user's own only when the ids match, which enables the
            // self-only refresh paths.
            director.m_isSelf = player.UserId == AppRuntime.User.Entity.UserId;
            director.m_player = player;
            director.m_style = style;
            director.m_pushChatDirector = pushChatDirector;
            director.m_withRecord = withRecord;

            return director;
        }

        void Start()
        {
            m_window = (PlayerInfoWindow)Window;
            m_window.Initialize(m_withRecord);
            m_window.PlayerInfoView.Initialize(m_player, m_style, m_isSelf, m_pushChatDirector);
            // Each handler starts its work as a coroutine of this director rather than running it
            // inline.
            m_window.PlayerInfoView.OnModifyName += (name) => CreateCoroutine(ModifyName(name));
            m_window.PlayerInfoView.OnModifySignature += (signature) => CreateCoroutine(ModifySignature(signature));
            m_window.PlayerInfoView.OnModifyGender += (gender) => CreateCoroutine(ModifyGender(gender));
            m_window.PlayerInfoView.OnModifyPortrait += (portrait) => CreateCoroutine(ModifyPortrait(portrait));
            m_window.PlayerInfoView.OnClickFollowButton += (userId) => CreateCoroutine(FollowUser(userId));
            m_window.PlayerInfoView.OnClickUnfollowButton += (userId) => CreateCoroutine(UnfollowUser(userId));
            m_window.PlayerInfoView.OnClickSendMessageButton += (userId) => CreateCoroutine(SendMessage(userId));
            m_window.PlayerInfoView.OnClickFollowing += () => ShowContacts(ContactListViewType.Following);
            m_window.PlayerInfoView.OnClickFollower += () => ShowContacts(ContactListViewType.Followed);
            // Closing the window ends the director.
            m_window.OnDisposing += End;

            m_window.PlayerRecordView.OnInitialize += () => new PlayerRecordData();
            m_window.PlayerRecordView.OnClickPortrait += userId => CreateCoroutine(OnClickRecordPortrait(userId));

            // Unsubscribed in OnDispose so that the stack does not keep calling into a disposed
            // director.
            GameApp.Instance.DirectorStack.OnPop += DirectorStack_OnPop;
        }

        protected override void OnDispose()
        {
            GameApp.Instance.DirectorStack.OnPop -= DirectorStack_OnPop;

            base.OnDispose();
        }

        void DirectorStack_OnPop(GameDirector top, GameDirector newTop)
        {
            // Fires only when the director above this one is popped and this director becomes the
            // top again, such as after returning from the contacts list.
            if (newTop == this && m_isSelf)
            {
                m_window.PlayerInfoView.FollowerCount = AppRuntime.User.Entity.Contacts.FollowerCount;
            }
        }

        /// <summary>
        /// The user's own player comes from the local entity; any other player is queried first,
        /// and a failed query shows a message box and stops. The coroutine then yields a new
        /// view-only info director for that player.
        /// </summary>
        IEnumerator OnClickRecordPortrait(ulong playerId)
        {
            IPlayerDetail player = null;
            if (playerId == AppRuntime.User.Entity.Player.UserId)
            {
                player = AppRuntime.User.Entity.Player;
            }
            else
            {
                var query = AppRuntime.User.UserViewQuery.Query(this, playerId);
                yield return query;
                if (query.Result != QueryUserViewsAck.Result.Ok)
                {
                    // The error text is looked up by the result's name, for example
                    // "QueryUserViewsAck.Result.<value>".
                    string message = AppRuntime.StringTable[$"QueryUserViewsAck.Result.{query.Result}"];
                    yield return MessageBox.Show(message, PopupBox.Button.Ok);
                    yield break;
                }
                player = query[playerId];
            }

            // The query result may hold no entry for the id, in which case nothing opens.
            if (player != null)
            {
                yield return Create(player, PlayerInfoView.Style.ViewOnly, true);
            }
        }

        /// <summary>
        /// The local ChangePlayerName acts as a pre-check: when it already fails, its reason is
        /// shown and no request is sent. On server success the input box closes and the displayed
        /// name updates; otherwise the server's reason is shown as a tip.
        /// </summary>
        IEnumerator ModifyName(string name)
        {
            ChangePlayerName newName = new ChangePlayerName { NewName = name };
            PlayerNameChangedEvent result = AppRuntime.User.Entity.Player.ChangePlayerName(newName, null);
            if (result.R == PlayerNameChangedEvent.Result.Ok)
            {
                var request = AppRuntime.User.ChangePlayerName(newName);
                yield return request;

                var response = (PlayerNameChangedEvent)request.ResponseMessage;

                //开始修改名字, 已经修改成功了, 服务端也修改成功了
                if (response.R == PlayerNameChangedEvent.Result.Ok)
                {
                    m_window.PlayerInfoView.CloseInputBox();
                    m_window.PlayerInfoView.Name = name;
                }
                //开始修改名字, 已经修改成功了, 服务端没有修改成功, 使用服务端的错误原因
                else
                {
                    TipsBox.Show(AppRuntime.StringTable["PlayerNameChangedEvent.Result." + response.R]);
                }
            }
            else
            {
                //如果修改本地的时候就发现服务端一定会拒绝掉, 那就直接显示响应的错误原因
                TipsBox.Show(AppRuntime.StringTable["PlayerNameChangedEvent.Result." + result.R]);
            }
        }

        /// <summary>
        /// Same flow as ModifyName, applied to the signature text.
        /// </summary>
        IEnumerator ModifySignature(string signature)
        {
            ChangeSignature newSignature = new ChangeSignature { Signature = signature };
            SignatureChangedEvent result = AppRuntime.User.Entity.Player.ChangeSignature(newSignature, null);
            if (result.R == SignatureChangedEvent.Result.Ok)
            {
                var request = AppRuntime.User.ChangeSignature(newSignature);
                yield return request;

                var response = (SignatureChangedEvent)request.ResponseMessage;
                //开始修改签名, 已经修改成功了, 服务端也修改成功了
                if (response.R == SignatureChangedEvent.Result.Ok)
                {
                    m_window.PlayerInfoView.CloseInputBox();
                    m_window.PlayerInfoView.Signature = signature;
                }
                //开始修改签名, 已经修改成功了, 服务端没有修改成功, 使用服务端的错误原因
                else
                {
                    TipsBox.Show(AppRuntime.StringTable["SignatureChangedEvent.Result." + response.R]);
                }
            }
            else
            {
                //如果修改本地的时候就发现服务端一定会拒绝掉, 那就直接显示响应的错误原因
                TipsBox.Show(AppRuntime.StringTable["SignatureChangedEvent.Result." + result.R]);
            }
        }

        /// <summary>
        /// Same local-then-server flow, but errors go to a message box with an OK button, and the
        /// input box is left as it is.
        /// </summary>
        IEnumerator ModifyGender(Gender gender)
        {
            ChangeGender newGender = new ChangeGender { Gender = gender };
             GenderChangedEvent result = AppRuntime.User.Entity.Player.ChangeGender(newGender);
            if (result.R == GenderChangedEvent.Result.Ok)
            {
                var request = AppRuntime.User.ChangeGender(newGender);
                yield return request;

                var response = (GenderChangedEvent)request.ResponseMessage;
                if (response.R != GenderChangedEvent.Result.Ok)
                {
                    MessageBox.Show(AppRuntime.StringTable["GenderChangedEvent.Result." + response.R], PopupBox.Button.Ok);
                }
                else
                {
                    m_window.PlayerInfoView.SetGender(gender);
                }
            }
            else
            {
                MessageBox.Show(AppRuntime.StringTable["GenderChangedEvent.Result." + result.R], PopupBox.Button.Ok);
            }
        }

        IEnumerator ModifyPortrait(Sprite portrait)
        {
            // The chosen sprite's name is used as the system icon id.
            ChangeSystemIconId newIcon = new ChangeSystemIconId { SystemIconId = portrait.name };
            SystemIconIdChangedEvent result = AppRuntime.User.Entity.Player.ChangeSystemIconId(newIcon);
            if (result.R == SystemIconIdChangedEvent.Result.Ok)
            {
                var request = AppRuntime.User.ChangeSystemIconId(newIcon);
                yield return request;

                var response = (SystemIconIdChangedEvent)request.ResponseMessage;
                if (response.R != SystemIconIdChangedEvent.Result.Ok)
                {
                    MessageBox.Show(AppRuntime.StringTable["SystemIconIdChangedEvent.Result." + response.R], PopupBox.Button.Ok);
                }
                else
                {
                    m_window.PlayerInfoView.SetPortrait(portrait);
                }
            }
            else
            {
                MessageBox.Show(AppRuntime.StringTable["SystemIconIdChangedEvent.Result." + result.R], PopupBox.Button.Ok);
            }
        }

        /// <summary>
        /// The local follow is applied first; the request is sent only if it succeeds. After server
        /// success, a self profile is re-queried to get fresh view data, while for another player
        /// the cached view is cleared and only the follow state flips.
        /// </summary>
        IEnumerator FollowUser(ulong userId)
        {
            FollowContact follow = new FollowContact { UserId = userId };
            ContactFollowedEvent result = AppRuntime.User.Entity.Contacts.FollowContact(follow);
            if (result.R == ContactFollowedEvent.Result.Ok)
            {
                var request = AppRuntime.User.FollowContact(userId);
                yield return request;

                var response = (ContactFollowedEvent)request.ResponseMessage;
                if (response.R == ContactFollowedEvent.Result.Ok)
                {
                    if (m_isSelf)
                    {
                        //关注的是自己, 此时要查询出自己最新的界面数据
                        var query = AppRuntime.User.UserViewQuery.Query(this, userId);
                        yield return query;
                        m_window.PlayerInfoView.FollowStatusChange(query[userId], true);
                    }
                    else
                    {
                        // Dropping the cached view makes the next query for this user fetch fresh
                        // data.
                        AppRuntime.User.UserViewQuery.Clear(userId);
                        m_window.PlayerInfoView.FollowStatusChange(true);
                    }
                }
                // The server's result text is shown for success as well as for failure.
                TipsBox.Show(AppRuntime.StringTable["ContactFollowedEvent.Result." + response.R]);
            }
            else
            {
                TipsBox.Show(AppRuntime.StringTable["ContactFollowedEvent.Result." + result.R]);
            }
        }

        /// <summary>
        /// Mirrors FollowUser with the follow state set to false.
        /// </summary>
        IEnumerator UnfollowUser(ulong userId)
        {
            UnfollowContact unfollow = new UnfollowContact { UserId = userId };
            ContactUnfollowedEvent result = AppRuntime.User.Entity.Contacts.UnfollowContact(unfollow);
            if (result.R == ContactUnfollowedEvent.Result.Ok)
            {
                var request = AppRuntime.User.UnfollowContact(userId);
                yield return request;

                var response = (ContactUnfollowedEvent)request.ResponseMessage;
                if (response.R == ContactUnfollowedEvent.Result.Ok)
                {
                    if (m_isSelf)
                    {
                        //取消关注的是自己, 此时要查询出自己最新的界面数据
                        var query = AppRuntime.User.UserViewQuery.Query(this, userId);
                        yield return query;
                        m_window.PlayerInfoView.FollowStatusChange(query[userId], false);
                    }
                    else
                    {
                        AppRuntime.User.UserViewQuery.Clear(userId);
                        m_window.PlayerInfoView.FollowStatusChange(false);
                    }
                }
                TipsBox.Show(AppRuntime.StringTable["ContactUnfollowedEvent.Result." + response.R]);
            }
            else
            {
                TipsBox.Show(AppRuntime.StringTable["ContactUnfollowedEvent.Result." + result.R]);
            }
        }

        IEnumerator SendMessage(ulong userId)
        {
            // The contact chat room id is built from the user's own id and the target's id.
            var chatRoomUid = ChatRoomUid.CreateContact(AppRuntime.User.Entity.UserId, userId);
            if (m_pushChatDirector)
            {
                yield return ChatProxyDirector.Create(null, chatRoomUid);
            }
            else
            {
                m_sendMessageClicked = true;
                // Ends the director so that the caller, seeing SendMessageClicked, can open the
                // chat itself.
                End();
            }
        }

        /// <summary>
        /// Pushes the contacts list and refreshes the following count from m_player when that list
        /// is popped, since the user may have followed or unfollowed players there.
        /// </summary>
        void ShowContacts(ContactListViewType type)
        {
            PushDirector = ContactListDirector.Create(type);
            PushDirector.OnPop += (director) =>
            {
                m_window.PlayerInfoView.FollowingCount = m_player.FollowingCount;
            };
        }

        public bool SendMessageClicked { get { return m_sendMessageClicked; } }
    }
}
