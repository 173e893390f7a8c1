/*
 * Runs the chat screen as a director. It attaches the user's chat rooms, builds a local record and
 * widget for each one, and forwards window events and chat-room notifications into actions on
 * those rooms. Every user action is queued as a coroutine, and `CoMain` runs the queue one item at
 * a time, so sends, opens and joins never overlap. Rooms are indexed by chat room id and also
 * split into sticky and non-sticky lists, and the current room decides where new messages go.
 * Several actions, such as sending, following and joining a team, are first checked locally
 * through `AppRuntime.User.Entity` and only sent to the server when that check returns Ok. The
 * screen ends when the host or an action asks it to, after any queued work has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Main;
using Brivabex.UI;
using Brivabex.Users;
using Brivabex.Guide;
using Brivabex.Protocol;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using Brivabex.Chat;
using UnityEngine;
using static Brivabex.Users.UserViewQuery;

namespace Brivabex.Chat
{
    /// <summary>
    /// Subclass of `CoroutineDirector`; its own coroutines are started through `CreateCoroutine`,
    /// and one long-lived main coroutine drives the whole screen.
    /// </summary>
    internal class ChatDirector : CoroutineDirector
    {
        #region Field and Properties

        /// <summary>
        /// Turns on the output of `LogDebug`; with it false, debug messages are skipped.
        /// </summary>
        [SerializeField]
        private bool m_enableDebug;

        /// <summary>
        /// Polled on every loop of `CoMain` through `IsEnding`; it may be null, and then only
        /// `m_ending` ends the screen.
        /// </summary>
        private IHost m_host;
        /// <summary>
        /// Room to select first when the screen opens; null means the first room added becomes the
        /// default.
        /// </summary>
        private ChatRoomUid m_chatRoomUid;
        private ChatWindow m_window;
        /// <summary>
        /// Set by `EndWith` or by a successful accept in `JoinNewLobbyTeam`; once it is set,
        /// `CoMain` leaves its loop as soon as the queue is empty.
        /// </summary>
        private bool m_ending;

        /// <summary>
        /// Actions waiting to run; `CoMain` takes them in FIFO order, and only while this director
        /// is on top.
        /// </summary>
        private Queue<IEnumerator> m_coroutines = new Queue<IEnumerator>();
        /// <summary>
        /// Public and lobby team rooms; `GetFallbackChatRoom` prefers the first entry here.
        /// </summary>
        private List<ChatRoomData> m_stickyChatRooms = new List<ChatRoomData>();
        private List<ChatRoomData> m_unstickyChatRooms = new List<ChatRoomData>();
        /// <summary>
        /// Keyed by `ChatRoom.Id`, not by Uid, so `FindChatRoom` first resolves a Uid through the
        /// user's room list and then looks here.
        /// </summary>
        private Dictionary<ulong, ChatRoomData> m_chatRooms = new Dictionary<ulong, ChatRoomData>();

        [SerializeField] public uint MaxChatRoomCount = 30;
        /// <summary>
        /// Used both as the page size for loading and fetching messages and as the cap on messages
        /// kept per room in `ChatRoomData.AddMessages`.
        /// </summary>
        [SerializeField] public uint MaxChatMessageCount = 50;

        /// <summary>
        /// Room shown in the message pane; `OpenChatRoom` sets it and `RemoveChatRoom` resets it to
        /// null.
        /// </summary>
        private ChatRoomData m_currentChatRoom;

        /// <summary>
        /// Factory for the director to show after this one, set through `EndWith`; it stays null
        /// when the window is simply closed.
        /// </summary>
        public System.Func<GameDirector> NextDirector { get; private set; }

        #endregion Field and Properties

        #region Factory

        /// <summary>
        /// `GameDirector.Create` builds the instance, and `Initialize` must run next, because it
        /// wires the window and starts the main coroutine.
        /// </summary>
        public static ChatDirector Create(IHost host, ChatRoomUid chatRoomUid = null)
        {
            var director = GameDirector.Create<ChatDirector>();
            director.Initialize(host, chatRoomUid);
            return director;
        }

        /// <summary>
        /// Owner of this screen; `End` returning true asks the screen to finish.
        /// </summary>
        public interface IHost
        {
            bool End();
        }

        /// <summary>
        /// Casts `Window` to `ChatWindow`, so this director has to be bound to that window type.
        /// Every UI callback only enqueues a coroutine, so a tap while another action is still
        /// waiting is delayed rather than run at the same time.
        /// </summary>
        private void Initialize(IHost host, ChatRoomUid chatRoomUid)
        {
            m_host = host;
            m_chatRoomUid = chatRoomUid;

            m_window = (ChatWindow)Window;
            m_window.Rooms.OnOpenChatRoom += (ChatRoomData chatRoom) => {
                EnqueueCoroutine(CoOpenChatRoom(chatRoom));
            };
            m_window.Rooms.OnOpenFollowerChatRoom += () => {
                EnqueueCoroutine(OpenFollowerChatRoom());
            };
            m_window.Rooms.OnCloseChatRoom += () => {
                EnqueueCoroutine(CloseChatRoom());
            };
            m_window.Messages.OnSendMessage += (string content) => {
                EnqueueCoroutine(SendChatMessage(content));
            };
            m_window.Messages.OnClickPlayer += (ulong userId) => {
                EnqueueCoroutine(ShowPlayerInfo(userId));
            };
            m_window.Messages.OnAcceptTeamInvitation += (ChatMessageData invitation, bool accept) => {
                EnqueueCoroutine(JoinLobbyTeam(invitation, accept));
            };
            m_window.Messages.OnFollowUser += (ChatMessageData notification) => {
                // The follow target is taken from the notification's `Follower`, which
                // `CreateChatMessage` fills in only for `ContactFollower` content.
                EnqueueCoroutine(CoFollowUser(notification.Follower, notification));
            };
            // Closing the window ends the screen with no next director.
            m_window.OnClose += () =>
            {
                EndWith(null);
            };

            CreateMainCoroutine(CoMain());
        }

        /// <summary>
        /// Removes the three handlers that `CoInitialize` added, and only when `AppRuntime.User`
        /// tests true. If initialization ended before step 4, the removals find nothing to remove.
        /// </summary>
        protected override void OnDispose()
        {
            if (AppRuntime.User)
            {
                AppRuntime.User.ChatRooms.OnNewChatMessage -= OnNewChatMessage;
                AppRuntime.User.ChatRooms.OnNewChatMessageRemind -= OnNewChatMessageRemind;
                AppRuntime.User.ChatRooms.OnLastMessageChange -= OnLastMessageChange;
            }

            base.OnDispose();
        }

        #endregion

        #region CoRoutines

        /// <summary>
        /// Order: initialize, show the window, then loop. The loop keeps going while actions are
        /// queued even after ending is requested, so queued work is drained before the window is
        /// hidden.
        /// </summary>
        private IEnumerator CoMain()
        {
            yield return CreateCoroutine(CoInitialize());
            yield return CreateCoroutine(m_window.Show());

            while (m_coroutines.Count > 0 || !IsEnding)
            {
                // A director pushed above this one, or this one not being on top of the stack,
                // pauses all processing for that frame.
                if (!IsTopDirector)
                {
                    yield return null;
                    continue;
                }

                if (m_coroutines.Count > 0)
                {
                    yield return CreateCoroutine(m_coroutines.Dequeue());
                }
                else
                {
                    // With no live `NetStream` and a room open, each idle frame forces a fetch of
                    // the current room, which polls for new messages instead of waiting for a
                    // push.
                    if (AppRuntime.User.NetStream == null && m_currentChatRoom != null)
                    {
                        yield return CreateCoroutine(CoFetchChatMessages(m_currentChatRoom, true));
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }

            yield return CreateCoroutine(m_window.Hide());
        }

        /// <summary>
        /// Returns the same enumerator it queued; the callers shown here ignore that return value.
        /// </summary>
        private IEnumerator EnqueueCoroutine(IEnumerator co)
        {
            m_coroutines.Enqueue(co);
            return co;
        }

        /// <summary>
        /// Runs in order: storage permission, attach, player lookup, build room records, subscribe,
        /// open the default room. If permission is denied it calls `End()` and stops, and the later
        /// steps never run.
        /// </summary>
        private IEnumerator CoInitialize()
        {
            // #1. Check permission
            var ask = new AskForPermission(AndroidHelper.Permission.ReadWriteExternalStorage,
                                           AppRuntime.StringTable["PermissionDenied.ReadWriteExternalStorage.Chat"]);
            yield return ask;
            if (!ask.Granted.GetValueOrDefault())
            {
                End();
                yield break;
            }

            // #2. Attach chat rooms
            if (m_chatRoomUid != null)
            {
                // When a requested room is given, it is attached first, so it exists in
                // `AppRuntime.User.ChatRooms` before the loop below lists the rooms.
                yield return CreateCoroutine(CoAttachChatRoom(m_chatRoomUid));
            }
            var chatRooms = new List<Brivabex.Users.ChatRoom>();
            var userIds = new HashSet<ulong>();
            // `m_chatRooms` is still empty during this loop, because records are only added in
            // step 4, so the duplicate guard in `CoAttachChatRoom` does not fire here.
            foreach (var chatRoom in AppRuntime.User.ChatRooms.ChatRooms)
            {
                if (chatRoom.Uid.Type == ChatRoomType.Contact)
                {
                    // Only contact rooms need the other person's details; the set also removes
                    // repeats when the same user appears in more than one room.
                    userIds.Add(chatRoom.Uid.GetAnotherContactUserId(AppRuntime.User.Entity.UserId));
                }
                yield return CreateCoroutine(CoAttachChatRoom(chatRoom.Uid));
                chatRooms.Add(chatRoom);
            }

            // #3. Query players
            WaitForQuery q = null;
            // `q` stays null when there are no contact rooms. Step 4 reads `q` only for contact
            // rooms, and those exist only when this query ran.
            if (userIds.Count > 0)
            {
                q = AppRuntime.User.UserViewQuery.Query(this, userIds);
                yield return q;
            }

            // #4. Add chat rooms
            ChatRoomData defaultChatRoom = null;
            // The first room becomes the default, and it is replaced by any room whose Uid equals
            // `m_chatRoomUid`. For rooms [Public, Contact A, Team] with `m_chatRoomUid` set to
            // Contact A, Contact A is opened.
            foreach (var chatRoom in chatRooms)
            {
                IPlayerDetail player = chatRoom.Uid.Type == ChatRoomType.Contact 
                    ? q[chatRoom.Uid.GetAnotherContactUserId(AppRuntime.User.Entity.UserId)]
                    : null;
                var room = AddChatRoom(chatRoom, player, true);
                if (defaultChatRoom == null || chatRoom.Uid == m_chatRoomUid)
                    defaultChatRoom = room;
            }

            // Handlers are added only after every room has a record, so notifications that arrive
            // during setup do not find half-built state.
            AppRuntime.User.ChatRooms.OnNewChatMessage += OnNewChatMessage;
            AppRuntime.User.ChatRooms.OnNewChatMessageRemind += OnNewChatMessageRemind;
            AppRuntime.User.ChatRooms.OnLastMessageChange += OnLastMessageChange;

            // #5. Open default chat room
            if (defaultChatRoom != null)
            {
                yield return CreateCoroutine(CoOpenChatRoom(defaultChatRoom));
            }
        }

        /// <summary>
        /// Pushes the followed-contacts picker and waits for it; cancelling leaves `SelectedPlayer`
        /// null and nothing happens.
        /// </summary>
        private IEnumerator OpenFollowerChatRoom()
        {
            var followers = ContactListDirector.Create(ContactListViewType.FollowedWithoutExtraButton);
            yield return followers;
            if (followers.SelectedPlayer == null)
            {
                yield break;
            }

            var chatRoomUid = ChatRoomUid.CreateContact(AppRuntime.User.Entity.UserId, followers.SelectedPlayer.UserId);
            yield return CreateCoroutine(CoOpenChatRoom(chatRoomUid));
        }

        /// <summary>
        /// Looks up the room twice, because `CoAddChatRoom` can finish without adding it, for
        /// example when attaching fails or the player lookup fails. The room opens only if a record
        /// exists afterwards.
        /// </summary>
        private IEnumerator CoOpenChatRoom(ChatRoomUid chatRoomUid)
        {
            var chatRoom = FindChatRoom(chatRoomUid);
            if (chatRoom == null)
            {
                yield return CreateCoroutine(CoAddChatRoom(chatRoomUid));
            }

            chatRoom = FindChatRoom(chatRoomUid);
            if (chatRoom != null)
            {
                yield return CreateCoroutine(CoOpenChatRoom(chatRoom));
            }
        }

        /// <summary>
        /// Attaches the room, builds its record, and opens it only when no room is open yet. For
        /// contact rooms the other user's details are required; a failed lookup logs an error,
        /// shows a message box and adds no record.
        /// </summary>
        private IEnumerator CoAddChatRoom(ChatRoomUid chatRoomUid)
        {
            yield return CreateCoroutine(CoAttachChatRoom(chatRoomUid));
            var chatRoom = AppRuntime.User.ChatRooms.Find(chatRoomUid);
            if (chatRoom == null)
            {
                yield break;
            }

            IPlayerDetail player = null;
            if (chatRoomUid.Type == ChatRoomType.Contact)
            {
                ulong userId = chatRoomUid.GetAnotherContactUserId(AppRuntime.User.Entity.UserId);
                var q = AppRuntime.User.UserViewQuery.Query(this, userId);
                yield return q;
                player = q[userId];
                if (player == null)
                {

                    this.LogError("Failed to query player info {0}", chatRoomUid);
                    yield return MessageBox.Show(AppRuntime.StringTable["ChatDirector.QueryPlayerInfoFaillure"]);
                    yield break;
                }
            }
            var data = AddChatRoom(chatRoom, player);
            if (m_currentChatRoom == null)
            {
                yield return CreateCoroutine(CoOpenChatRoom(data));
            }
        }

        /// <summary>
        /// Throws `InvalidOperationException` if a record for this Uid already exists. A local
        /// attach is tried first; only when it gives no `ChatRoomId` is a server request sent,
        /// after waiting for any request already in flight.
        /// </summary>
        private IEnumerator CoAttachChatRoom(ChatRoomUid chatRoomUid)
        {
            if (ContainsChatRoom(chatRoomUid))
            {
                throw new System.InvalidOperationException(chatRoomUid.ToString());
            }

            var msg = new AttachChatRoom {
                ChatRoomUid = chatRoomUid,
            };
            var res = AppRuntime.User.Entity.Chat.AttachChatRoom(msg);
            if (res.ChatRoomId == null)
            {
                while (AppRuntime.User.Requesting) { yield return null; }

                var req = AppRuntime.User.AttachChatRoom(msg);
                yield return req;

                res = (ChatRoomAttachedEvent)req.ResponseMessage;
                if (res.ChatRoomId == null)
                {
                    // The failure text is looked up by appending the result code to
                    // `ChatRoomAttachedEvent.Result.`.
                    yield return MessageBox.Show(AppRuntime.StringTable["ChatRoomAttachedEvent.Result." + res.R]);
                    yield break;
                }
            }

            // The returned id is bound to the Uid in the user's room list, and a hidden room is
            // made visible again so it appears after attaching.
            var chatRoom = AppRuntime.User.ChatRooms.FindOrCreate(res.ChatRoomId.Value, chatRoomUid);
            if (!chatRoom.Visible)
            {
                AppRuntime.User.ChatRooms.SetVisible(chatRoom);
            }
        }

        /// <summary>
        /// Switches the view first, then loads more only when the room has unread messages.
        /// </summary>
        private IEnumerator CoOpenChatRoom(ChatRoomData chatRoom)
        {
            OpenChatRoom(chatRoom);

            if (chatRoom.ChatRoom.UnreadMessageSeq > 0)
            {
                // Messages already stored on the device are loaded first, starting after the last
                // loaded sequence. For example, with sequences up to 12 loaded and
                // `FetchedMessageSeq` 20, it asks for up to `MaxChatMessageCount` messages
                // starting at 13.
                if (chatRoom.HasUnloadedMessages)
                {
                    var messages = AppRuntime.User.ChatMessages.Find(chatRoom.ChatRoom.Id, MaxChatMessageCount,
                                                                     chatRoom.MaxLoadedMessageSequence + 1);
                    yield return messages;
                    yield return CreateCoroutine(CoAddChatMessages(chatRoom, messages.Value));
                }

                // Anything the server has that is not yet stored is fetched afterwards, which
                // keeps the messages in sequence order.
                if (chatRoom.ChatRoom.HasUnfetchedMessages)
                {
                    yield return CreateCoroutine(CoFetchChatMessages(chatRoom));
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with text chosen by room type; a button index of 0 confirms. If
        /// closing removed the current room, it falls back to another room.
        /// </summary>
        private IEnumerator CloseChatRoom()
        {
            var message = AppRuntime.StringTable[string.Format("ChatWindow.CloseChatRoom.{0}", m_currentChatRoom.ChatRoom.Uid.Type)];
            var msgBox = MessageBox.ShowYesNo(message);
            yield return msgBox;

            if (msgBox.ButtonIndex == 0)
            {
                CloseChatRoom(m_currentChatRoom);
                if (m_currentChatRoom == null)
                {
                    yield return CreateCoroutine(CoOpenChatRoom(GetFallbackChatRoom()));
                }
            }
        }

        /// <summary>
        /// Acts on the room that is current when this queued action runs. A local check result
        /// other than Ok skips the server request and goes straight to the failure tip.
        /// </summary>
        private IEnumerator SendChatMessage(string content)
        {
            var chatRoom = m_currentChatRoom.ChatRoom;
            var newMessage = new SendChatMessage {
                ChatRoomId = chatRoom.Id,
                MessageContent = content,
            };
            var response = AppRuntime.User.Entity.Chat.SendChatMessage(newMessage);
            if (response.R == ChatMessageSentEvent.Result.Ok)
            {
                var req = AppRuntime.User.SendChatMessage(newMessage);
                yield return req;
                response = (ChatMessageSentEvent)req.ResponseMessage;
            }

            if (response.R != ChatMessageSentEvent.Result.Ok)
            {
                TipsBox.Show(AppRuntime.StringTable[string.Concat("ChatMessageSentEvent.Result.", response.R)]);
            }
            else
            {
                // On success the input field is cleared and the room is fetched, so the sent
                // message appears from the server copy and not from a local echo.
                CompleteSendChatMessage();
                yield return CreateCoroutine(CoFetchChatMessages(m_currentChatRoom));
            }
        }

        /// <summary>
        /// Gathers every user id a message refers to (sender, team leader, follower, liker) and
        /// runs one query for all of them, so each message can be built from the results. Messages
        /// are marked read only when this room is the one on screen.
        /// </summary>
        private IEnumerator CoAddChatMessages(ChatRoomData chatRoom, IList<ChatMessage> messages)
        {
            var senders = messages.Where(m => m.Sender.UserId != null).Select(m => m.Sender.UserId.Value);
            var teamLeaders = messages.Where(m => m.Content.TeamLeaderUserId != null)
                                      .Select(m => m.Content.TeamLeaderUserId.Value);
            var followers = messages.Where(m => m.Content.FollowerUserId != null)
                                    .Select(m => m.Content.FollowerUserId.Value);
            var likeIds = messages.Where(m => m.Content.LikeFromUserId != null)
                                  .Select(m => m.Content.LikeFromUserId.Value);
            var userIds = senders.Concat(teamLeaders).Concat(followers).Concat(likeIds).Distinct();
            var q = AppRuntime.User.UserViewQuery.Query(this, userIds);
            yield return q;

            chatRoom.AddMessages(messages.Select(m => chatRoom.CreateChatMessage(m, q)));

            if (m_currentChatRoom == chatRoom)
            {
                chatRoom.MarkAsRead();
            }
        }

        /// <summary>
        /// Without `force`, nothing is requested when the room reports no unfetched messages; the
        /// polling in `CoMain` passes `force` to skip that check.
        /// </summary>
        private IEnumerator CoFetchChatMessages(ChatRoomData chatRoom, bool force = false)
        {
            if (!force && !chatRoom.ChatRoom.HasUnfetchedMessages)
            {
                yield break;
            }

            var chatRoomId = chatRoom.ChatRoom.Id;

            // Asks for up to `MaxChatMessageCount` messages starting just after the last fetched
            // sequence. For example, with `FetchedMessageSeq` 20 and a cap of 50, it asks for 21
            // onward.
            var request = AppRuntime.User.FetchChatMessages(chatRoomId, MaxChatMessageCount, chatRoom.ChatRoom.FetchedMessageSeq + 1);
            yield return request;

            var response = (ChatMessagesFetchedEvent)request.ResponseMessage;
            if (response.R != ChatMessagesFetchedEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable[string.Concat("ChatMessagesFetchedEvent.Result.", response.R)]);
            }
            else if (response.Messages != null && response.Messages.Count > 0)
            {
                // Stores the messages in the user's room, together with the server's last
                // sequence, before adding them to the view; that stored sequence is what the next
                // fetch starts from.
                AppRuntime.User.ChatRooms.CreateMessages(chatRoom.ChatRoom, response.Messages, response.LastMessageSequence.Value);
                yield return CreateCoroutine(CoAddChatMessages(chatRoom, response.Messages));
            }
        }

        /// <summary>
        /// Same pattern of a local check and then the server request. On success the follow prompt
        /// in the message is updated and the cached view of that user is cleared, so later lookups
        /// pick up the new follow state.
        /// </summary>
        private IEnumerator CoFollowUser(IPlayerDetail follower, ChatMessageData message)
        {
            var follow = new FollowContact {
                UserId = follower.UserId,
            };
            var response = AppRuntime.User.Entity.Contacts.FollowContact(follow);
            if (response.R == ContactFollowedEvent.Result.Ok)
            {
                var req = AppRuntime.User.FollowContact(follower.UserId);
                yield return req;
                response = (ContactFollowedEvent)req.ResponseMessage;
            }

            if (response.R == ContactFollowedEvent.Result.Ok)
            {
                message.MarkAsFollowed();
                AppRuntime.User.UserViewQuery.Clear(follow.UserId);
            }
            else
            {
                TipsBox.Show(AppRuntime.StringTable[string.Concat("ContactFollowedEvent.Result.", response.R)]);
            }
        }

        /// <summary>
        /// Waits for any request already in flight, checks locally, and only sends the join when
        /// the local result is Ok; the final result code decides what happens next.
        /// </summary>
        private IEnumerator JoinLobbyTeam(ChatMessageData invitation, bool accept)
        {
            while (AppRuntime.User.Requesting)
            {
                yield return null;
            }

            var msg = new JoinLobbyTeam {
                InvitationType = invitation.Message.Content.InvitationType.Value,
                LobbyTeamUid = invitation.Message.Content.LobbyTeamUid,
                InvitationSequence = invitation.Message.Sequence,
                AcceptInvitation = accept,
            };
            var e = AppRuntime.User.Entity.Battle.JoinLobbyTeam(msg);
            if (e.R == LobbyTeamJoinedEvent.Result.Ok)
            {
                var req = AppRuntime.User.JoinLobbyTeam(msg);
                yield return req;
                e = (LobbyTeamJoinedEvent)req.ResponseMessage;
            }

            switch (e.R)
            {
                case LobbyTeamJoinedEvent.Result.Ok:
                    invitation.MarkAsAccepted(accept);
                    if (accept)
                    {
                        // Accepting ends this screen and goes to the team room; refusing only
                        // updates the invitation widget.
                        EndWith(() => TeamRoomProxyDirector.Create(true));
                    }
                    break;

                case LobbyTeamJoinedEvent.Result.TutorialNotCompleted:
                    // Both checks can pass. For a ladder tournament with neither tutorial done,
                    // the second `EndWith` replaces the first, so the 3v3 guide is the one shown.
                    if (msg.LobbyTeamUid.Type == LobbyType.LadderTournament && !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Cheese))
                    {
                        EndWith(() => GuideRootDirector.CreateCheeseNormal(true, false, "LobbyTeamJoinedEvent.Result.TutorialNotCompleted.Cheese"));
                    }
                    if (msg.LobbyTeamUid.Type == LobbyType.Competitive3v3 || (msg.LobbyTeamUid.Type == LobbyType.LadderTournament && !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Sym3v3)))
                    {
                        EndWith(() => GuideRootDirector.CreateSym3v3("LobbyTeamJoinedEvent.Result.TutorialNotCompleted.3v3", false));
                    }
                    break;

                case LobbyTeamJoinedEvent.Result.AlreadyJoined:
                    invitation.MarkAsAccepted(accept);
                    if (accept)
                    {
                        // When the host is already a team room, the user is only told they have
                        // joined, because opening a new team room is not needed.
                        if (m_host is TeamRoomDirector)
                        {
                            TipsBox.Show(AppRuntime.StringTable["LobbyTeamJoinedEvent.Result.AlreadyJoined"]);
                        }
                        else
                        {
                            EndWith(() => TeamRoomProxyDirector.Create(true));
                        }
                    }
                    break;

                case LobbyTeamJoinedEvent.Result.LevelNotEnough:
                    // Shows the unlock level and localized lobby name, both taken from the lobby
                    // config entry for the invitation's lobby type.
                    var lobby = DataConfig.User.Lobby.Lobbies.FindElement(invitation.Message.Content.LobbyTeamUid.Type);
                    var lobbyName = AppRuntime.StringTable["LobbyType." + lobby.Id];
                    TipsBox.Show(string.Format(AppRuntime.StringTable["LobbyTeamJoinedEvent.Result.LevelNotEnough"], lobby.UnlockLevel, lobbyName));
                    break;

                case LobbyTeamJoinedEvent.Result.InOtherLobbyTeam:
                    yield return CreateCoroutine(JoinOtherLobbyTeam(invitation, accept, msg));
                    break;

                default:
                    yield return MessageBox.Show(AppRuntime.StringTable[string.Concat("LobbyTeamJoinedEvent.Result.", e.R)]);
                    break;
            }
        }

        /// <summary>
        /// Leaves the current team before joining the new one. A leader who is the only member
        /// dismisses the team, and a non-leader leaves it. A leader with other members cannot
        /// switch and only gets a message.
        /// </summary>
        private IEnumerator JoinOtherLobbyTeam(ChatMessageData invitation, bool accept, JoinLobbyTeam newTeam)
        {
            var isLeader = AppRuntime.User.Entity.Battle.CurrentLobbyTeam.LeaderUserId ==
                           AppRuntime.User.Entity.UserId;
            if (isLeader && AppRuntime.User.Entity.Battle.CurrentLobbyTeam.Members.Length == 1)
            {
                var request = AppRuntime.User.DismissLobbyTeam();
                yield return request;
                var response = (LobbyTeamDismissedEvent)request.ResponseMessage;
                if (response.R == LobbyTeamDismissedEvent.Result.Ok)
                {
                    yield return CreateCoroutine(JoinNewLobbyTeam(invitation, accept, newTeam));
                }
                else
                {
                    yield return MessageBox.Show(AppRuntime.StringTable[string.Concat("BattleTeamDismissedEvent.Result.", response.R)]);
                }
            }
            else if (!isLeader)
            {
                var request = AppRuntime.User.LeaveLobbyTeam();
                yield return request;
                var response = (LobbyTeamLeftEvent)request.ResponseMessage;
                if (response.R == LobbyTeamLeftEvent.Result.Ok)
                {
                    yield return CreateCoroutine(JoinNewLobbyTeam(invitation, accept, newTeam));
                }
                else
                {
                    yield return MessageBox.Show(AppRuntime.StringTable[string.Concat("LobbyTeamLeftEvent.Result.", response.R)]);
                }
            }
            else
            {
                yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamJoinedEvent.Result.InOtherLobbyTeam"]);
            }
        }

        /// <summary>
        /// Retries the join after leaving the old team. Accepting sets `m_ending` directly, leaving
        /// `NextDirector` as it was, so the screen closes without going to a new director.
        /// </summary>
        private IEnumerator JoinNewLobbyTeam(ChatMessageData invitation, bool accept, JoinLobbyTeam newTeam)
        {
            LobbyTeamJoinedEvent e;
            e = AppRuntime.User.Entity.Battle.JoinLobbyTeam(newTeam);
            if (e.R == LobbyTeamJoinedEvent.Result.Ok)
            {
                var req = AppRuntime.User.JoinLobbyTeam(newTeam);
                yield return req;
                e = (LobbyTeamJoinedEvent)req.ResponseMessage;

                if (e.R == LobbyTeamJoinedEvent.Result.Ok)
                {
                    invitation.MarkAsAccepted(accept);
                    if (accept)
                    {
                        m_ending = true;
                    }
                }
            }

            // A level check failure shows a tip with the lobby's unlock level; any other result
            // except Ok shows a message box.
            if (e.R == LobbyTeamJoinedEvent.Result.LevelNotEnough)
            {
                var lobby = DataConfig.User.Lobby.Lobbies.FindElement(invitation.Message.Content.LobbyTeamUid.Type);
                var lobbyName = AppRuntime.StringTable["LobbyType." + lobby.Id];
                TipsBox.Show(string.Format(AppRuntime.StringTable["LobbyTeamJoinedEvent.Result.LevelNotEnough"], lobby.UnlockLevel, lobbyName));
            }

            else if (e.R != LobbyTeamJoinedEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable[string.Concat("LobbyTeamJoinedEvent.Result.", e.R)]);
            }
        }

        /// <summary>
        /// Looks up the player and shows a view-only profile. If the user chooses to message
        /// someone other than themselves, the contact room between the two is opened, and it is
        /// created first if it is missing.
        /// </summary>
        private IEnumerator ShowPlayerInfo(ulong userId)
        {
            var query = AppRuntime.User.UserViewQuery.Query(this, userId);
            yield return query;

            if (query.Result == QueryUserViewsAck.Result.Ok)
            {
                var player = query[userId];
                var director = PlayerInfoDirector.Create(player, PlayerInfoView.Style.ViewOnly, false);
                yield return director;
                if (director.SendMessageClicked && AppRuntime.User.Entity.UserId != userId)
                {
                    var chatRoomUid = ChatRoomUid.CreateContact(AppRuntime.User.Entity.UserId, userId);
                    yield return CreateCoroutine(CoOpenChatRoom(chatRoomUid));
                }
            }
            else
            {
                var message = AppRuntime.StringTable[string.Concat("QueryUserViewsAck.Result.", query.Result)];
                yield return MessageBox.Show(message);
            }
        }

        #endregion CoRoutines

        #region Event Handlers
        /// <summary>
        /// An unknown room gets a record queued; when the message is for the open room, a fetch is
        /// queued. Other known rooms are left to the reminder handler.
        /// </summary>
        private void OnNewChatMessage(Brivabex.Users.ChatRoom chatRoom)
        {
            var chatRoomData = FindChatRoom(chatRoom.Uid);
            if (chatRoomData == null)
            {
                EnqueueCoroutine(CoAddChatRoom(chatRoom.Uid));
            }
            else if (m_currentChatRoom != null && m_currentChatRoom.ChatRoom.Id == chatRoom.Id)
            {
                EnqueueCoroutine(CoFetchChatMessages(m_currentChatRoom));
            }
        }

        /// <summary>
        /// The red dot is shown only on rooms that are not open and have reminders pending. Moving
        /// the widget to first sibling puts that room at the top of the list.
        /// </summary>
        private void OnNewChatMessageRemind(Brivabex.Users.ChatRoom chatRoom)
        {
            var chatRoomData = FindChatRoom(chatRoom.Uid);
            if (chatRoomData != null)
            {
                chatRoomData.Widget.ShowRedPoint = m_currentChatRoom != chatRoomData && chatRoom.HasUnremindMessages;
                if (chatRoom.HasUnremindMessages)
                {
                    chatRoomData.Widget.transform.SetAsFirstSibling();
                }
            }
        }

        /// <summary>
        /// Keeps the last-message preview on the room's widget in step with the stored room.
        /// </summary>
        private void OnLastMessageChange(Brivabex.Users.ChatRoom chatRoom)
        {
            var chatRoomData = FindChatRoom(chatRoom.Uid);
            if (chatRoomData != null)
            {
                chatRoomData.Widget.Message = chatRoom.LastMessageText;
            }
        }
        #endregion Event Handlers
        #region Data Operations
        /// <summary>
        /// Throws if a record with the same room id is already in `m_chatRooms`, because
        /// `Dictionary.Add` rejects duplicate keys. Each new widget is moved to first sibling, so
        /// during setup the last room added ends up at the top.
        /// </summary>
        private ChatRoomData AddChatRoom(Brivabex.Users.ChatRoom chatRoom, IPlayerDetail player, bool initialize = false)
        {
            LogDebug("AddChatRoom '{0}', Time: {1}", chatRoom.Uid,
                     ServerTimeHelper.ToLocalTime(chatRoom.UpdateTime));

            var chatRoomData = new ChatRoomData(this, chatRoom, player);
            if (chatRoomData.IsSticky)
            {
                m_stickyChatRooms.Add(chatRoomData);
            }
            else
            {
                m_unstickyChatRooms.Add(chatRoomData);
            }
            m_chatRooms.Add(chatRoomData.ChatRoom.Id, chatRoomData);

            chatRoomData.Widget = m_window.Rooms.AddChatRoom(chatRoomData);
            chatRoomData.Widget.Message = chatRoom.LastMessageText;
            chatRoomData.Widget.ShowRedPoint = m_currentChatRoom != chatRoomData && chatRoom.HasUnremindMessages;
            chatRoomData.Widget.transform.SetAsFirstSibling();

            return chatRoomData;
        }

        /// <summary>
        /// Returns null when the Uid is not in the user's room list or when no record exists for
        /// its id.
        /// </summary>
        private ChatRoomData FindChatRoom(ChatRoomUid chatRoomUid)
        {
            ChatRoomData data = null;
            var chatRoom = AppRuntime.User.ChatRooms.Find(chatRoomUid);
            if (chatRoom != null)
            {
                m_chatRooms.TryGetValue(chatRoom.Id, out data);
            }
            return data;
        }

        private bool ContainsChatRoom(ChatRoomUid chatRoomUid)
        {
            return FindChatRoom(chatRoomUid) != null;
        }

        /// <summary>
        /// Re-selecting the current room does nothing. Otherwise the message pane is reset and
        /// filled with every message loaded for that room.
        /// </summary>
        private void OpenChatRoom(ChatRoomData chatRoom)
        {
            if (m_currentChatRoom == chatRoom) return;
            LogDebug("{0}s: OpenChatRoom '{1}'", Time.time, chatRoom.ChatRoom.Uid);

            m_currentChatRoom = chatRoom;

            m_window.Rooms.OpenChatRoom(chatRoom);
            m_window.Messages.Reset(chatRoom);
            m_window.Messages.AddChatMessags(chatRoom.Messages, true);
        }

        /// <summary>
        /// Clears the room's stored messages, passing true when the room cannot be closed. Contact
        /// rooms, or any room when `force` is set, lose their record and widget; other rooms keep
        /// their entry and only have the shown messages cleared.
        /// </summary>
        private void CloseChatRoom(ChatRoomData chatRoom, bool force = false)
        {
            AppRuntime.User.ChatRooms.ClearMessages(chatRoom.ChatRoom, !chatRoom.IsClosable);
            if (chatRoom.IsClosable || force)
            {
                RemoveChatRoom(chatRoom);
            }
            else
            {
                chatRoom.ClearMessages();
            }
        }

        /// <summary>
        /// Removes the record from the sticky or non-sticky list by the same `IsSticky` test used
        /// when it was added. Clearing the current room here is what lets the `CloseChatRoom`
        /// coroutine notice that it must pick a fallback.
        /// </summary>
        private void RemoveChatRoom(ChatRoomData chatRoom)
        {
            LogDebug("{0}s: RemoveChatRoom '{1}'", Time.time, chatRoom.ChatRoom.Uid);

            if (chatRoom.IsSticky)
            {
                m_stickyChatRooms.Remove(chatRoom);
            }
            else
            {
                m_unstickyChatRooms.Remove(chatRoom);
            }
            m_chatRooms.Remove(chatRoom.ChatRoom.Id);

            if (m_currentChatRoom == chatRoom)
                m_currentChatRoom = null;

            m_window.Rooms.RemoveChatRoom(chatRoom);
        }

        private void CompleteSendChatMessage()
        {
            m_window.Messages.ResetInputField();
        }

        /// <summary>
        /// Needs at least one room to exist: sticky rooms come first, otherwise the first
        /// non-sticky room is used, and with both lists empty the list indexer throws.
        /// </summary>
        private ChatRoomData GetFallbackChatRoom()
        {
            return m_stickyChatRooms.Count > 0 ? m_stickyChatRooms[0] : m_unstickyChatRooms[0];
        }

        #endregion Data Operations

        #region Others

        /// <summary>
        /// Only records the next director and the end request; `CoMain` acts on them after any
        /// queued work.
        /// </summary>
        private void EndWith(System.Func<GameDirector> director)
        {
            NextDirector = director;
            m_ending = true;
        }

        private void LogDebug(string format, params object[] args)
        {
            if (m_enableDebug)
            {
                this.Log(format, args);
            }
        }

        /// <summary>
        /// True only when this director is the top of the app's director stack and has no director
        /// pushed over it.
        /// </summary>
        private bool IsTopDirector
        {
            get { return GameApp.Instance.DirectorStack != null && GameApp.Instance.DirectorStack.Top == this && PushDirector == null; }
        }

        private bool IsEnding
        {
            // The host is asked first, and a true result ends the screen even if `m_ending` is
            // false.
            get { return (m_host != null && m_host.End()) || m_ending; }
        }
        #endregion Others

        #region Classes

        /// <summary>
        /// Per-room state kept by the director: the user's room, the other player for contact
        /// rooms, the loaded messages and the list widget. It reaches into the director's window to
        /// keep the message pane in step.
        /// </summary>
        public class ChatRoomData : CmObject
        {
            private ChatDirector m_director;

            internal ChatRoomData(ChatDirector director, Brivabex.Users.ChatRoom chatRoom, IPlayerDetail player)
            {
                m_director = director;
                ChatRoom = chatRoom;
                Player = player;
                Messages = new List<ChatMessageData>();
            }

            public override string ToString()
            {
                return ChatRoom.Uid.ToString();
            }

            public void MarkAsRead()
            {
                AppRuntime.User.ChatRooms.MarkAsRead(ChatRoom);
            }

            /// <summary>
            /// Sender details are looked up only for user senders. Follower and liker details are
            /// filled in only for the matching content types, so the ids they need must have been
            /// part of the query passed in.
            /// </summary>
            public ChatMessageData CreateChatMessage(ChatMessage message, WaitForQuery userViews)
            {
                var sender = message.Sender.Type == ChatSenderType.User
                    ? userViews[message.Sender.UserId.Value]
                    : null;
                var data = new ChatMessageData(this, message, sender);
                switch (message.Content.Type)
                {
                    case ChatContentType.ContactFollower:
                        data.Follower = userViews[message.Content.FollowerUserId.Value];
                        break;
                    case ChatContentType.LikePlayer:
                        data.Liker = userViews[message.Content.LikeFromUserId.Value];
                        break;
                }

                return data;
            }

            /// <summary>
            /// Appends messages and then drops the oldest over the cap, removing their widgets by
            /// sequence. For example, 45 loaded plus 10 new with a cap of 50 gives 55, so the first
            /// 5 are removed.
            /// </summary>
            public void AddMessages(IEnumerable<ChatMessageData> messages)
            {
                Messages.AddRange(messages);

                var oldMessageCount = Messages.Count - (int)m_director.MaxChatMessageCount;
                if (oldMessageCount > 0)
                {
                    for (int i = 0; i < oldMessageCount; ++i)
                    {
                        var message = Messages[i];
                        m_director.m_window.Messages.RemoveMessage(message.Message.Sequence);
                    }
                    Messages.RemoveRange(0, oldMessageCount);
                }

                m_director.m_window.Messages.AddChatMessags(messages, false);
            }

            public void ClearMessages()
            {
                Messages.Clear();
                m_director.m_window.Messages.ClearMessages();
            }

            public Brivabex.Users.ChatRoom ChatRoom { get; private set; }
            public IPlayerDetail Player { get; private set; }

            public ChatRoomWidget Widget { get; set; }
            public List<ChatMessageData> Messages { get; private set; }

            /// <summary>
            /// Public and lobby team rooms are sticky and are preferred as the fallback room.
            /// </summary>
            public bool IsSticky { get { return ChatRoom.Uid.Type == ChatRoomType.Public || ChatRoom.Uid.Type == ChatRoomType.LobbyTeam; } }
            /// <summary>
            /// Only contact rooms are closable, which means only they are removed by the close
            /// action without `force`.
            /// </summary>
            public bool IsClosable { get { return ChatRoom.Uid.Type == ChatRoomType.Contact; } }
            public bool IsReadonly { get { return ChatRoom.Uid.Type == ChatRoomType.Notification; } }
            public bool IsSelected
            {
                get { return m_director.m_currentChatRoom == this; }
            }

            /// <summary>
            /// True when nothing is loaded or when the last loaded sequence is behind the fetched
            /// sequence. For example, with the last loaded at 12 and fetched at 20, it is true.
            /// </summary>
            public bool HasUnloadedMessages
            {
                get
                {
                    var lastMessage = Messages.LastOrDefault();
                    return lastMessage == null || lastMessage.Message.Sequence < ChatRoom.FetchedMessageSeq;
                }
            }
            /// <summary>
            /// Returns 0 when no messages are loaded, so loading then starts at sequence 1.
            /// </summary>
            public ulong MaxLoadedMessageSequence
            {
                get
                {
                    var lastMessage = Messages.LastOrDefault();
                    return lastMessage != null ? lastMessage.Message.Sequence : 0;
                }
            }

            /// <summary>
            /// Only world rooms have a cooldown. It is active while the time since the last world
            /// message is less than the configured duration. For example, with a 10000 ms cooldown
            /// and the last send 4 s ago, it returns true.
            /// </summary>
            public bool HasSendMessageCd
            {
                get
                {
                    if (ChatRoom.Uid.Type != ChatRoomType.World)
                    {
                        return false;
                    }
                    var value = SendMessageCdStartTime;
                    if (!value.HasValue)
                    {
                        return false;
                    }
                    return (ServerTimeHelper.UtcNow - value.Value) < SendMessageCdDuration.Value;
                }
            }

            public System.DateTime? SendMessageCdStartTime
            {
                get
                {
                    if (ChatRoom.Uid.Type != ChatRoomType.World)
                    {
                        return null;
                    }
                    return AppRuntime.User.Entity.Chat.LastWorldChatMessageTime;
                }
            }

            public System.TimeSpan? SendMessageCdDuration
            {
                get
                {
                    if (ChatRoom.Uid.Type != ChatRoomType.World)
                    {
                        return null;
                    }
                    // The config value is read as milliseconds.
                    return System.TimeSpan.FromMilliseconds(DataConfig.User.Chat.WorldChatCooldownDuration);
                }
            }
        }

        /// <summary>
        /// One loaded message, with its room, the resolved sender and the related players; its
        /// `Widget` must be set before either `MarkAs` method is called.
        /// </summary>
        public class ChatMessageData : CmObject
        {
            internal ChatMessageData(ChatRoomData room, ChatMessage message, IPlayerDetail sender)
            {
                Room = room;
                Message = message;
                Sender = sender;
                // The server timestamp is converted to local time once, when the object is built.
                Time = ServerTimeHelper.ToLocalTime(message.Timestamp);
            }

            public override string ToString()
            {
                return Message.ToString();
            }

            public void MarkAsFollowed()
            {
                Widget.FollowingMessageHandled(AppRuntime.StringTable["ContactFollowedEvent.Result.Ok"]);
            }

            public void MarkAsAccepted(bool accept)
            {
                Widget.InvitationMessageHandled(accept ? TeamInvitationStatus.Accepted : TeamInvitationStatus.Refused);
            }

            public ChatRoomData Room { get; private set; }
            public ChatMessage Message { get; private set; }
            public IPlayerDetail Sender { get; private set; }
            public bool WithDetail
            {
                // Messages in non-contact rooms are shown with details; in contact rooms they are
                // not.
                get { return Room.ChatRoom.Uid.Type != ChatRoomType.Contact; }
            }
            public System.DateTime Time { get; private set; }

            public IPlayerDetail Follower { get; internal set; }
            public IPlayerDetail Liker { get; internal set; }

            public ChatMessageItem Widget { get; set; }

            /// <summary>
            /// Valid only on a team invitation's expiry message; any other type throws. The results
            /// come from the messages currently loaded in the same room.
            /// </summary>
            public IEnumerable<ChatMessageData> SameTeamInvitations
            {
                // The query is lazy, so it reads `Room.Messages` when it is enumerated, not when
                // this getter is called.
                get
                {
                    if (Message.Content.Type != ChatContentType.TeamInvitationExpire)
                    {
                        throw new System.InvalidOperationException(Message.Content.Type.ToString());
                    }
                    // Pairs each loaded message with its `ChatMessage`, keeps only team
                    // invitations whose `LobbyTeamUid` equals this message's, and returns the
                    // message objects.
                    return from d in Room.Messages select new { d = d, m = d.Message }
                           into a
                           where a.m.Content.Type == ChatContentType.TeamInvitation &&
                                 this.Message.Content.LobbyTeamUid == a.m.Content.LobbyTeamUid
                           select a.d;
                }
            }
        }

        #endregion Classes
    }
}
