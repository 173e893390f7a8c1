/*
 * Runs one whole battle session as a chain of sub-directors. A factory method or the serialized
 * inspector fields pick the mode and settings, and Awake binds the BattleUser component. Proc then
 * prepares that user for the mode and hides the UI windows. It runs the pre-battle director while
 * the map scene bundle loads, runs the in-battle director only if the battle is still live, and
 * then runs the post-battle director. Its finally block restores music, sound effects and windows.
 * OnDispose releases the scene bundle lock and, for network battles, removes the battle's chat
 * room.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Guide;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Dvm;
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleReplay = Brivabex.Protocol.Battle.ServerReplay;

namespace Brivabex.Battle
{
    /// <summary>
    /// 在整个战斗流程中只存在一个。
    /// </summary>
    [EntryDirector]
    class BattleRootDirector : ProcDirector
    {
        /// <summary>
        /// Combined into the asset path "Maps/Scenes/{name}.unity" in Proc. The replay, tutorial,
        /// training and local-network setups overwrite it, while the network factory replaces it
        /// only with a non-empty name.
        /// </summary>
        [SerializeField]
        private string m_sceneName = "StreetsDoubleRooms";

        [SerializeField]
        private BattleMode m_mode;

        [SerializeField]
        private BattleGameplay m_gameplay;

        [SerializeField]
        private BattleRoomSize m_roomSize = BattleRoomSize.Small;

        [SerializeField]
        private bool m_cameraFreeMode;

        /// <summary>
        /// Only InitializeBattleUser_AsStandalone reads the fields in this group, except the seed
        /// fields (read by RandomSeed in every standalone-style setup) and m_playerIndex (also read
        /// by the training path).
        /// </summary>
        [Header("Standalone Mode")]

        [SerializeField]
        [Range(0, 1)]
        private float m_skillCDDiscount;

        [SerializeField]
        private bool m_enableAI;

        /// <summary>
        /// Other slots always get AI in standalone mode; when this is true, the local player's slot
        /// gets AI as well.
        /// </summary>
        [SerializeField]
        private bool m_enablePlayerAI;

        [SerializeField]
        private bool m_randomizeRandomSeed;

        [SerializeField]
        private bool m_randomizeSkinColor = true;

        /// <summary>
        /// Used only while m_randomizeRandomSeed is false; the training and local-network factories
        /// force randomization on.
        /// </summary>
        [SerializeField]
        private int m_randomSeed = 1;

        /// <summary>
        /// Index of the local player in m_players or in the scene settings' players. The factories
        /// get it with Array.FindIndex, which yields -1 when no player has the given user id.
        /// </summary>
        [SerializeField]
        private int m_playerIndex;

        [SerializeField]
        private Player[] m_players;

        /// <summary>
        /// Passed on as GameTotalDuration only in standalone mode.
        /// </summary>
        [SerializeField]
        private uint m_gameTotalDuration = 300 * 1000; // 总时长 5 分钟

        [Header("Replay Mode")]

        [SerializeField]
        private TextAsset m_replay;

        /// <summary>
        /// Zero means use the first player in the replay's scene settings.
        /// </summary>
        [SerializeField]
        private ulong m_replayUserId;

        // 教学配置（如果 m_mode == BattleMode.Tutorial）
        private uint m_tutorialChapterId = 1;
        private ulong m_tutorialUserId = 10000;
        private string m_tutorialUserName = "Player";
        /// <summary>
        /// Handed to InBattleDirector.Create when the battle phase starts.
        /// </summary>
        private bool m_isToturialReviewMode = false;

        // 训练配置（如果 m_mode是训练场相关模式中的一种）
        private BattleSceneSettings m_sceneSettings;

        // 在过程中创建的或保留的临时数据
        private BattleUser m_user;
        /// <summary>
        /// Keeps the map scene bundle locked for the whole session; OnDispose releases it.
        /// </summary>
        private IDisposable m_sceneBundleLocker;
        /// <summary>
        /// Stays null when Proc skips the battle phase, and Proc then reports the battle as aborted
        /// to PostBattleDirector.
        /// </summary>
        private InBattleDirector m_inBattleDirector;
        private PostBattleDirector m_postBattleDirector;

        /// <summary>
        /// Proc has no case for Network mode, so the user is prepared here. m_user must already
        /// have been assigned by Awake when this runs.
        /// </summary>
        public static BattleRootDirector CreateNetwork(string serverAddress, ulong userId, string loginToken, string sceneName)
        {
            var director = GameDirector.Create<BattleRootDirector>();

            if (!string.IsNullOrEmpty(sceneName))
            {
                director.m_sceneName = sceneName;
            }

            director.m_mode = BattleMode.Network;
            director.m_user.InitializeNetwork(serverAddress, userId, loginToken);
            return director;
        }

        public static BattleRootDirector CreateTutorial(uint chapterId, ulong userId, string userName, bool isReviewMode)
        {
            var director = GameDirector.Create<BattleRootDirector>();
            director.m_mode = BattleMode.Tutorial;
            director.m_tutorialChapterId = chapterId;
            director.m_tutorialUserId = userId;
            director.m_tutorialUserName = userName;
            director.m_isToturialReviewMode = isReviewMode;

            return director;
        }

        /// <summary>
        /// The local player is found by matching userId in the supplied settings, and a random seed
        /// is always drawn.
        /// </summary>
        public static BattleRootDirector CreateTraining(ulong userId, BattleSceneSettings sceneSettings)
        {
            var director = GameDirector.Create<BattleRootDirector>();
            director.m_mode = BattleMode.Training;
            director.m_sceneName = sceneSettings.SceneName;
            director.m_randomizeRandomSeed = true;
            director.m_playerIndex = Array.FindIndex(sceneSettings.Players, p => p.UserId == userId);
            director.m_sceneSettings = sceneSettings;
            return director;
        }

        /// <summary>
        /// Same setup as training except for the mode; Proc sends both modes through
        /// InitializeBattleUser_AsTraining.
        /// </summary>
        public static BattleRootDirector CreateLocalNetwork(ulong userId, BattleSceneSettings sceneSettings)
        {
            var director = GameDirector.Create<BattleRootDirector>();
            director.m_mode = BattleMode.LocalNetwork;
            director.m_sceneName = sceneSettings.SceneName;
            director.m_randomizeRandomSeed = true;
            director.m_playerIndex = Array.FindIndex(sceneSettings.Players, p => p.UserId == userId);
            director.m_sceneSettings = sceneSettings;
            return director;
        }

        protected override void Awake()
        {
            GameApp.Instance.ReleaseMemory();

            base.Awake();

            m_user = GetComponent<BattleUser>();
            // Runs on each simulator start, so the scene pawn that is current then always gets the
            // inspector's camera mode.
            m_user.OnSimulatorStarted += () =>
            {
                var scene = (ScenePawn)m_user.Scene.Context;
                scene.CameraFreeMode = m_cameraFreeMode;
            };
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_sceneBundleLocker);

            // 对局结束时需要清理聊天
            if (AppRuntime.User && (m_mode == BattleMode.Network))
            {
                // The current battle may already be over at this point, so the last completed
                // battle is the fallback source of the chat room id.
                var battleSnapshot = AppRuntime.User.Entity.Battle.CurrentBattle ?? AppRuntime.User.Entity.Battle.LastCompleteBattle;
                if (battleSnapshot != null && battleSnapshot.ChatRoomUid != null)
                {
                    AppRuntime.User.ChatRooms.Remove(battleSnapshot.ChatRoomUid);
                }
            }

            base.OnDispose();

            GameApp.Instance.ReleaseMemory();
        }

        #region Proc 流程相关

        /// <summary>
        /// Each yielded director runs to its end before Proc continues, so pre-battle, in-battle
        /// and post-battle never overlap.
        /// </summary>
        protected override IEnumerable<GameDirector> Proc()
        {
            switch (m_mode)
            {
                case BattleMode.Standalone:
                    InitializeBattleUser_AsStandalone();
                    break;

                case BattleMode.Replay:
                    InitializeBattleUser_AsReplay();
                    break;

                case BattleMode.Tutorial:
                    InitializeBattleUser_AsTutorial();
                    break;

                case BattleMode.LocalNetwork:
                case BattleMode.Training:
                    InitializeBattleUser_AsTraining();
                    break;
            }

            ShowWindows(false);

            try
            {
                // 使地图场景进入加载队列
                var sceneBundleLoad = AppRuntime.AssetDepot.LockBundleByAssetPathAsync(
                    $"Maps/Scenes/{m_sceneName}.unity"
                );

                var loadingImageType = m_mode == BattleMode.Tutorial
                    ? PreBattleDirector.LoadingImageType.Tutorial
                    : PreBattleDirector.LoadingImageType.Scene;

                // 等待预战斗结束
                yield return PreBattleDirector.Create(
                    m_user,
                    sceneBundleLoad,
                    m_sceneName,
                    loadingImageType
                );

                // Stored only after the pre-battle director has finished with the load, so that
                // OnDispose can release it.
                m_sceneBundleLocker = sceneBundleLoad.BundleLocker;

                // 登录成功且对局尚未结束时进入战斗过程
                if (m_user.IsLoginOk && !m_user.IsBattleCompleted &&
                    m_user.Simulator != null &&
                    !m_user.Scene.GameManager.ProcessController.IsGameOver)
                {
                    m_inBattleDirector = Brivabex.Battle.InBattleDirector.Create(m_user, m_isToturialReviewMode);
                    yield return m_inBattleDirector;
                }
                // 否则不进入战斗过程
                else
                {
                    GameApp.Instance.ReturnAudioListener();
                }

                // 进入战后过程
                m_postBattleDirector = Brivabex.Battle.PostBattleDirector.Create(
                    m_user,
                    (object)m_inBattleDirector == null || m_inBattleDirector.IsBattleAborted
                );
                yield return m_postBattleDirector;
            }
            finally
            {
                // Runs when the iterator completes or its enumerator is disposed early, so the
                // menu state comes back either way.
                AppRuntime.MusicPlayer.PlayMain(true);
                AppRuntime.AudioControl.ClearSfx();
                ShowWindows(true);
            }
        }

        private void InitializeBattleUser_AsStandalone()
        {
            // Throws before anything is built if the gameplay, room or team setup is invalid.
            ValidatePlayerSettings();

            var random = new System.Random();
            // The lambda captures and increments this counter. ConvertAll visits elements in
            // order, so the counter equals each element's index. The second argument is therefore
            // 1-based: the third player gets 3.
            uint playerIndex = 0;

            var playerSettingsArray = Array.ConvertAll<Player, PlayerSettings>(
                m_players,
                p =>
                {
                    var settings = PlayerSettings.CreateWithAllCharacters(
                        p.Team,
                        playerIndex + 1,
                        p.Name,
                        p.Level,
                        p.Character,
                        p.AI,
                        m_enablePlayerAI || (playerIndex != m_playerIndex),
                        m_randomizeSkinColor ? random : null,
                        null /* null == 全部皮肤 */,
                        p.RunePages
                    );

                    ++playerIndex;
                    return settings;
                }
            );

            var battleSceneSettings = new BattleSceneSettings
            {
                BattleEntry = BattleEntry.Development,
                BattleGameplay = m_gameplay,
                BattleRoomSize = m_roomSize,
                SceneName = m_sceneName,
                Players = playerSettingsArray,
                SkillCooldownDurationDiscountRate = m_skillCDDiscount,
                EnableCharacterAI = m_enableAI,
                GameTotalDuration = m_gameTotalDuration
            };

            // The local user id is taken from the built settings at m_playerIndex.
            m_user.InitializeStandalone(
                battleSceneSettings.Players[m_playerIndex].UserId,
                RandomSeed,
                battleSceneSettings,
                m_mode
            );
        }

        /// <summary>
        /// A missing gameplay or room, or a room team with no players, throws. Cat or mouse count
        /// mismatches only log warnings. The method also renumbers every rune slot's Index to its
        /// array position, which changes m_players in place.
        /// </summary>
        private void ValidatePlayerSettings()
        {
            var gameplay = Brivabex.Protocol.DataConfig.Battle.FindGameplay(m_gameplay);
            if (gameplay == null)
            {
                throw new InvalidOperationException("Invalid 'gameplay'");
            }

            var room = gameplay.FindRoom(m_roomSize);
            if (room == null)
            {
                throw new InvalidOperationException("Invalid 'roomSize'");
            }

            foreach (var team in room.Teams)
            {
                // Players whose team is not among the room's teams are never checked.
                var players = m_players.Where(p => p.Team == team.Id).ToArray();
                if (players.Length == 0)
                {
                    throw new InvalidOperationException($"No player on team '{team.Id}'");
                }

                // Characters that the config lookup cannot find count as neither cat nor mouse.
                var catPlayers = players
                    .Select(p => new { p, c = Brivabex.Protocol.DataConfig.Characters.FindElement(p.Character) })
                    .Where(a => a.c != null && a.c.Role == CharacterRole.Cat)
                    .Select(a => a.p)
                    .ToArray()
                    ;
                var mousePlayers = players
                    .Select(p => new { p, c = Brivabex.Protocol.DataConfig.Characters.FindElement(p.Character) })
                    .Where(a => a.c != null && a.c.Role == CharacterRole.Mouse)
                    .Select(a => a.p)
                    .ToArray()
                    ;

                if (catPlayers.Length != team.CatCount)
                {
                    this.LogWarning(
                        "Cat count not match for gameplay '{0}', room '{1}', team '{2}', expected {3} vs actual {4}",
                        m_gameplay,
                        m_roomSize,
                        team.Id,
                        team.CatCount,
                        catPlayers.Length
                    );
                }

                if (mousePlayers.Length != team.MouseCount)
                {
                    this.LogWarning(
                        "Mouse count not match for gameplay '{0}', room '{1}', team '{2}', expected {3} vs actual {4}",
                        m_gameplay,
                        m_roomSize,
                        team.Id,
                        team.MouseCount,
                        mousePlayers.Length
                    );
                }

                foreach (var player in players)
                {
                    if (player.RunePages != null)
                    {
                        foreach (var page in player.RunePages)
                        {
                            if (page.RuneSlots != null)
                            {
                                for (int i = 0; i < page.RuneSlots.Length; ++i)
                                {
                                    // A page with three slots gets indices 0, 1 and 2, whatever
                                    // values the inspector held.
                                    page.RuneSlots[i].Index = (uint)i;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void InitializeBattleUser_AsReplay()
        {
            // The replay asset is deserialized, and the scene name comes from the replay rather
            // than from the inspector.
            var serverReplay = ProtoSerializer<BattleReplay>.Instance.Deserialize(m_replay.bytes);

            m_sceneName = serverReplay.SceneSettings.SceneName;

            // The replay is watched as m_replayUserId, or as the first recorded player when that
            // id is zero.
            m_replayUserId = m_replayUserId > 0
                ? m_replayUserId
                : serverReplay.SceneSettings.Players[0].UserId;

            m_user.InitializeReplay(serverReplay, m_replayUserId);

            this.Log("All users: {0}", string.Join(", ", serverReplay.SceneSettings.Players.Select(p => p.UserId.ToString()).ToArray()));
        }

        private void InitializeBattleUser_AsTutorial()
        {
            var tutorial = Brivabex.Protocol.DataConfig.Battle.Tutorial.FindElement(m_tutorialChapterId);

            m_sceneName = tutorial.Scene;

            // Stays null when there is no app user, and the tutorial then builds its settings
            // without the player's own hero setup.
            PlayerSettings basePlayerSettings = null;
            if(AppRuntime.User != null)
            {
                var myTeamId = tutorial.BattleTeamId;
                var myRole = tutorial.CharacterRole;
                //玩家的战斗英雄配置等级
                basePlayerSettings = AppRuntime.User.Entity.Battle.CreatePlayerSettings(myTeamId, myRole);
            }

            m_sceneSettings = tutorial.CreateBattleSceneSettings(m_tutorialUserId, m_tutorialUserName, basePlayerSettings);

            // Tutorials run locally as standalone simulations under the tutorial user's id.
            m_user.InitializeStandalone(m_tutorialUserId, RandomSeed, m_sceneSettings, m_mode);
        }

        private void InitializeBattleUser_AsTraining()
        {
            // Relies on m_sceneSettings and m_playerIndex set by CreateTraining or
            // CreateLocalNetwork.
            var userId = m_sceneSettings.Players[m_playerIndex].UserId;
            m_user.InitializeStandalone(userId, RandomSeed, m_sceneSettings, m_mode);
        }

        /// <summary>
        /// When hiding, windows are searched under the UI root's own transform; when showing, under
        /// its InvisibleRoot. Guide, guide-page and VS windows are never touched, and the chat
        /// window is hidden with HideImmediate instead of through Visible.
        /// </summary>
        private void ShowWindows(bool visible)
        {
            var uiRoot = UIRoot.GetInstance(true);
            if (!uiRoot)
            {
                return;
            }

            var windowRoot = visible
                ? uiRoot.InvisibleRoot
                : uiRoot.transform
                ;
            if (!windowRoot)
            {
                return;
            }

            var windows = windowRoot.GetComponentsInChildren<Window>();
            foreach (var window in windows)
            {
                if (window is GuideWindow
                || window is GuidePageWindow
                || window is VsShowWindow)
                {
                    continue;
                }

                if (!visible && (window is Chat.ChatWindow))
                {
                    ((Chat.ChatWindow)window).HideImmediate();
                }
                else
                {
                    window.Visible = visible;
                }
            }
        }

        /// <summary>
        /// A new value is computed on each read. UnityEngine.Random.Range's int overload excludes
        /// its upper bound, so int.MaxValue is never returned.
        /// </summary>
        private int RandomSeed
        {
            get
            {
                return m_randomizeRandomSeed
                    ? UnityEngine.Random.Range(int.MinValue, int.MaxValue)
                    : m_randomSeed;
            }
        }

        #endregion

        #region 子过程中可能会用到的数据

        public BattleUser User
        {
            get { return m_user; }
        }

        public InBattleDirector InBattleDirector
        {
            get { return m_inBattleDirector; }
        }

        public PostBattleDirector PostBattleDirector
        {
            get { return m_postBattleDirector; }
        }

        #endregion

        #region 内部数据结构定义

        /// <summary>
        /// Inspector entry for one standalone player, with editable defaults.
        /// </summary>
        [Serializable]
        public class Player
        {
            public BattleTeamId Team = BattleTeamId.Cat;
            public string Name = "Player";
            public string Character = "BoMao";
            public string AI = "Default";
            public uint Level = 100;
            public PlayerSettings.RunePage[] RunePages;
        }

        #endregion

    }
}
