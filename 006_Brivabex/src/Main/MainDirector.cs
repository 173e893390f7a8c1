/*
 * Runs the main lobby screen. It wires window and page events so each click pushes another
 * director, and it keeps a nested RedPointData refreshed once a second so its change events can
 * light the window's red points. Events from the app-wide director stack block the window while
 * something is pushed on top, and unblock it when this director is back on top. On that return,
 * the stack events also run post-battle prompts: unlocking previews, the Sym3v3 guide and a
 * questionnaire. Tick refreshes today's MVP list on a cooldown and turns a pending external
 * channel message into a QR parsing director. Every coroutine started here goes through
 * CreateCoroutine, which keeps the window blocked while it runs; OnDispose undoes the invokes and
 * subscriptions set up in Awake.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Main;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.Protocol.Characters;
using System.Linq;
using UnityEngine.Rendering;

namespace Brivabex.Main
{
    class MainDirector : CoroutineDirector
    {
        /// <summary>
        /// Set once in Awake from the base Window; every UI event this director handles comes
        /// through it.
        /// </summary>
        private MainWindow m_wnd;
        /// <summary>
        /// Lock held while another director sits above this one: taken in DirectorStack_OnPush and
        /// released in DirectorStack_OnPop. At most one exists at a time.
        /// </summary>
        private IDisposable m_uiBlockLock;

        /// <summary>
        /// Shared with child directors: TrainingCampDirector reads one flag, and RuneConfigDirector
        /// receives the whole object.
        /// </summary>
        private RedPointData m_redPointData;

        /// <summary>
        /// Created on the first Characters pane click and reused for the rest of this director's
        /// life; its locker is disposed in OnDispose.
        /// </summary>
        private IBundleLoading m_charactersBundleLoader;
        /// <summary>
        /// Set when a BattleRootDirector is popped and cleared only once this director is back on
        /// top. The prompts therefore wait if other directors are still stacked above.
        /// </summary>
        private bool m_fromBattleToMainWindow;

        [SerializeField]
        private float m_showUnlockingPreviewDelayTime = 0.5f;
        /// <summary>
        /// Filled and sorted once; ShowUnlockingPreview picks from it in list order.
        /// </summary>
        List<UnlockingPreview.UnlockingDetails> m_unlockingDetails = new List<UnlockingPreview.UnlockingDetails>();

        /// <summary>
        /// Time.time of the last MVP refresh. It starts at 0, so the first Tick after the cooldown
        /// has elapsed starts another refresh beside the one Awake began. For example, with a 60 s
        /// cooldown and a first Tick at 120 s, a second refresh starts.
        /// </summary>
        private float m_lastUpdateTodayMvpTime;
        /// <summary>
        /// Taken from the last Ok ranking reply; once set and the ranking round has ended,
        /// UpdateTodayMvp stops sending requests.
        /// </summary>
        private bool m_todayMvpFinalVersion;
        /// <summary>
        /// Latest top players, also read by RedPointData.EnableTodayMvpRedPoint to decide whether
        /// the user is an MVP.
        /// </summary>
        private Protocol.DataAdapters.IPlayerDetail[] m_todayMvpTopPlayers;

        protected override void Awake()
        {
            base.Awake();
            PlayerContext player = AppRuntime.User.Entity.Player;
            player.OnLevelIncreased += OnLevelChanged;
            player.OnExpIncreased += OnExpChanged;

            // The cast throws InvalidCastException if the configured window is not a MainWindow.
            m_wnd = (MainWindow)Window;
            m_wnd.InitializePlayerStatus(player);

            m_wnd.OnClickSettings += () =>
            {
                PushDirector = GameDirector.Create<SettingsDirector>();
            };

            m_wnd.OnClickGuide += () =>
            {
                // The first boolean tells the selection window whether the player's level reaches
                // the Sym3v3 gameplay's unlock level.
                GuideModeSelectWindow.CreateGuideModeSelectionWindow(guideMode =>
                {
                    PushDirector = Brivabex.Guide.GuideRootDirector.Create(guideMode);
                }, player.Level >= DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3).UnlockLevel, true, false, false);
            };

            m_wnd.OnClickShare += OnClickShare;

            m_wnd.OnClickScan += () =>
            {
                CreateCoroutine(ScanQRcode());
            };

            m_wnd.OnClickEntry += OnSwitchEntry;

            m_wnd.BattlePage.OnClickPane += OnBattlePane;
            m_wnd.HomePage.OnClickPane += OnHomePane;
            m_wnd.HomePage.OnClickFollowing += () =>
            {
                PushDirector = ContactListDirector.Create(ContactListViewType.Following);
            };
            m_wnd.HomePage.OnClickFollower += () =>
            {
                PushDirector = ContactListDirector.Create(ContactListViewType.Followed);
            };
            m_wnd.CyclopediaPage.OnClickPane += OnCyclopediaPane;

            // Created before the repeating UpdateRedPoint call below, which is what first fills
            // its flags.
            m_redPointData = new RedPointData(this);
            m_redPointData.OnRedPointChange += m_wnd.RedPoint.RedPointChange;

            // Chat
            AppRuntime.User.ChatRooms.OnRedPointChange += OnChatRedPointChange;
            AppRuntime.User.ChatRooms.OnNewMessageBubble += m_wnd.ChatButton.ShowNewMessage;
            // Sets the starting state directly, because the chat events only report later changes.
            m_wnd.ChatButton.ShowRedHint(AppRuntime.User.ChatRooms.HasUnremindChatMessges);
            m_wnd.ChatButton.OnClick += () =>
            {
                PushDirector = Chat.ChatProxyDirector.Create(null, null);
            };

            // These handlers run for every push and pop on the app stack, not only this director's
            // own; they are removed in OnDispose.
            GameApp.Instance.DirectorStack.OnPop += DirectorStack_OnPop;
            GameApp.Instance.DirectorStack.OnPush += DirectorStack_OnPush;

            CreateCoroutine(ShowAnnouncement());

            // Calls UpdateRedPoint by name with no delay and then every second; the string must
            // match the method name, and OnDispose cancels it by the same name.
            InvokeRepeating("UpdateRedPoint", 0, 1);

            // Besides filling the list, this schedules the first preview after
            // m_showUnlockingPreviewDelayTime.
            InitializeUnlockingPreview();
            CreateCoroutine(UpdateTodayMvp());
        }

        protected override void OnDispose()
        {
            // The object is destroyed only at the end of the frame, so invokes still due in it are
            // cancelled here, as AppDirector does.
            CancelInvoke("UpdateRedPoint");
            CancelInvoke("ShowUnlockingPreview");

            // The loader may still be loading when this director is disposed. The locker is
            // disposed only if it was actually obtained.
            if (m_charactersBundleLoader != null && m_charactersBundleLoader.BundleLocker != null)
            {
                m_charactersBundleLoader.BundleLocker.Dispose();
            }

            // Chat handlers are removed only when User tests true through its bool conversion,
            // since ChatRooms is reached through it.
            if (AppRuntime.User)
            {
                AppRuntime.User.ChatRooms.OnRedPointChange -= OnChatRedPointChange;
                AppRuntime.User.ChatRooms.OnNewMessageBubble -= m_wnd.ChatButton.ShowNewMessage;
            }

            GameApp.Instance.DirectorStack.OnPop -= DirectorStack_OnPop;
            GameApp.Instance.DirectorStack.OnPush -= DirectorStack_OnPush;
            // Base disposal runs last, after this director's own invokes, locker and handlers are
            // released.
            base.OnDispose();
        }

        public override GameDirector Tick()
        {
            GameDirector newDirector = base.Tick();
            // When the base tick switches to another director, that result is returned at once and
            // none of the checks below run.
            if (newDirector != this)
            {
                return newDirector;
            }

            // Refreshes only while a network stream exists and more than TodayMvpUpdateCD seconds
            // have passed since the last refresh.
            if (AppRuntime.User.NetStream != null && Time.time - m_lastUpdateTodayMvpTime > AppRuntime.ClientConfig.TodayMvpUpdateCD)
            {
                m_lastUpdateTodayMvpTime = Time.time;
                CreateCoroutine(UpdateTodayMvp());
            }

            if (!GameApp.Instance.PStatus.TencentChannel.DiffAccount && !string.IsNullOrEmpty(GameApp.Instance.PStatus.TencentChannel.ExternalMessage))
            {
                string message = GameApp.Instance.PStatus.TencentChannel.ExternalMessage;
                // The message is cleared before the parser director is returned, so the same
                // message is handled only once.
                GameApp.Instance.PStatus.TencentChannel.ExternalMessage = null;
                return QrCodeParseDirector.Create(message, false);
            }

            return this;
        }

        #region Main Content

        private IEnumerator ShowAnnouncement()
        {
            // The cast below throws if the reply is not a QueryAnnouncementAck; with no
            // announcement the coroutine just ends.
            var request = AppRuntime.User.QueryAnnouncement();
            yield return request;

            var response = (QueryAnnouncementAck)request.ResponseMessage;
            if (response.Announcement != null)
            {
                // Yields the created director to the coroutine runner, which also keeps the window
                // blocked through CoWindowBlock.
                yield return AnnouncementDirector.Create(response.Announcement);
            }
        }

        private void DirectorStack_OnPop(GameDirector pop, GameDirector newTop)
        {
            // Refreshes the player info whenever control returns here with the home page showing,
            // since child directors may have changed it.
            if (newTop == this && m_wnd.HomePage.Active)
            {
                m_wnd.HomePage.ResetPlayerInfo(AppRuntime.User.Entity.Player);
            }

            if (pop is Battle.BattleRootDirector)
            {
                m_fromBattleToMainWindow = true;
            }

            if (newTop == this && m_fromBattleToMainWindow)
            {
                // Schedules a preview each time this director regains the top after a battle,
                // using the same delay as at start-up.
                Invoke("ShowUnlockingPreview", m_showUnlockingPreviewDelayTime);

                m_fromBattleToMainWindow = false;

                if (AppRuntime.User.Entity.Player.Level >= DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3).UnlockLevel
                    && !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Sym3v3)
                    && AppRuntime.Preferences.PerUser.FirstShow3v3Guide)
                {
                    // Shown once per user, at most: the preference is cleared right after the
                    // push, so later returns from battle skip it.
                    PushDirector = Brivabex.Guide.GuideRootDirector.CreateSym3v3("Sym3v3Guide.Unlock");
                    AppRuntime.Preferences.PerUser.FirstShow3v3Guide.Value = false;
                }

                if (AppRuntime.ClientConfig.EnablePredefinedBattle &&
                    AppRuntime.User.Entity.FreestyleMatch.LobbyGameResults.Count() == 2 &&
                    AppRuntime.Preferences.PerUser.FirstTimeQuestionnaire &&
                    AppRuntime.StringTable.Exists("Questionnaire.Url"))
                {
                    MessageBox.ShowYesNo(
                        AppRuntime.StringTable["Questionnaire.Inquiry"],
                        index =>
                        {
                            // Button 0 opens the survey link; either answer clears the preference,
                            // so the question is asked once.
                            if (index == 0)
                            {
                                Application.OpenURL(AppRuntime.StringTable["Questionnaire.Url"]);
                            }

                            AppRuntime.Preferences.PerUser.FirstTimeQuestionnaire.Value = false;
                        });
                }
            }

            if (newTop == this)
            {
                // Any pop that leaves this director on top releases the block taken when something
                // was pushed over it.
                Dvm.DisposableObject.SafeDispose(ref m_uiBlockLock);
            }
        }

        private void DirectorStack_OnPush(GameDirector push, GameDirector lastTop)
        {
            if (lastTop == this)
            {
                // A second push while the lock is still held throws, keeping exactly one lock per
                // push and pop pair.
                if (m_uiBlockLock != null)
                {
                    throw new InvalidOperationException("Unexpected UI block lock");
                }
                else
                {
                    m_uiBlockLock = m_wnd.Block();
                }
            }
        }

        private void InitializeUnlockingPreview()
        {
            // Add all protoss characters unlocking detail to the list.
            foreach (CharacterTemplate character in DataConfig.Characters.Characters)
            {
                // Characters carry their role; items pass a null role and their picker role
                // instead.
                m_unlockingDetails.Add(new UnlockingPreview.UnlockingDetails(character.Id, UnlockingPreview.DetailType.Character,
                    character.UnlockLevel, character.Role));
            }

            // Add all pickable items unlocking detail to the list.
            foreach (var item in DataConfig.Items.PickableItems)
            {
                m_unlockingDetails.Add(new UnlockingPreview.UnlockingDetails(item.Id, UnlockingPreview.DetailType.Item,
                    item.UnlockLevel, null, item.PickerRole));
            }

            // Add all scene to the list.
            foreach (var map in DataConfig.User.SceneUnlock)
            {
                m_unlockingDetails.Add(new UnlockingPreview.UnlockingDetails(map.Name, UnlockingPreview.DetailType.Map, map.UnlockLevel));
            }

            // Add all module to the list.
            m_unlockingDetails.Add(new UnlockingPreview.UnlockingDetails("LadderTournament", UnlockingPreview.DetailType.LadderTournament,
                DataConfig.User.LadderTournament.UnlockLevel, null));
            uint unlockFreestyleLevel = DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3).UnlockLevel;
            m_unlockingDetails.Add(new UnlockingPreview.UnlockingDetails("Sym3v3", UnlockingPreview.DetailType.Sym3v3,
                unlockFreestyleLevel, null));
            m_unlockingDetails.Add(new UnlockingPreview.UnlockingDetails("Runes", UnlockingPreview.DetailType.Runes,
                DataConfig.User.Runes.UnlockLevel, null));

            // Sorted by the UnlockingDetails comparison, which sets the order ShowUnlockingPreview
            // searches in.
            m_unlockingDetails.Sort();

            Invoke("ShowUnlockingPreview", m_showUnlockingPreviewDelayTime);
        }

        private void ShowUnlockingPreview()
        {
            // A delayed call that fires while the window is hidden shows nothing and is not
            // rescheduled.
            if (!m_wnd.Visible) { return; }

            uint playerLevel = AppRuntime.User.Entity.Player.Level;

            // Takes the first entry in list order whose unlock level is above the player's. For
            // example, with entries at levels 3, 5 and 8 in that order and player level 5, the
            // level-8 entry is chosen.
            var needPreview = m_unlockingDetails.FirstOrDefault(d => d.UnlockLevel > playerLevel);
            // Nothing is shown once the player has reached every unlock level in the list.
            if (needPreview == null)
            {
                return;
            }

            // Inserting one sibling after the main window makes Unity UI draw the preview over it.
            UnlockingPreview.Create(playerLevel, needPreview, m_wnd.transform.GetSiblingIndex() + 1);
        }

        private void OnLevelChanged(PlayerContext sender, uint valueChanged, uint valueBeforeChanged)
        {
            // Ignores the event arguments and reads the current level from the player context.
            m_wnd.Status.Level = AppRuntime.User.Entity.Player.Level;
        }

        private void OnExpChanged(PlayerContext sender, uint valueChanged, uint valueBeforeChanged)
        {
            // At the max level both the exp and the required exp are sent as 0. For example, at
            // level 10 of 30 the status shows Exp against GetRequiredExp(10), while at level 30 it
            // shows (0, 0).
            bool isNotMaxLevel = AppRuntime.User.Entity.Player.Level < DataConfig.User.LevelUpExps.MaxLevel;
            m_wnd.Status.SetExp(isNotMaxLevel ? AppRuntime.User.Entity.Player.Exp : 0,
                isNotMaxLevel ? DataConfig.User.LevelUpExps.GetRequiredExp(AppRuntime.User.Entity.Player.Level) : 0);
        }

        void OnClickShare()
        {
            // The share window is anchored to the share button; each callback below handles one
            // share target.
            ShareWindow shareWindow = ShareWindow.ShareInvite(m_wnd.ShareButton, true, false);
            shareWindow.ShareToQrCode = () =>
            {
                PushDirector = GameDirector.Create<QRCodeDirector>();
            };
            shareWindow.ShareToQQ = () =>
            {
                Platforms.Sharing.Instance.ShareApp(Platforms.Sharing.StructurePlatform.QQ);
            };
            shareWindow.ShareToWeChat = () =>
            {
                Platforms.Sharing.Instance.ShareApp(Platforms.Sharing.StructurePlatform.WeChat);
            };
        }

        void OnSwitchEntry(string entry)
        {
            // Only the "Home" entry needs work: switching to it refreshes the player info. Other
            // entries are ignored.
            switch (entry)
            {
                case "Home":
                    m_wnd.HomePage.ResetPlayerInfo(AppRuntime.User.Entity.Player);
                    break;
            }
        }

        void OnBattlePane(GameObject pane)
        {
            // Panes are dispatched by GameObject name; any name not listed shows the
            // not-implemented tip.
            switch (pane.name)
            {
                case "Pane_CheeseGrabbing":
                    CreateCoroutine(FreestyleBattleGamepalySelect());
                    break;
                case "Pane_Training":
                    {
                        TrainingCampDirector director = GameDirector.CreateDefault<TrainingCampDirector>();
                        // Get throws KeyNotFoundException if UpdateRedPoint has not yet set the
                        // Freestyle key.
                        director.Initialize(m_redPointData.Get(RedPointData.Freestyle));
                        PushDirector = director;
                    }
                    break;
                case "Pane_LadderTournament":
                    CreateCoroutine(OnBattlePane_LadderTournament());
                    break;
                case "Pane_RankingList":
                    PushDirector = GameDirector.Create<RankingListDirector>();
                    break;
                case "Pane_TodayMvp":
                    PushDirector = GameDirector.Create<TodayMvpRankingListDirector>();
                    break;
                default:
                    TipsBox.Show(AppRuntime.StringTable["MainWindow.NotImplemented"]);
                    break;
            }
        }

        private IEnumerator FreestyleBattleGamepalySelect()
        {
            var window = BattleGameplaySelectionWindow.Create(m_redPointData.Get(RedPointData.Freestyle));
            // Waits for the selection window to close; a selection other than Sym3v3 or Cheese
            // does nothing.
            yield return window;

            if (window.SelectedGameplay == BattleGameplay.Sym3v3)
            {
                // The guide runs only for players at or above the unlock level. Players below it
                // go straight to CreateLobbyTeam, whose result handling reports a level refusal.
                if (AppRuntime.User.Entity.Player.Level >= DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3).UnlockLevel &&
                    !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Sym3v3))
                {
                    yield return Brivabex.Guide.GuideRootDirector.CreateSym3v3("LobbyTeamLaunchedEvent.ContinueGuide.Sym3v3");
                    // If the guide closed without finishing the tutorial, no lobby team is
                    // created.
                    if (!AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Sym3v3))
                    {
                        yield break;
                    }
                }

                CreateCoroutine(CreateLobbyTeam(Protocol.Lobbies.LobbyType.Sym3v3, Protocol.Lobbies.BattleTeamPref.SinglePup, Protocol.Lobbies.BattleCharacterPref.ProtossSingleChaos));
            }
            else if (window.SelectedGameplay == BattleGameplay.Cheese)
            {
                CreateCoroutine(CreateLobbyTeam(Protocol.Lobbies.LobbyType.CheeseNormal, Protocol.Lobbies.BattleTeamPref.ProtossGroup, Protocol.Lobbies.BattleCharacterPref.ProtossGroupChaos));
            }
        }

        private IEnumerator UpdateTodayMvp()
        {
            // The number of top players requested and kept equals the number of configured reward
            // ids; 3 reward ids means up to 3 players.
            uint topCount = (uint)DataConfig.User.Rankings.BestPlayerRankings.RewardIds.Length;
            var round = DataConfig.User.Rankings.BestPlayerRankings.FindCurrentRound(Protocol.Utils.ServerTimeHelper.UtcNow);
            if (round == null && m_todayMvpFinalVersion)
            {
                // 截止到时候了，不再发新请求
                if (m_wnd.BattlePage.IsMvp(AppRuntime.User.Entity.UserId))
                {
                    // After the final round, the user's MVP display is reset if the user still
                    // shows as an MVP.
                    m_wnd.BattlePage.ResetTodayMvp(AppRuntime.User.Entity.Player);
                }
                yield break;
            }
            // Sent with blocking: false, although CreateCoroutine still blocks the window while
            // this coroutine runs.
            var request = AppRuntime.User.QueryTopWorldRankings(Protocol.Rankings.WorldRankingType.PaperPlayerScore, Protocol.Rankings.WorldRankingTime.Today, topCount, blocking: false);
            yield return request;

            var ack = request.ResponseMessage as QueryTopWorldRankingsAck;

            if (ack == null)
            {
                yield break;
            }

            if (ack.R == QueryTopWorldRankingsAck.Result.Ok)
            {
                // The final-version flag changes only on an Ok reply; other results keep its
                // previous value.
                m_todayMvpFinalVersion = ack.IsFinalVersion == true;
            }

            // Fetches user views for the ranked ids so each ranking can be shown as a player
            // detail.
            var query = AppRuntime.User.UserViewQuery.Query(this, ack.PlayerRankings.Select(p => p.UserId));
            yield return query;

            if (query.Result == QueryUserViewsAck.Result.Ok)
            {
                // Maps each ranking to its looked-up view, in ranking order, before keeping the
                // first topCount.
                var topPlayers = ack.PlayerRankings.Select(r => query[r.UserId]);
                m_todayMvpTopPlayers = topPlayers.Take((int)topCount).ToArray();
                m_wnd.BattlePage.ResetTodayMvps(m_todayMvpTopPlayers);
            }
        }

        private IEnumerator CreateLobbyTeam(Protocol.Lobbies.LobbyType lobbyTeamType, Protocol.Lobbies.BattleTeamPref battleTeamPref, Protocol.Lobbies.BattleCharacterPref battleCharacterPref, bool enableGuide = true)
        {
            var request = new LaunchLobbyTeam
            {
                LobbyTeamType = lobbyTeamType,
                BattleTeamPref = battleTeamPref,
                BattleCharacterPref = battleCharacterPref,
            };
            // Checks the request locally first; the server is asked only when that local check
            // returns Ok.
            var response = AppRuntime.User.Entity.Battle.LaunchLobbyTeam(request, null);
            if (response.R == LobbyTeamLaunchedEvent.Result.Ok)
            {
                // Polls once per frame until the user's pending request finishes, so this request
                // is not sent while another is in flight.
                while (AppRuntime.User.Requesting)
                {
                    yield return null;
                }

                var req = AppRuntime.User.LaunchLobbyTeam(request);
                yield return req;
                // The server reply replaces the local result, so the branches below act on the
                // server's answer.
                response = (LobbyTeamLaunchedEvent)req.ResponseMessage;
            }

            if (response.R == LobbyTeamLaunchedEvent.Result.Ok)
            {
                yield return TeamRoomProxyDirector.Create(true);
            }
            else if (response.R == Protocol.Messages.LobbyTeamLaunchedEvent.Result.LevelNotEnough)
            {
                uint levelNeeded = DataConfig.User.Lobby.Lobbies.FindElement(lobbyTeamType).UnlockLevel;
                // The string key is built from the enum name, for example
                // "LobbyType.CheeseLadder".
                string lobbyTypeName = AppRuntime.StringTable["LobbyType." + lobbyTeamType];
                TipsBox.Show(string.Format(AppRuntime.StringTable["LobbyTeamLaunchedEvent.Result.LevelNotEnough"], levelNeeded, lobbyTypeName));
            }
            else if (AppRuntime.User.Entity.Battle.CurrentLobbyTeam != null)
            {
                // Handles LobbyTeamLaunchedEvent.Result.InvalidOperation when rejoining lobby team.
                yield return TeamRoomProxyDirector.Create(true);
            }
            else
            {
                // The message key is likewise built from the result's enum name.
                yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamLaunchedEvent.Result." + response.R]);
            }
        }

        private IEnumerator OnBattlePane_LadderTournament()
        {
            uint playerLevel = AppRuntime.User.Entity.Player.Level;

            // The level check comes first, so players below the ladder unlock level see neither
            // guide.
            if (playerLevel < DataConfig.User.LadderTournament.UnlockLevel)
            {
                TipsBox.Show(string.Format(AppRuntime.StringTable["SinglePlayerBattleAppliedEvent.Result.LevelNotEnough"], DataConfig.User.LadderTournament.UnlockLevel));
                yield break;
            }

            // Cheese normal guide.
            if (!AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Cheese))
            {
                // The Cheese tutorial must be complete before the Sym3v3 one is checked; leaving
                // either guide unfinished stops the coroutine.
                yield return Brivabex.Guide.GuideRootDirector.CreateCheeseNormal(true, false, "LobbyTeamLaunchedEvent.ContinueGuide");
                if (!AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Cheese))
                {
                    yield break;
                }
            }

            // Sym3v3 guide.
            if (playerLevel >= DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3).UnlockLevel
                && !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Sym3v3))
            {
                yield return Brivabex.Guide.GuideRootDirector.CreateSym3v3("LobbyTeamLaunchedEvent.ContinueGuide.Sym3v3");
                if (!AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(BattleGameplay.Sym3v3))
                {
                    yield break;
                }
            }

            // RedPointData.Update reads this preference, so the ladder red point goes out on its
            // next one-second update.
            AppRuntime.Preferences.PerUser.LadderTournament.Value = true;
            AppRuntime.Preferences.Save();

            // With every treasure slot full, the player must confirm with button 0 before the
            // ladder lobby team is created.
            if (AppRuntime.User.Entity.Package.TreasureSlotCount >= AppRuntime.User.Entity.Package.MaxTreasureSlotCount)
            {
                var msgBox = MessageBox.ShowOkCancel(AppRuntime.StringTable["MainWindow.Battle.FullTreasure"]);
                yield return msgBox;
                if (msgBox.ButtonIndex == 0)
                {
                    CreateCoroutine(CreateLobbyTeam(Protocol.Lobbies.LobbyType.CheeseLadder, Protocol.Lobbies.BattleTeamPref.Group, Protocol.Lobbies.BattleCharacterPref.None));
                }
            }
            else
            {
                CreateCoroutine(CreateLobbyTeam(Protocol.Lobbies.LobbyType.CheeseLadder, Protocol.Lobbies.BattleTeamPref.Group, Protocol.Lobbies.BattleCharacterPref.None));
            }
        }

        void OnHomePane(GameObject pane)
        {
            switch (pane.name)
            {
                case "Pane_PlayerInfo":
                    PushDirector = PlayerInfoDirector.Create(AppRuntime.User.Entity.Player, PlayerInfoView.Style.Editable, true, true);
                    break;
                case "Pane_TreasureChest":
                    PushDirector = TreasureChestDirector.Create();
                    break;
                case "Pane_SignIn":
                    PushDirector = GameDirector.Create<SignInDirector>();
                    break;
                case "Pane_DailyMission":
                    PushDirector = GameDirector.Create<DailyMissionDirector>();
                    break;
                case "Pane_Feedback":
                    PushDirector = GameDirector.Create<FeedbackDirector>();
                    break;
                default:
                    TipsBox.Show(AppRuntime.StringTable["MainWindow.NotImplemented"]);
                    break;
            }
        }

        void OnCyclopediaPane(GameObject pane)
        {
            switch (pane.name)
            {
                case "Pane_Characters":
                    // The bundle is locked and loading starts on the first click only; later
                    // clicks reuse the same loader.
                    if (m_charactersBundleLoader == null)
                    {
                        m_charactersBundleLoader = AppRuntime.AssetDepot.LockBundleAsync("characters");
                        CreateCoroutine(m_charactersBundleLoader.Load());
                    }

                    CharacterListDirector charactersDirector = GameDirector.Create<CharacterListDirector>();
                    if (m_charactersBundleLoader.BundleLocker == null)
                    {
                        // While the bundle is still loading, the list director gets a predicate
                        // that turns true once the locker exists.
                        charactersDirector.CharactersLoadedPredicate = () => m_charactersBundleLoader.BundleLocker != null;
                    }

                    PushDirector = charactersDirector;
                    break;
                case "Pane_Runes":
                    {
                        // Below the runes unlock level only a tip is shown, with the required
                        // level.
                        if (AppRuntime.User.Entity.Player.Level < DataConfig.User.Runes.UnlockLevel)
                        {
                            TipsBox.Show(string.Format(AppRuntime.StringTable["MainWindow.Cyclopedia.Runes.LevelNotEnough"], DataConfig.User.Runes.UnlockLevel));
                        }
                        else
                        {
                            RuneConfigDirector runeConfigDirector = GameDirector.Create<RuneConfigDirector>();
                            // Gets the whole red point object, not just one flag.
                            runeConfigDirector.Initialize(m_redPointData);
                            PushDirector = runeConfigDirector;
                            break;
                        }
                    }
                    break;
                case "Pane_Maps":
                    PushDirector = MapListDirector.Create();
                    break;
                case "Pane_Items":
                    PushDirector = GameDirector.Create<ItemListDirector>();
                    break;
                default:
                    TipsBox.Show(AppRuntime.StringTable["MainWindow.NotImplemented"]);
                    break;
            }
        }

        private void OnChatRedPointChange(bool hasUnreadMessages)
        {
            m_wnd.ChatButton.ShowRedHint(hasUnreadMessages);
        }

        private void UpdateRedPoint()
        {
            // Target of the repeating invoke started in Awake and cancelled by name in OnDispose.
            m_redPointData.Update();
        }

        private IEnumerator ScanQRcode()
        {
            AskForPermission askForPermission = new AskForPermission(AndroidHelper.Permission.Camera, AppRuntime.StringTable["PermissionDenied.Camera.ScanQR"]);

            yield return askForPermission;
            // Only an explicit grant continues; any other outcome ends the scan silently.
            if (askForPermission.Granted != true)
            {
                yield break;
            }

            string fieldValue = null;
            QRScanDirector scanDirector = GameDirector.Create<QRScanDirector>();

            yield return scanDirector;
            fieldValue = scanDirector.ScanValue;

            // An empty or null scan value, for example after a cancelled scan, is ignored.
            if (!string.IsNullOrEmpty(fieldValue))
            {
                yield return QrCodeParseDirector.Create(fieldValue, true);
            }
        }

        /// <summary>
        /// Every coroutine this director starts, including the announcement and MVP refreshes, is
        /// wrapped so the window stays blocked while it runs.
        /// </summary>
        public override Coroutine CreateCoroutine(IEnumerator co)
        {
            // Integrate windows only display in main window.
            return base.CreateCoroutine(CoWindowBlock(co));
        }

        /// <summary>
        /// Calls base.CreateCoroutine rather than the override, so the inner coroutine is not
        /// wrapped a second time. The using block releases the window lock when the inner coroutine
        /// finishes or this enumerator is disposed.
        /// </summary>
        private IEnumerator CoWindowBlock(IEnumerator co)
        {
            using (m_wnd.Block())
            {
                yield return base.CreateCoroutine(co);
            }
        }
        #endregion

        #region Red Point

        /// <summary>
        /// Keeps one bool per red-point key and raises OnRedPointChange only when a value actually
        /// changes. Update fills the leaf keys first and then derives the group keys Home, Battle
        /// and Cyclopedia from them.
        /// </summary>
        public class RedPointData
        {
            public const string Treasure = "Treasure";
            public const string DailyMission = "DailyMission";
            public const string SignIn = "SignIn";
            public const string Home = "Home";

            public const string Characters = "Characters";
            public const string Maps = "Maps";
            public const string Items = "Items";
            public const string Runes = "Runes";
            public const string Cyclopedia = "Cyclopedia";

            public const string Battle = "Battle";
            public const string LadderTournament = "LadderTournament";
            public const string Freestyle = "Freestyle";
            public const string Training = "Training";
            public const string TodayMvp = "TodayMvp";

            /// <summary>
            /// Lets EnableTodayMvpRedPoint read the director's private MVP fields, which a nested
            /// class may access.
            /// </summary>
            MainDirector m_director;
            Dictionary<string, bool> m_redPoints = new Dictionary<string, bool>();

            public RedPointData(MainDirector director)
            {
                m_director = director;
            }

            public event Action<string, bool> OnRedPointChange;

            public bool Get(string key)
            {
                // Throws KeyNotFoundException for a key that Set has never stored.
                return m_redPoints[key];
            }

            public void Set(string key, bool value)
            {
                bool oldValue;
                // A key that is not stored yet always counts as a change. The first Set("Home",
                // false) stores the value and raises the event; repeating the same call does
                // nothing.
                if (m_redPoints.TryGetValue(key, out oldValue) && oldValue == value)
                {
                    return;
                }

                m_redPoints[key] = value;
                if (OnRedPointChange != null)
                {
                    OnRedPointChange(key, value);
                }
            }

            public void Update()
            {
                // Treasure Opening
                var slots = AppRuntime.User.Entity.Package.TreasureSlots;
                // A treasure slot that has finished opening lights the treasure point.
                bool needShowTreasure = slots.Any(slot => slot.IsOpenCompleted);
                Set(Treasure, needShowTreasure);

                // Mission Reward Acquire
                var ems = AppRuntime.User.Entity.Missions.EveryDayProcessMissions;
                bool needShowDailyMission = ems.Any(slot =>
                {
                    var req = new AcquireEveryDayMissionReward
                    {
                        Mission = slot
                    };
                    // A mission lights the daily point when its reward request result is Ok.
                    var ack = AppRuntime.User.Entity.Missions.AcquireEveryDayMissionReward(req, true);
                    return ack.R == EveryDayMissionRewardAcquiredEvent.Result.Ok;
                });
                Set(DailyMission, needShowDailyMission);

                // The day is taken from the server reset time, so sign-in rolls over at the
                // server's reset and not at local midnight.
                var today = Protocol.Utils.ServerTimeHelper.ToServerResetTime(Protocol.Utils.ServerTimeHelper.UtcNow).Date;
                bool needShowSignIn = !AppRuntime.User.Entity.Player.IsSignIn(today);
                Set(SignIn, needShowSignIn);
                Set(Home, needShowTreasure || needShowDailyMission || needShowSignIn);

                // Module Unlock
                bool needShowLadderTournament = !AppRuntime.Preferences.PerUser.LadderTournament.Value &&
                    !(AppRuntime.User.Entity.Player.Level < DataConfig.User.LadderTournament.UnlockLevel);
                Set(LadderTournament, needShowLadderTournament);

                uint unlockLevel = DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3).UnlockLevel;
                // Freestyle and Training share one value, driven by the per-user Sym3v3 preference
                // and the Sym3v3 unlock level.
                bool needShowFreestyle = !AppRuntime.Preferences.PerUser.Sym3v3.Value && !(AppRuntime.User.Entity.Player.Level < unlockLevel);
                Set(Freestyle, needShowFreestyle);
                Set(Training, needShowFreestyle);

                bool needShowTodayMvp = EnableTodayMvpRedPoint();
                Set(TodayMvp, needShowTodayMvp);
                Set(Battle, needShowLadderTournament || needShowFreestyle || needShowTodayMvp);

                // Cyclopedia
                bool needShowCharacters = EnableCharactersRedPoint();
                Set(Characters, needShowCharacters);

                uint playerLevel = AppRuntime.User.Entity.Player.Level;
                // Maps that unlock at level 1 or below never count. A map unlocking at 4, with the
                // player at level 5, counts until its name is marked clicked.
                bool needShowMaps = DataConfig.User.SceneUnlock.Any(map => map.UnlockLevel <= playerLevel && map.UnlockLevel > 1 && !AppRuntime.Preferences.PerUser.MapsRedPoint.HasClicked(map.Name));
                Set(Maps, needShowMaps);

                bool needShowItems = DataConfig.Items.PickableItems.Any(item => item.UnlockLevel <= playerLevel && item.UnlockLevel > 1 && !AppRuntime.Preferences.PerUser.ItemsRedPoint.HasClicked(item.Id));
                Set(Items, needShowItems);

                bool needShowRunes = false;
                // Below the unlock level the Runes key is left unchanged, or absent if never set,
                // while false still feeds Cyclopedia.
                if (playerLevel >= DataConfig.User.Runes.UnlockLevel)
                {
                    // A rune counts when it is unlocked by level, not yet owned and not yet marked
                    // clicked.
                    needShowRunes = DataConfig.User.Runes.RuneList.GetElements().Any(r => AppRuntime.User.Entity.Rune.FindRune(r.Id) == null && !AppRuntime.Preferences.PerUser.RuneRedPoint.HasClicked(r.Id) && r.UnlockLevel <= playerLevel);
                    Set(Runes, needShowRunes);
                }

                Set(Cyclopedia, needShowCharacters || needShowItems || needShowMaps || needShowRunes);
            }

            private bool EnableCharactersRedPoint()
            {
                // One request object is reused, with its template id changed for each unowned
                // character.
                var request = new BuyCharacter();
                foreach (var character in DataConfig.Characters.Characters)
                {
                    if (AppRuntime.Preferences.PerUser.CharacterRedPoint.HasClicked(character.Id))
                    {
                        continue;
                    }

                    if (AppRuntime.User.Entity.Characters.FindCharacter(character.Id) == null)
                    {
                        request.CharacterTemplateId = character.Id;
                        var response = AppRuntime.User.Entity.Characters.BuyCharacter(request);
                        var result = response.R;
                        // An unowned, unclicked character lights the point when the buy result is
                        // anything other than InsufficientFunds. The first such character ends the
                        // search.
                        if (result != CharacterBoughtEvent.Result.InsufficientFunds)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            private bool EnableTodayMvpRedPoint()
            {
                // Only a final ranking that contains the current user counts as MVP.
                bool isMvp = m_director.m_todayMvpFinalVersion && m_director.m_todayMvpTopPlayers != null && m_director.m_todayMvpTopPlayers.Any(p => p.UserId == AppRuntime.User.Entity.UserId);
                if (isMvp)
                {
                    var response = AppRuntime.User.Entity.Rankings.AcquireBestPlayerReward(new AcquireBestPlayerReward(), null);
                    // Lit only when the reward acquisition result is Ok.
                    return response.R == BestPlayerRewardAcquiredEvent.Result.Ok;
                }

                return false;
            }
        }
        #endregion
    }
}
