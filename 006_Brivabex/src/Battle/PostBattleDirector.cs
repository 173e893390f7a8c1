/*
 * Runs the flow after a battle. It snapshots the player's level, exp, ladder tier and cups, then
 * settles the battle with the server according to mode: network, training or local network. Next
 * it shows the tier window and the result window, unless the battle was aborted or a tutorial is
 * running, and finally loads the Launcher scene. While the director is alive it listens for follow
 * and unfollow events and like notifications so the result window stays current. The settlement
 * response kept in m_completedEvent feeds the window's rewards and exp animation. OnDispose
 * removes every subscription and disposes the window.
 */
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Chat;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using Brivabex.Users;
using Dvm;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = Brivabex.Protocol.Battle.BattleScene;

namespace Brivabex.Battle
{
    internal class PostBattleDirector : CoroutineDirector
    {
        [SerializeField]
        private PostBattleWindow m_postBattleWindowPrefab;

        private BattleUser m_user;

        private PostBattleWindow m_window;

        /// <summary>
        /// Set only when a network or local-network completion returns Ok; it stays null for
        /// training, pending or failed results, and the window methods receive that null.
        /// </summary>
        private LobbyBattleCompletedEvent m_completedEvent;

        private GvoiceController m_gVoiceController;

        /// <summary>
        /// When true, no windows are shown; the server completion and the scene load still run.
        /// </summary>
        private bool m_aborted;

        private Scene Scene
        {
            get { return m_user.Scene; }
        }

        /// <summary>
        /// MainCoroutine reads m_user and m_aborted, so both are set here right after creation and
        /// before Start runs.
        /// </summary>
        public static PostBattleDirector Create(BattleUser user, bool aborted)
        {
            var director = GameDirector.Create<PostBattleDirector>();
            director.m_user = user;
            director.m_aborted = aborted;
            return director;
        }

        private void Start()
        {
            CreateMainCoroutine(MainCoroutine());

            // Handlers are added only when a user exists, and OnDispose checks the same condition
            // before removing them.
            if (AppRuntime.User)
            {
                AppRuntime.User.Entity.Contacts.OnContactFollowed += OnContactFollowed;
                AppRuntime.User.Entity.Contacts.OnContactUnfollowed += OnContactUnfollowed;
                AppRuntime.User.Entity.Notifications.RegisterProcessor(OnProcessNotification);
            }
        }

        protected override void OnDispose()
        {
            if (AppRuntime.User)
            {
                AppRuntime.User.Entity.Contacts.OnContactFollowed -= OnContactFollowed;
                AppRuntime.User.Entity.Contacts.OnContactUnfollowed -= OnContactUnfollowed;
                AppRuntime.User.Entity.Notifications.UnregisterProcessor(OnProcessNotification);

                // Chat handlers were attached only in network mode once the window existed, so
                // they are detached under that same condition.
                if (m_user.Mode == BattleMode.Network && m_window)
                {
                    AppRuntime.User.ChatRooms.OnRedPointChange -= m_window.ChatButton.ShowRedHint;
                    AppRuntime.User.ChatRooms.OnNewMessageBubble -= m_window.ChatButton.ShowNewMessage;
                }
            }

            // The window is disposed after the unsubscribes above, because those handlers point at
            // its ChatButton.
            DisposableObject.SafeDispose(ref m_window);
            base.OnDispose();
        }

        /// <summary>
        /// Returns true only for NotifyPlayerLikeUpdate, and counts it as handled even when no
        /// window exists yet; every other message returns false.
        /// </summary>
        private bool OnProcessNotification(ulong sequence, Message message)
        {
            if (message is NotifyPlayerLikeUpdate)
            {
                var msg = (NotifyPlayerLikeUpdate)message;

                if (m_window)
                {
                    m_window.SetPraise(msg.UserId, msg.LikeCount);
                }

                return true;
            }

            return false;
        }

        private System.Collections.IEnumerator MainCoroutine()
        {
            AppRuntime.MusicPlayer.PlayPostBattle();

            // These are captured before the mode-specific completion runs, so ShowWindows can
            // compare them with the values afterward. With no user they stay 0 and null.
            var lastLevel = AppRuntime.User != null ? AppRuntime.User.Entity.Player.Level : 0;
            var lastExp = AppRuntime.User != null ? AppRuntime.User.Entity.Player.Exp : 0;
            LadderTier? lastTier = null;
            uint lastCups = 0;

            if (AppRuntime.User != null)
            {
                // With no current season, the starting point is the first configured tier with 0
                // cups.
                lastTier = AppRuntime.User.Entity.LadderTournament.CurrentSeason == null ? Protocol.DataConfig.User.LadderTournament.Tiers.FirstTier.Id : AppRuntime.User.Entity.LadderTournament.CurrentSeason.Tier;

                if (AppRuntime.User.Entity.LadderTournament.CurrentSeason != null)
                {
                    lastCups = AppRuntime.User.Entity.LadderTournament.CurrentSeason.TierCups;
                }
            }

            if (m_user.Mode == BattleMode.Network)
            {
                yield return CreateCoroutine(CompleteNetworkBattle());
            }
            else if (m_user.Mode == BattleMode.Training)
            {
                yield return CreateCoroutine(UpdateDefaultCharacter());
            }
            else if (m_user.Mode == BattleMode.LocalNetwork)
            {
                yield return CreateCoroutine(CompleteLocalNetworkBattle());
            }

            // Windows are skipped when the battle was aborted or when the scene has a tutorial
            // controller.
            if (!m_aborted && Scene.GameManager.TutorialController == null)
            {
                yield return CreateCoroutine(ShowWindows(lastLevel, lastExp, lastTier, lastCups));
            }

            // 退出对战时主动切到前台APP
            if (m_user.Mode == BattleMode.Network)
            {
                yield return AppRuntime.User.ChangeInBattleView(false);
            }

            // Every path, including aborted and tutorial battles, ends by loading the Launcher
            // scene.
            yield return SceneManager.LoadSceneAsync("Launcher");
        }

        private System.Collections.IEnumerator ShowWindows(uint lastLevel, uint lastExp, LadderTier? lastTier, uint lastCups)
        {
            var finalTier = AppRuntime.User != null && AppRuntime.User.Entity.LadderTournament.CurrentSeason != null ? (LadderTier?)AppRuntime.User.Entity.LadderTournament.CurrentSeason.Tier : null;
            var finalCups = AppRuntime.User != null && AppRuntime.User.Entity.LadderTournament.CurrentSeason != null ? AppRuntime.User.Entity.LadderTournament.CurrentSeason.TierCups : 0;
            // Both tiers go through ResetTier before the comparison.
            lastTier = lastTier.ResetTier();
            finalTier = finalTier.ResetTier();

            // Any change in tier or in cups opens the tier window; for example, going from 120 to
            // 135 cups in the same tier still opens it.
            if (finalTier != lastTier || finalTier.HasValue != lastTier.HasValue || lastCups != finalCups)
            {
                yield return TierWindow.Create(lastTier.Value, lastCups, finalTier.Value, finalCups);
            }

            var result = m_user.LocalPlayer.Team.GameResult;

            if (result != null)
            {
                var close = false;

                // following is null for AI players, the local player, or when there is no user, so
                // no follow state applies. Otherwise it is true when a contact with IsFollowing
                // exists for that user id.
                var infos = m_user.Scene.Players.Select(player => new
                {
                    player,
                    following = AppRuntime.User == null || player.IsAI || player.IsLocalPlayer ? (bool?)null : AppRuntime.User.Entity.Contacts.FindContact(player.UserId, c => c.IsFollowing) != null
                }).Select(a => new PostBattleWindow.PlayerInfo(a.player, a.following));

                // Same order as the in-battle score list: personal score descending, then user id
                // descending.
                var playerInfos = infos.OrderByDescending(x => x.PersonalScore).ThenByDescending(x => x.Player.UserId).ToList();

                // infos is a deferred query, so First builds a new PlayerInfo here rather than
                // reusing the one in playerInfos. It throws if the scene has no local player.
                var selfInfo = infos.First(x => x.Player.IsLocalPlayer);

                m_window = Instantiate(m_postBattleWindowPrefab.gameObject).GetComponent<PostBattleWindow>();
                m_window.InitializePlayerItems(playerInfos, m_completedEvent);

                // The mice figures are dead mice and total mice; for example, 3 of 4 mice dead
                // passes 3 and 4.
                m_window.InitializeBattleResult(result.Value, Scene.GameManager.Team1.Score, Scene.GameManager.Team1.MaxScore,
                    Scene.GameManager.Team2.Score, Scene.GameManager.Team2.MaxScore, Scene.Mice.Count(x => x.Life.IsDead), Scene.Mice.Count);
                m_window.InitializeRewardItems(m_user.Mode == BattleMode.Network || m_user.Mode == BattleMode.LocalNetwork, playerInfos, selfInfo, result.Value, m_completedEvent);
                
                // Each click starts its own coroutine; the close flag set by OnClose is what
                // releases the wait loop below.
                m_window.OnClickFollow += (item) =>
                {
                    CreateCoroutine(FollowUser(item));
                };

                m_window.OnClickUnfollow += (item) =>
                {
                    CreateCoroutine(UnfollowUser(item));
                };

                m_window.OnClickPraise += (userId) =>
                {
                    CreateCoroutine(LikeUser(userId));
                };

                m_window.OnClose += () =>
                {
                    close = true;
                };

                if (m_user.Mode == BattleMode.Network)
                {
                    m_window.ChatButton.OnClick += () =>
                    {
                        // Chat opens for the room of the last completed battle.
                        PushDirector = ChatProxyDirector.Create(null,AppRuntime.User.Entity.Battle.LastCompleteBattle.ChatRoomUid);
                    };

                    // These subscriptions are removed in OnDispose; the call that follows sets the
                    // starting red-hint state.
                    AppRuntime.User.ChatRooms.OnRedPointChange += m_window.ChatButton.ShowRedHint;
                    AppRuntime.User.ChatRooms.OnNewMessageBubble += m_window.ChatButton.ShowNewMessage;
                    m_window.ChatButton.ShowRedHint(AppRuntime.User.ChatRooms.HasUnremindChatMessges);
                }

                m_window.ShowGVoiceButton(m_user.Mode == BattleMode.Network);

                if (m_user.Mode == BattleMode.Network) 
                {
                    // Voice is added only for network battles. It is keyed by the battle's chat
                    // room id as a string plus this user's id, and the window's button toggles
                    // Enabled.
                    m_gVoiceController = gameObject.AddComponent<GvoiceController>();
                    m_gVoiceController.Initialize(AppRuntime.User.Entity.Battle.LastCompleteBattle.ChatRoomUid.ToString(), m_user.UserId);

                    m_window.OnClickGVoiceButton += (bool enable) =>
                    {
                        m_gVoiceController.Enabled = enable;
                    };
                }

                // The exp baseline and treasure are set up only for an Ok settlement that carries
                // a ladder treasure list.
                if (m_completedEvent != null && m_completedEvent.R == LobbyBattleCompletedEvent.Result.Ok &&
                    m_completedEvent.LadderBattleCompleted != null && m_completedEvent.LadderBattleCompleted.ItemIncreased != null &&
                    m_completedEvent.LadderBattleCompleted.ItemIncreased.TreasuresIncreased != null)
                {
                    // At or above the maximum level, the required exp is 0 and no table lookup is
                    // made.
                    var canLevelUp = lastLevel < Protocol.DataConfig.User.LevelUpExps.MaxLevel;
                    var levelUpExp = canLevelUp ? Protocol.DataConfig.User.LevelUpExps.GetRequiredExp(lastLevel) : 0;
                    m_window.SetOriginalExp(lastExp, levelUpExp, lastLevel);

                    // Only the first treasure is shown, and its window is yielded before the exp
                    // animation starts.
                    var treasure = m_completedEvent.LadderBattleCompleted.ItemIncreased.TreasuresIncreased.FirstOrDefault();
                    if (treasure != null && treasure.R == TreasureIncreasedEvent.Result.Ok)
                    {
                        yield return ReceiveTreasureWindow.Create(treasure, m_window.TreasureIcon);
                    }
                }

                m_window.ShowExpAnimation(m_user.Mode == BattleMode.Network || m_user.Mode == BattleMode.LocalNetwork, lastLevel, lastExp, m_completedEvent);

                // Checks once per frame until the window's OnClose fires; MainCoroutine then
                // continues to the scene load.
                while (!close)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Tries the completion locally first and skips the server when the result is
        /// RequestPending or ObjectNotExist. On SessionVersionConflict it resends once a second
        /// until another result arrives. A non-Ok result shows a message box, while Ok is stored in
        /// m_completedEvent.
        /// </summary>
        private System.Collections.IEnumerator CompleteNetworkBattle()
        {
            // One wait object is reused for every retry.
            var waitForRequest = new WaitForSeconds(1);

            var e = AppRuntime.User.Entity.Battle.CompleteLobbyBattle(null);

            if (e.R == LobbyBattleCompletedEvent.Result.RequestPending || e.R == LobbyBattleCompletedEvent.Result.ObjectNotExist)
            {
                yield break;
            }

            while (true)
            {
                var request = AppRuntime.User.CompleteLobbyBattle();
                yield return request;
                e = (LobbyBattleCompletedEvent)request.ResponseMessage;

                if (e.R != LobbyBattleCompletedEvent.Result.SessionVersionConflict)
                {
                    break;
                }

                yield return waitForRequest;
            }

            if (e.R != LobbyBattleCompletedEvent.Result.Ok)
            {
                // The message key is the prefix plus the enum name of the result.
                yield return MessageBox.Show(AppRuntime.StringTable[string.Format("LobbyBattleCompletedEvent.Result.{0}", e.R)]);
            }
            else
            {
                m_completedEvent = e;
            }
        }

        /// <summary>
        /// Training only updates the default character: first through the local entity, then
        /// through the server if that local update is Ok. Nothing happens when there is no local
        /// character.
        /// </summary>
        private System.Collections.IEnumerator UpdateDefaultCharacter()
        {
            var character = m_user.LocalCharacter;

            if (character == null)
            {
                yield break;
            }

            var msg = new UpdateDefaultCharacter 
            {
                CharacterTemplateId = character.Template.Id,
                SkinTemplateId = character.CurrentSkin.TemplateId
            };

            var response = AppRuntime.User.Entity.Characters.UpdateDefaultCharacter(msg);

            if (response.R == DefaultCharacterUpdatedEvent.Result.Ok)
            {
                yield return AppRuntime.User.UpdateDefaultCharacter(msg);
            }
        }

        private System.Collections.IEnumerator CompleteLocalNetworkBattle()
        {
            // Builds the game result from the scene and sends it as a newbie battle completion.
            // Unlike the network path, it makes a single attempt with no retry.
            var gameResult = m_user.Scene.GameManager.ProcessController.CreateGameResult();

            var request = AppRuntime.User.CompleteNewbieBattle(gameResult);

            yield return request;

            var e = (LobbyBattleCompletedEvent)request.ResponseMessage;

            if (e.R != LobbyBattleCompletedEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable[string.Format("LobbyBattleCompletedEvent.Result.{0}", e.R)]);
            }
            else
            {
                m_completedEvent = e;
            }
        }

        /// <summary>
        /// The local follow check gates the request; if it fails, nothing is sent and no tip is
        /// shown. After the server replies, a tip shows its result, and on Ok the cached user view
        /// for that id is cleared.
        /// </summary>
        private System.Collections.IEnumerator FollowUser(PostBattlePlayerItem item)
        {
            var follow = new FollowContact();
            follow.UserId = item.Info.Player.UserId;

            var result = AppRuntime.User.Entity.Contacts.FollowContact(follow, null);

            if (result.R == ContactFollowedEvent.Result.Ok)
            {
                var request = AppRuntime.User.FollowContact(item.Info.Player.UserId);
                yield return request;
                var response = (ContactFollowedEvent)request.ResponseMessage;

                TipsBox.Show(AppRuntime.StringTable["ContactFollowedEvent.Result." + response.R]);

                if (response.R == ContactFollowedEvent.Result.Ok)
                {
                    AppRuntime.User.UserViewQuery.Clear(follow.UserId);
                }
            }
        }

        /// <summary>
        /// Mirrors FollowUser: a local check, then the server request, a tip for the server result,
        /// and a cleared user view on Ok.
        /// </summary>
        private System.Collections.IEnumerator UnfollowUser(PostBattlePlayerItem item)
        {
            var unfollow = new UnfollowContact { UserId = item.Info.Player.UserId };
            var result = AppRuntime.User.Entity.Contacts.UnfollowContact(unfollow);

            if (result.R == ContactUnfollowedEvent.Result.Ok)
            {
                var request = AppRuntime.User.UnfollowContact(item.Info.Player.UserId);
                yield return request;
                var response = (ContactUnfollowedEvent)request.ResponseMessage;

                TipsBox.Show(AppRuntime.StringTable["ContactUnfollowedEvent.Result." + response.R]);

                if (response.R == ContactUnfollowedEvent.Result.Ok)
                {
                    AppRuntime.User.UserViewQuery.Clear(unfollow.UserId);
                }
            }
        }

        /// <summary>
        /// Unlike follow, a tip is shown whether the local check or the server response decided the
        /// result. On Ok the praise button for that user is marked as clicked.
        /// </summary>
        private System.Collections.IEnumerator LikeUser(ulong userId)
        {
            var msg = new LikeBattlePlayer();
            msg.UserId = userId;

            var result = AppRuntime.User.Entity.Battle.LikeBattlePlayer(msg, null);

            if (result.R == BattlePlayerLikedEvent.Result.Ok)
            {
                var request = AppRuntime.User.LikeBattlePlayer(msg);
                yield return request;
                result = (BattlePlayerLikedEvent)request.ResponseMessage;
            }

            TipsBox.Show(AppRuntime.StringTable["BattlePlayerLikedEvent.Result." + result.R]);

            if (result.R == BattlePlayerLikedEvent.Result.Ok)
            {
                m_window.ClickedPraiseButton(userId);
            }
        }

        /// <summary>
        /// Updates the follow state of the window row for userId when the contacts list reports a
        /// change; the same applies to the unfollow handler below.
        /// </summary>
        private void OnContactFollowed(ContactsContext sender, ulong userId)
        {
            var item = m_window.FindPlayerItem(userId);
            item.FollowStatusUpdate(true);
        }

        private void OnContactUnfollowed(ContactsContext sender, ulong userId)
        {
            var item = m_window.FindPlayerItem(userId);
            item.FollowStatusUpdate(false);
        }
    }
}
