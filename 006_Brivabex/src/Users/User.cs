/*
 * Maintains one player's online session against a server. Requests built here get a sequence
 * number, wait in a sequence-keyed table and go out over the network stream; each frame, Update
 * reads incoming messages, gives every response to the request with the same sequence and runs
 * that request's handlers. Most handlers cast the response to an event and pass it to
 * TryApplyEvent, which folds it into the local UserEntity and advances the highest applied event
 * sequence. Login or Relogin must succeed first, since they create that entity, start the
 * session-token heartbeat and start notification polling. Assigning NetStream undoes this: the old
 * stream is disposed, heartbeat and polling stop and every pending request is completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Brivabex.Bundles;
using Brivabex.Network;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using Dvm;
using UnityEngine;
using Event = Brivabex.Protocol.EventSourcing.Event;
using ProtocolLoginCredentials = Brivabex.Protocol.Messages.LoginCredentials;

namespace Brivabex.Users
{
    /// <summary>
    /// Also serves as the UserEntity's context, which routes the entity's log calls into this
    /// component's logging.
    /// </summary>
    class User : CmBehaviour, UserEntity.IContext
    {
        /// <summary>
        /// Inspector switch for this class's LogDebug helper only; debug lines the entity sends
        /// through UserEntity.IContext.LogDebug are written whether or not it is set.
        /// </summary>
        [SerializeField]
        bool m_enableDebug;
        
        /// <summary>
        /// Raised when the heartbeat reports an invalid token or a NewLogin notification shows this
        /// session was replaced; Start subscribes Event_OnSessionExpired, which drops the stream
        /// and shows a popup.
        /// </summary>
        public event Action OnSessionExpired;

        Server m_server;
        /// <summary>
        /// Null while disconnected; Update, Request.Send and the notification loop all check it
        /// (directly or through NetStream) before using it.
        /// </summary>
        INetStream m_netStream;
        /// <summary>
        /// Pending requests keyed by sequence. SortedList keeps values in ascending sequence order,
        /// so the timeout sweep meets the oldest request first. Entries leave only through
        /// Request.Complete or the NetStream setter.
        /// </summary>
        readonly SortedList<uint, Request> m_requests = new SortedList<uint, Request>();
        /// <summary>
        /// Last sequence handed out; requests pre-increment it, so the first request gets 1 and
        /// each later one the next number.
        /// </summary>
        uint m_requestSequence;
        /// <summary>
        /// The single outstanding blocking request, or null. While it is set, CreateRequest refuses
        /// any new blocking request other than login and relogin, and Requesting reports true.
        /// </summary>
        Request m_blockingRequest;
        /// <summary>
        /// Null until the first successful Login; every event handler and the notification loop
        /// read it, so they need a completed login.
        /// </summary>
        UserEntity m_entity;
        /// <summary>
        /// Highest event sequence applied to m_entity. It starts from the login snapshot, rises in
        /// TryApplyEvent and is sent in ReloginUser, whose ack may carry MissedEvents to apply on
        /// top of it.
        /// </summary>
        ulong m_entitySequence;
        /// <summary>
        /// Token from the login ack; Relogin sends it back together with the user id.
        /// </summary>
        string m_sessionToken;
        FileDownloader m_fileDownloader;
        /// <summary>
        /// Handle of the running notification loop, kept so StartFetchNotifications and the
        /// NetStream setter can stop it before another starts.
        /// </summary>
        Coroutine m_notificationCoroutine;
        UserViewQuery m_userViewQuery;
        /// <summary>
        /// The chat tables are created at each successful Login with this object as their owner and
        /// are disposed in OnDispose.
        /// </summary>
        ChatRoomTable m_chatRooms;
        ChatMessageTable m_chatMessages;
        Db m_db;

        /// <summary>
        /// Loads the User prefab, clones it under the GameApp object and binds the server. No
        /// stream is attached here, so NetStream must be assigned before any request can reach the
        /// network.
        /// </summary>
        static public User Create(Server server)
        {
            var assetBundle = App.AppRuntime.AssetDepot.Load<User>("Prefabs/User/User.prefab");
            var user = Instantiate(assetBundle.Asset, App.GameApp.Instance.gameObject.transform);
            user.name = "User";
            user.m_server = server;
            
            return user;
        }

        /// <summary>
        /// Subscribes the built-in expiry handler and starts the timeout sweep one second after
        /// start, repeating every second. InvokeRepeating finds the method by its string name, so
        /// renaming CompleteTimeoutRequests would stop the sweep from being found.
        /// </summary>
        void Start()
        {
            OnSessionExpired += Event_OnSessionExpired;
            InvokeRepeating("CompleteTimeoutRequests", 1f, 1f);
        }

        #region Dispose

        /// <summary>
        /// Releases the stream and both chat tables before the base class disposes the rest.
        /// </summary>
        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_netStream);
            DisposableObject.SafeDispose(ref m_chatRooms);
            DisposableObject.SafeDispose(ref m_chatMessages);
            base.OnDispose();
        }

        #endregion

        #region Login/Relogin

        /// <summary>
        /// Sends a blocking LoginUser, which is exempt from the one-blocking-request rule. On an Ok
        /// ack this handler builds session state and syncs the clock; any other result is left to
        /// handlers the caller attaches to the returned request.
        /// </summary>
        public IRequest Login(ProtocolLoginCredentials credentials, string deviceId, string appVersion, uint abVersion)
        {
            var loginUser = new LoginUser
            {
                LoginCredentials = credentials,
                DeviceInfo = new DeviceInfo
                {
                    DeviceId = deviceId,
                    AppVersion = appVersion,
                    AbVersion = abVersion,
                }
            };
            
            // CPU and GPU names are added only while the ReportDeviceInfo preference is on.
            // OnFirstLoginComplete turns it off and saves it after a successful login, so they go
            // out once until the preference is set again.
            if (App.AppRuntime.Preferences.Device.ReportDeviceInfo.Value)
            {
                loginUser.DeviceInfo.Cpu = AndroidHelper.GetCPU();
                loginUser.DeviceInfo.Gpu = SystemInfo.graphicsDeviceName;
            }

            var request = CreateRequest(loginUser, blocking: true);
            
            request.OnResponseReceived += () =>
            {
                var ack = (LoginUserAck)(request.ResponseMessage);
                if (ack.R == LoginUserAck.Result.Ok)
                {
                    // A dev CDN address in the ack replaces the object storage base URL before any
                    // session state is built.
                    if (ack.DevCdnAddress != null)
                    {
                        DataConfig.User.ObjectStorage.CdnBaseUrl = ack.DevCdnAddress;
                    }
                    OnFirstLoginComplete(ack);

                    // Adds half the round trip to the server timestamp to estimate the server
                    // clock at arrival: timestamp 1,000,000 and 300 elapsed gives 1,000,150.
                    // ElapsedMilliseconds is final here because Receive completes the request,
                    // stopping its stopwatch, before handlers run.
                    OnLoginComplete(ack.ServerTimestamp + request.ElapsedMilliseconds / 2);
                }
            };

            return request;
        }

        /// <summary>
        /// Builds per-session state from the login ack: the token, the entity from the snapshot
        /// with this object as context, the starting event sequence, the components on this prefab
        /// and the chat tables. It also registers ProcessNotification with the entity's
        /// notifications. It runs on every Ok login, so a repeated login replaces the entity and
        /// tables.
        /// </summary>
        void OnFirstLoginComplete(LoginUserAck ack)
        {
            m_sessionToken = ack.SessionToken;
            m_entity = new UserEntity(ack.UserSnapshot, this);
            // Events after login must continue from the snapshot's sequence; with a snapshot at
            // 57, TryApplyEvent expects 58 next.
            m_entitySequence = ack.UserSnapshot.Sequence;

            m_userViewQuery = GetComponent<UserViewQuery>();
            m_userViewQuery.Initialize();
            m_db = GetComponent<Db>();
            m_chatRooms = new ChatRoomTable(this);
            m_chatMessages = new ChatMessageTable(this);

            m_fileDownloader = GetComponent<FileDownloader>();

            m_entity.Notifications.RegisterProcessor(
                new NotificationsContext.NotificationProcessor(ProcessNotification));

            if (App.AppRuntime.Preferences.Device.ReportDeviceInfo.Value)
            {
                App.AppRuntime.Preferences.Device.ReportDeviceInfo.Value = false;
                App.AppRuntime.Preferences.Save();
            }
        }

        /// <summary>
        /// Resumes a session over a new stream using the stored user id, token and last applied
        /// event sequence. It throws if no login has ever succeeded. Like Login it is blocking but
        /// may be issued while another blocking request is pending.
        /// </summary>
        public IRequest Relogin()
        {
            if (m_entity == null)
            {
                throw new InvalidOperationException("Must login before relogin");
            }

            var request = CreateRequest(new ReloginUser
            {
                UserId = m_entity.UserId,
                SessionToken = m_sessionToken,
                EntitySequence = m_entitySequence,
                Platform = App.AppRuntime.Platform.Id,
                AppVersion = Application.version,
                AbVersion = App.AppRuntime.LocalManifestVersion,
            }, blocking: true);
            
            request.OnResponseReceived += () =>
            {
                var ack = (ReloginUserAck)(request.ResponseMessage);
                if (ack.R == ReloginUserAck.Result.Ok)
                {
                    // Apply missed events
                    if (ack.MissedEvents != null)
                    {
                        // Missed events are applied in order. Any exception from deserializing or
                        // applying one stops the loop and leaves the rest unapplied. A message
                        // that is not an Event becomes null through the as-cast, TryApplyEvent
                        // then throws on it, and it ends up in the same catch.
                        var deserializeFailed = false;
                        foreach (var serializedMsg in ack.MissedEvents)
                        {
                            try
                            {
                                var msg = ProtocolMessages.Serializers.Deserialize(serializedMsg);
                                var ev = msg as Event;
                                TryApplyEvent(ev);
                            }
                            catch (Exception e)
                            {
                                LogError("Failed to deserialize message {0}. Exception: {1}", serializedMsg, e);
                                deserializeFailed = true;
                                break;
                            }
                        }
                        
                        // Rewriting the result makes handlers attached after this one see the
                        // relogin as failed; this handler was attached first, and it still goes on
                        // to OnLoginComplete.
                        if (deserializeFailed)
                        {
                            ack.R = ReloginUserAck.Result.InvalidRequest;
                        }
                    }
                    
                    OnLoginComplete(ack.ServerTimestamp + request.ElapsedMilliseconds / 2);
                }
                else
                {
                  // A rejected relogin drops the stream, which completes all pending requests and
                  // stops heartbeat and polling.
                  NetStream = null;
                }
            };
            return request;
        }

        /// <summary>
        /// Shared end of login and relogin. It stores the offset between the estimated server time
        /// and the local UTC timestamp; for example, a server estimate of 5,000 against a local
        /// 4,200 stores 800. Then it starts the heartbeat and restarts notification polling.
        /// </summary>
        void OnLoginComplete(long serverTimestamp)
        {
            ServerTimeHelper.SetClientStatus(serverTimestamp
                                             - ServerTimeHelper.ToTimestamp(DateTime.UtcNow));
            Log("Login complete #{0}", m_entity.UserId);

            // Heartbeat called by name every OnlineHeartbeatInterval, with a first wait of the
            // same length; only the NetStream setter cancels it.
            InvokeRepeating(
                "ValidateSessionToken",
                (float)DataConfig.User.OnlineHeartbeatInterval.TotalSeconds,
                (float)DataConfig.User.OnlineHeartbeatInterval.TotalSeconds);

            // Fetch notifications polling
            StartFetchNotifications();
        }
        #endregion

        #region ValidateSessionToken

        /// <summary>
        /// Non-blocking by default, so the heartbeat can run while a blocking request is pending;
        /// it then falls under the timeout sweep and may complete with no response. A non-Ok result
        /// drops the stream and raises OnSessionExpired. An Ok result is applied as an event, and
        /// the clock offset is refreshed with the same half-round-trip estimate as login.
        /// </summary>
        public IRequest ValidateSessionToken(bool blocking = false)
        {
            var request = CreateRequest(new ValidateSessionToken(), blocking);
            request.OnResponseReceived += () =>
            {
                var response = (SessionTokenValidatedEvent)request.ResponseMessage;
                if (response.R != SessionTokenValidatedEvent.Result.Ok)
                {
                    NetStream = null;
                    if (OnSessionExpired != null)
                    {
                        OnSessionExpired();
                    }
                }
                else
                {
                    TryApplyEvent(response);
                    ServerTimeHelper.SetClientStatus(response.Timestamp
                        + request.ElapsedMilliseconds / 2
                        - ServerTimeHelper.ToTimestamp(DateTime.UtcNow));
                }
            };
            return request;
        }
        /// <summary>
        /// Parameterless overload because InvokeRepeating can only call methods that take no
        /// parameters.
        /// </summary>
        void ValidateSessionToken()
        {
            ValidateSessionToken(false);
        }

        #endregion
        /// <summary>
        /// Drops the stream and shows a popup whose button resets the whole app. When the heartbeat
        /// path already dropped the stream, the setter finds no stream to dispose and only clears
        /// the empty request table again.
        /// </summary>
        private void Event_OnSessionExpired()
        {
            NetStream = null;

            MessageBox.Show(App.AppRuntime.StringTable["User.SessionExpired"], PopupBox.Button.Ok,
                (i) => { App.GameApp.Instance.Reset(); }, null, true);
        }

        #region User RPC/Event Methods

        /// <summary>
        /// Pattern for the RPC methods below: a blocking request whose handler casts the response
        /// to the expected event and applies it. The cast throws if the server answers with another
        /// type. A response that failed to deserialize reaches the handler as null, and
        /// TryApplyEvent throws on it.
        /// </summary>
        public IRequest ChangePlayerName(ChangePlayerName req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((PlayerNameChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest ChangeUserIcon(ChangeUserIcon req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((UserIconChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest ChangeSignature(ChangeSignature req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((SignatureChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest ChangeGender(ChangeGender req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((GenderChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest ChangeLocation(ChangeLocation req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LocationChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest ChangeSystemIconId(ChangeSystemIconId req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((SystemIconIdChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// Has no handler, so the caller reads ResponseMessage itself; the caller decides on
        /// blocking, and with blocking false the query is sent at once and may be completed by the
        /// timeout sweep.
        /// </summary>
        public IRequest QueryUserViews(QueryUserViews req, bool blocking)
        {
            var request = CreateRequest(req, blocking: blocking);
            return request;
        }

        public IRequest SignIn(SignIn req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((SignedInEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest BuyCharacter(BuyCharacter req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((CharacterBoughtEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest SaveCharacterSkin(SaveCharacterSkin req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((CharacterSkinSavedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest BuyCharacterSkin(BuyCharacterSkin req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((CharacterSkinBoughtEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UpdateDefaultCharacter(UpdateDefaultCharacter req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((DefaultCharacterUpdatedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UnlockAllCharacters()
        {
            var request = CreateRequest(new UnlockAllCharacters(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((AllCharactersUnlockedEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        /// <summary>
        /// The three flags are nullable and default to false; whatever is passed, null included,
        /// goes into the request unchanged.
        /// </summary>
        public IRequest ResetBattleTutorialProgress(
            bool? completeCat = false, bool? completeMouse = false, bool? complete3v3 = false)
        {
            var request = CreateRequest(
        
                new ResetBattleTutorialProgress
                {
                    CompleteCat = completeCat,
                    CompleteMouse = completeMouse,
                    Complete3v3 = complete3v3,
                }, blocking: true);
                
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((BattleTutorialProgressResetEvent)(request.ResponseMessage));
            };
            
            return request;
        }

        /// <summary>
        /// Each amount is nullable and is forwarded as given, so a null amount stays unset in the
        /// request.
        /// </summary>
        public IRequest IncreaseResources(uint? gold, uint? diamond, uint? exp)
        {
            var request = CreateRequest(

                new IncreaseResources
                {
                    Gold = gold,
                    Diamond = diamond,
                    Exp = exp,
                }, blocking: true);

            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ResourcesIncreasedEvent)(request.ResponseMessage));
            };

            return request;
        }

        /// <summary>
        /// The dev-named requests from here on follow the same blocking cast-and-apply pattern,
        /// each expecting its own event type.
        /// </summary>
        public IRequest IncreaseDevItems(IncreaseDevItems msg)
        {
            var request = CreateRequest(msg, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((DevItemsIncreasedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest SetLadderTier(SetLadderTier msg)
        {
            var request = CreateRequest(msg, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LadderTierSetEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest SetSignInDay(SetSignInDay msg)
        {
            var request = CreateRequest(msg, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((SignInDaySetEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest DevResetEveryDayMission(DevResetEveryDayMission msg)
        {
            var request = CreateRequest(msg, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((DevEveryDayMissionResetEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest SetEveryDayMission(SetEveryDayMission msg)
        {
            var request = CreateRequest(msg, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((EveryDayMissionSetEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest DevUnlockAllRunes(DevUnlockAllRunes msg)
        {
            var request = CreateRequest(msg, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((DevAllRunesUnlockedEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        public IRequest ApplySinglePlayerBattle(ApplySinglePlayerBattle message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((SinglePlayerBattleAppliedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// A null preference is forwarded unset rather than replaced with a default.
        /// </summary>
        public IRequest ApplyTeamBattle(BattleCharacterPref? battleCharacterPref = null)
        {
            var request = CreateRequest(
                new ApplyTeamBattle { BattleCharacterPref = battleCharacterPref}, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((TeamBattleAppliedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest StartLobbyBattle(StartLobbyBattle message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyBattleStartedEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        /// <summary>
        /// force maps straight onto ForceAbort; the default false sends a plain abort.
        /// </summary>
        public IRequest AbortLobbyBattle(bool force = false)
        {
            var request = CreateRequest(new AbortLobbyBattle { ForceAbort = force }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyBattleAbortedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest CompleteLobbyBattle()
        {
            var request = CreateRequest(new CompleteLobbyBattle(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyBattleCompletedEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        public IRequest SaveBattleLayout(string layout)
        {
            var request = CreateRequest(new SaveBattleLayout { Layout = layout }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((BattleLayoutSavedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest SaveBattleTutorialProgress(SaveBattleTutorialProgress message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((BattleTutorialProgressSavedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest LaunchLobbyTeam(LaunchLobbyTeam message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamLaunchedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest DismissLobbyTeam()
        {
            var request = CreateRequest(new DismissLobbyTeam(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamDismissedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest JoinLobbyTeam(JoinLobbyTeam message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamJoinedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest LeaveLobbyTeam()
        {
            var request = CreateRequest(new LeaveLobbyTeam(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamLeftEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        /// <summary>
        /// Blocking is optional so the status can be refreshed without taking the blocking slot;
        /// with blocking false it is sent immediately and is subject to the timeout sweep.
        /// </summary>
        public IRequest UpdateLobbyTeamStatus(bool blocking = true)
        {
            var request = CreateRequest(new UpdateLobbyTeamStatus(), blocking: blocking);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamStatusUpdatedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// ToArray snapshots the members when the call is made, so later changes to the source
        /// collection do not affect the request; a null sequence throws here.
        /// </summary>
        public IRequest ExchangeLobbyTeamMemberPrefs(IEnumerable<ChangeLobbyTeamMemberPrefs.TeamSlot> members, bool blocking = true)
        {
            var request = CreateRequest(
                new ExchangeLobbyTeamMemberPrefs { Members = members.ToArray()}, blocking: blocking);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamMemberPrefsExchangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest InviteLobbyTeamMember(ulong userId, BattleTeamPref battleTeamPref, BattleCharacterPref battleCharacterPref, uint positionOrder)
        {
            var request = CreateRequest(new InviteLobbyTeamMember { UserId = userId, BattleTeamPref = battleTeamPref,
                BattleCharacterPref = battleCharacterPref,
                PositionOrder = positionOrder}, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamMemberInvitedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest KickLobbyTeamMember(ulong userId)
        {
            var request = CreateRequest(new KickLobbyTeamMember { UserId = userId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyTeamMemberKickedEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        public IRequest ChangeInBattleView(bool inBattleView)
        {
            var request = CreateRequest(new ChangeInBattleView { InBattleView = inBattleView }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((InBattleViewChangedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// The server answers with the same LobbyBattleCompletedEvent type as CompleteLobbyBattle,
        /// so both paths update the entity through the same event.
        /// </summary>
        public IRequest CompleteNewbieBattle(GameResult gameresult)
        {
            var request = CreateRequest(new CompleteNewbieBattle { GameResult = gameresult }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((LobbyBattleCompletedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest SendWorldInvitation()
        {
            var request = CreateRequest(new SendWorldInvitation(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((WorldInvitationSentEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest LikeBattlePlayer(LikeBattlePlayer message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((BattlePlayerLikedEvent)(request.ResponseMessage));
            };
            return request;
        }

        #endregion

        #region  User Invitation

        public IRequest WithdrawUserInvitation(ulong userId)
        {
            var request = CreateRequest(new WithdrawUserInvitation { UserId = userId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((UserInvitationWithdrewEvent)(request.ResponseMessage));
            };
            return request;
        }
        
        #endregion
        
        #region Chat
        public IRequest SendChatMessage(SendChatMessage message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
              TryApplyEvent((ChatMessageSentEvent) request.ResponseMessage);
            };
            return request;
        }
        /// <summary>
        /// No blocking argument is given, so CreateRequest's default applies and this fetch is
        /// blocking: it throws while another blocking request is outstanding and is never timed out
        /// by the sweep.
        /// </summary>
        public IRequest FetchChatMessages(ulong chatRoomId, uint maxMessageCount, ulong startMessageSequnce)
        {
            var request = CreateRequest(
                new FetchChatMessages
                {
                    ChatRoomId = chatRoomId,
                    MaxMessageCount = maxMessageCount,
                    StartMessageSequence = startMessageSequnce
                });

            request.OnResponseReceived += () =>
            {
              TryApplyEvent((ChatMessagesFetchedEvent) request.ResponseMessage);
            };
            
            return request;
        }

        public IRequest AttachChatRoom(AttachChatRoom message)
        {
            var request = CreateRequest(message, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ChatRoomAttachedEvent) request.ResponseMessage);
            };
            
            return request;
        }
        
        public IRequest DetachChatRoom(ulong chatRoomId)
        {
            var request = CreateRequest(new DetachChatRoom{ ChatRoomId = chatRoomId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ChatRoomDetachedEvent) request.ResponseMessage);
            };
            
            return request;
        }

        public IRequest JoinWorldChatRoom()
        {
            var request = CreateRequest(new JoinWorldChatRoom(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((WorldChatRoomJoinedEvent) request.ResponseMessage);
            };
            
            return request;
        }
        #endregion

        #region Rankings
        /// <summary>
        /// Has no handler; the caller reads the ranking answer from ResponseMessage.
        /// </summary>
        public IRequest QueryTopWorldRankings(WorldRankingType type, WorldRankingTime time, uint count, bool blocking = true)
        {
            var request = CreateRequest(new QueryTopWorldRankings { Type = type, Time = time, TopCount = count }, blocking: blocking);
            return request;
        }
        
        public IRequest AcquireBestPlayerReward()
        {
            var request = CreateRequest(new AcquireBestPlayerReward(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((BestPlayerRewardAcquiredEvent) request.ResponseMessage);
            };
            return request;
        }
        #endregion

        #region Object Storage

        /// <summary>
        /// Relies on CreateRequest's default, so manifest creation is a blocking request.
        /// </summary>
        public IRequest CreateObjectStorageManifest(CreateObjectStorageManifest req)
        {
            var request = CreateRequest(req);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ObjectStorageManifestCreatedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// Also blocking by default, so chunks go one at a time: the next upload throws in
        /// CreateRequest until the previous response has arrived or the stream is reset.
        /// </summary>
        public IRequest UploadObjectStorageChunk(UploadObjectStorageChunk req)
        {
            var request = CreateRequest(req);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ObjectStorageChunkUploadedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UpdateObjectStorageStatus(UpdateObjectStorageStatus req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ObjectStorageStatusUpdatedEvent)(request.ResponseMessage));
            };
            return request;
        }
        #endregion

        #region Contact

        public IRequest FollowContact(ulong userId)
        {
            var request = CreateRequest(new FollowContact { UserId = userId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ContactFollowedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UnfollowContact(ulong userId)
        {
            var request = CreateRequest(new UnfollowContact { UserId = userId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ContactUnfollowedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest BlockContact(ulong userId)
        {
            var request = CreateRequest(new BlockContact { UserId = userId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ContactBlockedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UnblockContact(ulong userId)
        {
            var request = CreateRequest(new UnblockContact { UserId = userId }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ContactUnblockedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// The flags choose which parts of the contact data the server refreshes.
        /// ProcessNotification calls this non-blocking with only the parts a notification affects.
        /// </summary>
        public IRequest UpdateContacts(
            bool updateFollowers = true, bool updateFollowerCount = true, bool updateLikedCount = true, bool blocking = true)
        {
            var request = CreateRequest(
                new UpdateContacts
                {
                    UpdateFollowers = updateFollowers,
                    UpdateFollowerCount = updateFollowerCount,
                    UpdateLikedCount = updateLikedCount
                }, blocking: blocking);

            request.OnResponseReceived += () =>
            {
                TryApplyEvent((ContactsUpdatedEvent)(request.ResponseMessage));
            };
            return request;
        }

        /// <summary>
        /// Blocking by default with no handler; the caller reads the follower list from
        /// ResponseMessage.
        /// </summary>
        public IRequest QueryContactFollowers()
        {
            var request = CreateRequest(new QueryContactFollowers());
            return request;
        }
        #endregion

        #region Notification

        /// <summary>
        /// Stopping first guarantees a single polling loop even when a relogin arrives while one is
        /// still running.
        /// </summary>
        void StartFetchNotifications()
        {
            StopFetchNotifications();
            m_notificationCoroutine = StartCoroutine(CoFetchNotifications());
        }

        void StopFetchNotifications()
        {
            if (m_notificationCoroutine != null)
            {
                StopCoroutine(m_notificationCoroutine);
                m_notificationCoroutine = null;
            }
        }

        /// <summary>
        /// Polls while a stream is attached. It asks for the server's newest notification sequence,
        /// fetches from the local maximum when the server is ahead and applies the result as an
        /// event. Requests that time out or are completed by a stream reset resume the loop with a
        /// null response, which counts as not fetched.
        /// </summary>
        IEnumerator CoFetchNotifications()
        {
            var waitForRetry = new WaitForSeconds(1.0f);
            while (NetStream != null)
            {
                // Non-blocking with the polling flag, so it is sent at once, never collides with a
                // blocking request and times out after PollingRequestTimeoutSeconds instead of the
                // normal limit.
                var req1 = CreateRequest(
                    new QueryNotificationSequence
                    {
                        NotificationSequence = m_entity.Notifications.MaxNotificationSequence,
                    }, false, true);
                yield return new WaitForRequest(req1);

                var fetched = false;
                var res1 = req1.ResponseMessage as QueryNotificationSequenceAck;
                if (res1 != null && res1.R == QueryNotificationSequenceAck.Result.Ok)
                {
                    LogDebug("QueryNotificationSequence complete: Seq {0} vs {1}",
                        res1.NotificationSequence, m_entity.Notifications.MaxNotificationSequence);
                    // Example: local maximum 40, server reports 43, so a fetch starting at 40 is
                    // sent; a server report of 40 or less skips the fetch.
                    if (res1.NotificationSequence > m_entity.Notifications.MaxNotificationSequence)
                    {
                        var req2 = CreateRequest(
                            new FetchNotifications
                            {
                                StartNotificationSequence = m_entity.Notifications.MaxNotificationSequence
                            }, false);
                        yield return new WaitForRequest(req2);

                        var res2 = req2.ResponseMessage as NotificationsFetchedEvent;
                        if (res2 != null && res2.R == NotificationsFetchedEvent.Result.Ok)
                        {
                            TryApplyEvent(res2);
                            fetched = true;
                            LogDebug("FetchNotifications complete: Seq {0} vs {1}",
                                res1.NotificationSequence, m_entity.Notifications.MaxNotificationSequence);
                        }
                    }
                }

                // The one-second pause applies only when nothing was applied; after a successful
                // fetch the loop asks again right away in case more arrived meanwhile.
                if (!fetched)
                {
                    yield return waitForRetry;
                }
            }
        }

        /// <summary>
        /// Handler the entity calls for each notification; it only issues follow-up requests or
        /// raises expiry, and returns false in every branch.
        /// </summary>
        bool ProcessNotification(ulong sequence, Message message)
        {
            if (message is NotifyNewFollower)
            {
              var newFollower = (NotifyNewFollower) message;

              // Update contact data
              var contact = m_entity.Contacts.FindContact(
                newFollower.UserId, c => c.IsFollowing && !c.IsFollowed);
              // Non-blocking, so this call cannot throw because a user-initiated blocking request
              // is pending.
              UpdateContacts(
                updateFollowers: contact != null, updateFollowerCount: true, updateLikedCount: false, blocking: false);
            }
            else if (message is NotifyPlayerLikeUpdate)
            {
                var notify = (NotifyPlayerLikeUpdate)message;
                // Likes for other players are ignored; only a change to this user's own count
                // triggers a refresh.
                if (notify.UserId == m_entity.UserId)
                {
                    UpdateContacts(updateFollowers: false, updateFollowerCount: false, updateLikedCount: true, blocking: false);
                }
            }
            else if (message is NotifyNewLogin)
            {
                // Multi-login check
                var notify = (NotifyNewLogin)message;
                // Another login took over this session when the new token differs from the
                // channel's current token while the notification's previous token equals it; a
                // notification about this very login matches neither condition.
                if (notify.SessionToken != m_entity.Channel.SessionToken &&
                    notify.LastSessionToken == m_entity.Channel.SessionToken)
                {
                    if (OnSessionExpired != null)
                    {
                        OnSessionExpired();
                    }
                }
            }

            return false;
        }
        #endregion

        #region Mission

        public IRequest ResetEveryDayMission()
        {
            var request = CreateRequest(new ResetEveryDayMission(), blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((EveryDayMissionResetEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest RefreshEveryDayMission(RefreshEveryDayMission req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((EveryDayMissionRefreshedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest AcquireEveryDayMissionReward(AcquireEveryDayMissionReward req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((EveryDayMissionRewardAcquiredEvent)(request.ResponseMessage));
            };
            return request;
        }

        #endregion
        
        #region Treasure
        
        public IRequest StartOpenTreasure(uint slotIndex)
        {
            var request = CreateRequest(new StartOpenTreasure { SlotIndex = slotIndex }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((TreasureOpenStartedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest CompleteOpenTreasure(uint slotIndex, bool useDiamonds)
        {
            var request = CreateRequest(
                new CompleteOpenTreasure { SlotIndex = slotIndex, UseDiamonds = useDiamonds }, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((TreasureOpenCompletedEvent)(request.ResponseMessage));
            };
            return request;
        }
        #endregion

        #region GSM

        /// <summary>
        /// Wraps the single step log in a one-item list, and sends it non-blocking so logging never
        /// waits on, or is refused by, an outstanding blocking request.
        /// </summary>
        public IRequest StepLog(StepLog stepLog)
        {
            var stepLogs = new List<StepLog>();
            stepLogs.Add(stepLog);
            var request = CreateRequest(new AddStepLogs {StepLogs= stepLogs}, blocking: false);
            return request;
        }

        #endregion

        #region Rune

        public IRequest BuyRunePage(BuyRunePage req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((RunePageBoughtEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UnlockRune(UnlockRune req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((RuneUnlockedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UpgradeRune(UpgradeRune req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((RuneUpgradedEvent)(request.ResponseMessage));
            };
            return request;
        }

        public IRequest UpdateRunePage(UpdateRunePage req)
        {
            var request = CreateRequest(req, blocking: true);
            request.OnResponseReceived += () =>
            {
                TryApplyEvent((RunePageUpdatedEvent)(request.ResponseMessage));
            };
            return request;
        }
        #endregion

        #region Announcement

        /// <summary>
        /// Blocking with no handler; the caller reads the announcement from ResponseMessage.
        /// </summary>
        public IRequest QueryAnnouncement()
        {
            return CreateRequest(new QueryAnnouncement(), blocking: true);
        }
        #endregion
        #region Feedback

        /// <summary>
        /// Reads Entity.UserId, so it needs a completed login; there is no handler, the result is
        /// left in ResponseMessage.
        /// </summary>
        public IRequest CreateUserFeedback(string content, string qq, string mobilePhone, string weixin)
        {
            var req = new CreateUserFeedback
            {
                UserId = Entity.UserId,
                FeedbackContent = content,
                QQ = qq,
                MobilePhone =mobilePhone,
                Weixin = weixin,
            };
            var request = CreateRequest(req, blocking: true);
            return request;
        }

        #endregion

        #region Request

        /// <summary>
        /// Only entry point that constructs requests, enforcing one outstanding blocking request at
        /// a time; LoginUser and ReloginUser pass even when one is set and then take over the
        /// blocking slot.
        /// </summary>
        Request CreateRequest(Message message, bool blocking = true, bool polling = false)
        {
            if (blocking && m_blockingRequest != null && !IsLoginRequest(message))
            {
                throw new InvalidOperationException("Cannot send next request before last response received");
            }

            return new Request(this, message, blocking, polling);
        }

        static bool IsLoginRequest(Message message)
        {
            return message is LoginUser || message is ReloginUser;
        }

        /// <summary>
        /// One in-flight call: it owns its sequence, its entry in the owner's table, a round-trip
        /// stopwatch and the decoded response. Completing it leaves the table and frees the
        /// blocking slot.
        /// </summary>
        class Request : IRequest
        {
            /// <summary>
            /// Restarted on each Send and stopped in Complete, so ElapsedMilliseconds measures the
            /// round trip and IsTimeout measures time since sending.
            /// </summary>
            readonly Stopwatch m_stopwatch = new Stopwatch();

            public Request(User user, Message request, bool blocking, bool polling)
            {
                User = user;
                RequestMessage = request;
                // Pre-incrementing the shared counter gives each request the next sequence before
                // it is used as the table key.
                RequestSequence = ++User.m_requestSequence;
                IsBlocking = blocking;
                IsPolling = polling;

                user.m_requests.Add(RequestSequence, this);
                // Blocking requests are registered and take the blocking slot but are not sent by
                // the constructor, so Send must still be called on them; non-blocking requests go
                // out at once.
                if (blocking)
                {
                    user.m_blockingRequest = this;
                }
                else
                {
                    Send();
                }
            }

            #region IRequest

            public event Action OnRequestSent;
            public event Action OnResponseReceived;
            #endregion

            #region Properties

            public User User { get; private set; }
            public Message RequestMessage { get; private set; }
            public uint RequestSequence { get; private set; }
            public Dvm.Message ResponseMessage { get; private set; }
            public bool IsCompleted { get; private set; }
            public bool IsBlocking { get; private set; }
            public bool IsPolling { get; private set; }

            #endregion
            public override string ToString()
            {
                return string.Format("{0}(#{1}, {2})", GetType().Name, RequestSequence, RequestMessage.GetType().Name);
            }
            /// <summary>
            /// Wraps the protocol message with this request's sequence so the response can be
            /// matched in Update, then raises OnRequestSent.
            /// </summary>
            public void Send()
            {
                Assert(User.m_requests.Count > 0);
                // Without a connected stream the request stays pending and unsent; its stopwatch
                // is not started, so IsTimeout stays false and the sweep does not remove it.
                if (User.m_netStream == null || !User.m_netStream.Connected)
                {
                    return;
                }
                
                m_stopwatch.Reset();
                m_stopwatch.Start();
                User.m_netStream.Send(new RequestMessage
                {
                    Sequence = RequestSequence,
                    Message = RequestMessage.BasicMessage
                });

                User.LogDebug("Send request #{0} {1}", RequestSequence, RequestMessage.GetType().Name);

                if (OnRequestSent != null) { OnRequestSent(); }
            }

            /// <summary>
            /// Completes the request first, so handlers see ElapsedMilliseconds frozen at the round
            /// trip and a free blocking slot for a follow-up call. Then it decodes the inner
            /// message and raises OnResponseReceived.
            /// </summary>
            public void Receive(ResponseMessage response)
            {
                Complete();

                try
                {
                    // On failure ResponseMessage stays null and handlers still run, so each
                    // handler meets the null.
                    ResponseMessage = ProtocolMessages.Serializers.Deserialize(response.Message);
                }
                catch (Exception e)
                {
                    User.LogError("Failed to deserialize message {0}. Exception: {1}", response.Message, e);
                }

                if (OnResponseReceived != null) { OnResponseReceived(); }

                User.LogDebug("Received response #{0} {1} -> {2}", 
                    RequestSequence, RequestMessage.GetType().Name,
                    ResponseMessage == null ? null : ResponseMessage.GetType().Name);
            }

            /// <summary>
            /// Idempotent: a second call returns early, so a request that a sweep or stream reset
            /// already completed is not removed twice.
            /// </summary>
            public void Complete()
            {
                if (IsCompleted) { return; }

                // The slot is cleared only if this request holds it; a newer login request that
                // replaced it keeps the slot.
                if (User.m_blockingRequest == this) { User.m_blockingRequest = null; }
                Assert(User.m_requests.Count > 0);
                User.m_requests.Remove(RequestSequence);
                IsCompleted = true;
                m_stopwatch.Stop();
            }

            /// <summary>
            /// Re-registers under a fresh sequence and takes the blocking slot without sending, so
            /// Send must follow. A late response carrying the old sequence no longer matches and
            /// goes to Update's unexpected-response path.
            /// </summary>
            public void Retry()
            {
                IsCompleted = false;
                RequestSequence = ++User.m_requestSequence;
                User.m_blockingRequest = this;
                User.m_requests.Add(RequestSequence, this);
            }
            
            void Assert(bool condition, string msg = null)
            {
                if (!condition)
                {
                    throw new InvalidOperationException(msg ?? "Assert");
                }
            }

            public long ElapsedMilliseconds
            {
                get { return m_stopwatch.ElapsedMilliseconds; }
            }

            /// <summary>
            /// Polling requests use PollingRequestTimeoutSeconds and all others
            /// RequestTimeoutSeconds; the comparison is a strict greater-than on seconds since the
            /// last Send.
            /// </summary>
            public bool IsTimeout
            {
                get
                {
                    var maxTimeoutSeconds =
                        IsPolling ? App.AppRuntime.ClientConfig.PollingRequestTimeoutSeconds : App.AppRuntime.ClientConfig.RequestTimeoutSeconds;
                    return m_stopwatch.Elapsed.TotalSeconds > maxTimeoutSeconds;
                }
            }
        }

        /// <summary>
        /// Coroutine wait that resumes once the request is completed, whether by a response, the
        /// timeout sweep or a stream reset.
        /// </summary>
        private class WaitForRequest : CustomYieldInstruction
        {
            IRequest m_request;

            public WaitForRequest(IRequest request)
            {
                m_request = request;
            }

            public override bool keepWaiting
            {
                get
                {
                    return !m_request.IsCompleted;
                }
            }
        }
        #endregion

        #region MessageProcessor
        /// <summary>
        /// Applies only events with a positive sequence; sequence 0 is skipped. An out-of-order
        /// event is logged but still applied, and the stored sequence only grows. With the stored
        /// sequence at 10, event 12 warns (expected 11) and raises it to 12; a later event 11 warns
        /// (expected 13), is applied and leaves it at 12.
        /// </summary>
        private void TryApplyEvent(Event e)
        {
            if (e.Sequence > 0)
            {
                if (e.Sequence != m_entitySequence + 1)
                {
                    LogWarning("Received unordered event '{0}'. Expect: {1}, Actual: {2}",
                        e.GetType().Name, m_entitySequence + 1, e.Sequence);
                }
                m_entity.ApplyEvent(e);
                m_entitySequence = Math.Max(m_entitySequence, e.Sequence);
                LogDebug("{0}s: Apply event #{1}, {2}", Time.time, e.Sequence, e.GetType ().Name);
            }
        }
        /// <summary>
        /// Drains the stream's queued messages once per frame and routes each response to its
        /// pending request. Deserialization failures stop the batch, and at the end the stream is
        /// dropped if it disconnected or a message could not be decoded.
        /// </summary>
        void Update()
        {
            if (m_netStream == null)
            {
                return;
            }

            var deserializeFailed = false;
            var serializedMsgs = m_netStream.FetchMessages();
            if (serializedMsgs != null)
            {
                foreach (var serializedMsg in serializedMsgs)
                {
                    Message msg;

                    try
                    {
                        msg = ProtocolMessages.Serializers.Deserialize(serializedMsg);
                    }
                    catch (Exception e)
                    {
                        LogError("Failed to deserialize message {0}. Exception: {1}", serializedMsg, e);
                        deserializeFailed = true;
                        // Breaking here leaves the remaining messages of this batch unprocessed;
                        // the stream is dropped below anyway.
                        break;
                    }

                    if (msg is ResponseMessage)
                    {
                        // Response message
                        var response = (ResponseMessage)msg;

                        Request request;
                        // Receive runs the request's handlers right here, and they may drop the
                        // stream or send new requests during this loop.
                        if (m_requests.TryGetValue(response.Sequence, out request))
                        {
                            request.Receive(response);
                        }
                        else
                        {
                            // No pending request has this sequence, for instance because the sweep
                            // already timed it out. An event inside is still applied, so the
                            // entity catches up even though the waiting code has moved on.
                            Message innerMessage;

                            try
                            {
                                innerMessage = ProtocolMessages.Serializers.Deserialize(response.Message);
                            }
                            catch (Exception e)
                            {
                                LogError("Failed to deserialize message {0}. Exception: {1}",
                                    response.Message, e);
                                deserializeFailed = true;
                                break;
                            }

                            if (innerMessage is Event)
                            {
                                var ev = (Event)innerMessage;
                                TryApplyEvent(ev);
                            }

                            // The warning is logged even when the inner event was applied.
                            LogWarning("Received unexpected response message. Response {0}(#{1})",
                                innerMessage.GetType(), response.Sequence);
                        }
                    }
                    else
                    {
                        LogWarning("Received unexpected message. Message {0}", msg);
                    }
                }
            }

            // Re-checked because a response handler may already have cleared the stream during the
            // loop.
            if (m_netStream != null &&
                (!m_netStream.Connected || deserializeFailed))
            {
                NetStream = null;
            }
        }
        #endregion

        #region RequestProcessor
        /// <summary>
        /// At most one request is completed per tick, the lowest-sequence timed-out non-blocking
        /// one; blocking requests are never timed out here. A timed-out request completes without a
        /// response, so OnResponseReceived is not raised and ResponseMessage stays null.
        /// </summary>
        void CompleteTimeoutRequests()
        {
            if (m_requests.Count > 0)
            {
                var request = m_requests.Values.FirstOrDefault(r => !r.IsBlocking && r.IsTimeout);
                if (request != null)
                {
                    request.Complete();
                    LogDebug("{0} is timeout", request);
                }
            }
        }
        #endregion

        #region Helper
        void LogDebug(string format, params object[] args)
        {
            if (m_enableDebug)
            {
                Log(format, args);
            }
        }

        /// <summary>
        /// The entity's debug lines bypass m_enableDebug and are always logged.
        /// </summary>
        void UserEntity.IContext.LogDebug(string msg, params object[] args)
        {
            Log(msg, args);
        }

        void UserEntity.IContext.LogError(string msg, params object[] args)
        {
            LogError(msg, args);
        }

        #endregion
        
        #region Properties

        public Server Server { get { return m_server; } set { m_server = value; } }

        /// <summary>
        /// Setting any value, null included, first tears down the old stream with its heartbeat and
        /// polling. It then completes every pending request without a response and frees the
        /// blocking slot. The new stream does not restart heartbeat or polling; those resume only
        /// after Login or Relogin succeeds on it.
        /// </summary>
        public INetStream NetStream
        {
            get { return m_netStream; }
            set
            {
                if (m_netStream != null)
                {
                    Log("Disconnected from {0}", m_server);
                    DisposableObject.SafeDispose(ref m_netStream);
                    CancelInvoke("ValidateSessionToken");
                    StopFetchNotifications();
                }

                if(m_requests.Count > 0)
                {
                    // Keys are copied first because Complete removes each entry from the table
                    // being walked.
                    var keys = m_requests.Keys.ToArray();
                    foreach (var requestKey in keys)
                    {
                        m_requests[requestKey].Complete();
                    }
                    m_requests.Clear();
                }

                m_requests.Clear();
                m_blockingRequest = null;
                m_netStream = value;
            }
        }

        public UserEntity Entity { get { return m_entity; } }

        /// <summary>
        /// True while a blocking request awaits its response or completion.
        /// </summary>
        public bool Requesting { get { return m_blockingRequest != null; } }

        public FileDownloader FileDownloader { get { return m_fileDownloader; } }

        public UserViewQuery UserViewQuery { get { return m_userViewQuery; } }
        
        public ChatRoomTable ChatRooms { get { return m_chatRooms; } }
        
        public ChatMessageTable ChatMessages { get { return m_chatMessages; } }

        public Db Db { get { return m_db; } }

        #endregion
    }
}
