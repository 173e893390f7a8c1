/*
 * Runs the opening sequence. When battle is enabled, it loads the battle scene and builds a
 * standalone simulation, which a loading task fast-forwards. It then plays any
 * StoryboardController found in the scene, hands the simulator to StoryboardBattleDirector and
 * returns to the Launcher scene. InitializeSimulatorTask stores the simulator in m_simulator, so
 * it must finish before the battle step reads it. The window's skip button starts a separate Skip
 * coroutine.
 */
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Bundles;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using static Brivabex.Protocol.Battle.GameplayTemplate;
using Brivabex.UI;
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brivabex.Storyboards
{
    [EntryDirector]
    internal partial class StoryboardRootDirector : CoroutineDirector
    {
        [Serializable]
        public class Battle
        {
            public string SceneName = "OpeningMap";
            public uint SkipDuration = 30000; // 跳过的战斗时间
            /// <summary>
            /// This is the step used while fast-forwarding; with the defaults, 30000 / 100 gives
            /// 300 Simulate calls before the storyboard plays.
            /// </summary>
            public uint SkipDeltaTime = 100;
            public uint PlayDuration = 30000; // 实际播放的战斗时间
            public int RandomSeed = 1;
            public BattlePlayer[] Players;

            /// <summary>
            /// Builds a direct-entry battle with character AI on and no character-choosing phase;
            /// teams come from room 0 of gameplay 0.
            /// </summary>
            public BattleSceneSettings CreateBattleSceneSettings()
            {
                var prototypeRoom = DataConfig.Battle.FindGameplay(0).FindRoom(0);
                // This is a shared counter passed by ref, so players get user ids 1, 2, 3 in array
                // order, because ConvertAll visits the elements in order.
                ulong userId = 0;
                var settings = new BattleSceneSettings
                {
                    BattleEntry = BattleEntry.Directly,
                    BattleGameplay = 0,
                    BattleRoomSize = 0,
                    SceneName = this.SceneName,
                    Players = Array.ConvertAll(this.Players,
                        p => p.CreatePlayerSettings(ref userId)),
                    EnableCharacterAI = true,
                    ChooseCharacterDuration = 0,
                    Teams = Array.ConvertAll(prototypeRoom.Teams, CreateTeamSettings),
                };
                return settings;
            }

            /// <summary>
            /// Every team gets the same settings: only its id comes from the template, with a fixed
            /// MaxScore of 1000 and enemy-death wins turned off.
            /// </summary>
            private static TeamSettings CreateTeamSettings(GameplayTemplate.Team team)
            {
                return new TeamSettings
                {
                    TeamId = team.Id,
                    MaxScore = 1000,
                    EnableEnemyDeathWin = false,
                };
            }
        }

        [Serializable]
        public class BattlePlayer
        {
            public BattleTeamId TeamId = BattleTeamId.Red;
            public string NameKey = "Guide.PlayerName:NPC1";
            public string Character = "Smoker";
            public string AI = "Default";
            public uint Level = 100;

            public PlayerSettings CreatePlayerSettings(ref ulong userId)
            {
                // Pre-increments the caller's counter, so the first player gets id 1, not 0.
                var player = PlayerSettings.CreateWithAllCharacters(TeamId, ++userId,
                    AppRuntime.StringTable[NameKey],
                    Level,
                    Character,
                    AI);
                return player;
            }
        }

        /// <summary>
        /// Loading task that builds the battle simulation, runs it forward by SkipDuration over
        /// several frames and reports progress from 0 up to 1.
        /// </summary>
        private class InitializeSimulatorTask : LoadingTask
        {
            private StoryboardRootDirector m_director;
            private float m_progress;

            public InitializeSimulatorTask(StoryboardRootDirector director, float cost, string description)
                : base(cost, description)
            {
                m_director = director;
            }

            public override float Progress
            {
                get { return m_progress; }
            }

            public override IEnumerator AsyncRun()
            {
                var scriptsContext = new SimulatorContext();
                var simulator = new StandaloneSimulator(scriptsContext, 1, 0);

                simulator.Start<BattleScene>(m_director.m_battle.CreateBattleSceneSettings());

                var scene = (BattleScene)simulator.Scene;

                // The first tenth of progress covers starting the scene; yielding here lets the
                // loading display update before the long loop.
                m_progress += 0.1f;
                yield return null;

                var startProgress = m_progress;

                while (simulator.Time < m_director.m_battle.SkipDuration)
                {
                    // 最耗时的模拟代码放在这儿，尽可能的利用可用时间
                    var sw = Stopwatch.StartNew();
                    // Simulates for about half a frame's time before yielding, so frames keep
                    // drawing; the stopwatch is checked before each step, so one step can overrun
                    // the budget.
                    while (sw.Elapsed.TotalSeconds < Time.deltaTime / 2
                           && simulator.Time < m_director.m_battle.SkipDuration)
                    {
                        simulator.Simulate(m_director.m_battle.SkipDeltaTime);
                    }

                    // Maps simulated time onto progress and caps it at 0.9. With startProgress 0.1
                    // and SkipDuration 30000, Time 15000 gives 0.6, and Time 27000 gives 1.0,
                    // which is clamped to 0.9.
                    m_progress = Mathf.Clamp(startProgress + (float)simulator.Time / m_director.m_battle.SkipDuration,
                        startProgress, 0.9f);
                    yield return null;
                }

                scriptsContext.CreateScenePawn(scene, new CommandManager(simulator));
                var scenePawn = (ScenePawn) scene.Context;
                // An orthographic size is half the view height, so this fits the scene template's
                // full height on screen.
                scenePawn.CameraPawn.Camera.orthographicSize = scene.Template.Size.Y / 2;

                // Hands the simulator to CoMain, which passes it to the battle director.
                m_director.m_simulator = simulator;
                m_progress = 1;
            }
        }

        [SerializeField]
        private Battle m_battle;

        [SerializeField]
        private bool m_enableAnimation = true;

        [SerializeField]
        private bool m_enableBattle = true;

        [SerializeField]
        private float m_fadeOutTime = 4;

        private IBundleLoading m_sceneBundleLoading;
        private IBundleLoading m_battleBundleLoading;
        private IBundleLoading m_charactersBundleLoading;
        private IAssetLoading<AudioClip> m_musicClipLoading;
        private StandaloneSimulator m_simulator;
        private StoryboardWindow m_window;

        protected override void Awake()
        {
            base.Awake();
            // Memory is released on entering and again at the end of OnDispose.
            GameApp.Instance.ReleaseMemory();

            m_window = (StoryboardWindow)Window;
            // The window disposes itself after calling this, so Skip runs as this director's
            // coroutine, alongside the main one.
            m_window.OnClickSkipButton = () =>
                {
                    CreateCoroutine(Skip());
                };
        }

        protected override void OnDispose()
        {
            // Each lock is released only if its loading exists and holds one, so loadings that
            // never started need no special case.
            Dispose(m_sceneBundleLoading);
            Dispose(m_battleBundleLoading);
            Dispose(m_charactersBundleLoading);
            Dispose(m_musicClipLoading);
            AppRuntime.MusicPlayer.PlayMain();
            base.OnDispose();
            GameApp.Instance.ReleaseMemory();
        }

        private static void Dispose(IBundleLoading loading)
        {
            if (loading != null && loading.BundleLocker != null)
            {
                loading.BundleLocker.Dispose();
            }
        }

        private void Dispose<T>(IAssetLoading<T> loading) where T : UnityEngine.Object
        {
            if (loading != null && loading.AssetRef != null)
            {
                loading.AssetRef.Dispose();
            }
        }

        private void Start()
        {
            CreateMainCoroutine(CoMain());
        }

        /// <summary>
        /// Loads the opening battle and fast-forwards it, plays the storyboards found in the
        /// loaded scene, then runs the battle and returns to the launcher scene.
        /// </summary>
        private IEnumerator CoMain()
        {
            if (m_enableBattle)
            {
                // Both bundles are locked and loaded before LoadSceneAsync, so the scene and
                // character assets are available when the scene loads.
                m_sceneBundleLoading = AppRuntime.AssetDepot.LockBundleByAssetPathAsync(
                    string.Format("Maps/Scenes/{0}.unity", m_battle.SceneName));
                m_charactersBundleLoading = AppRuntime.AssetDepot.LockBundleAsync("characters");
                yield return CreateCoroutine(m_sceneBundleLoading.Load());
                yield return CreateCoroutine(m_charactersBundleLoading.Load());
                yield return SceneManager.LoadSceneAsync(m_battle.SceneName);

                var task = new InitializeSimulatorTask(this, 1, AppRuntime.StringTable["Loading.SceneElements"]);
                yield return CreateCoroutine(task.AsyncRun());
            }

            if (m_enableAnimation)
            {
                // This is searched only after the battle scene, if enabled, has loaded; with no
                // controller, the animation step is skipped.
                var controller = FindObjectOfType<StoryboardController>();
                if (controller)
                {
                    yield return CreateCoroutine(controller.Play());
                }
            }

            if (m_enableBattle)
            {
                yield return StoryboardBattleDirector.Create(m_battle, m_simulator);
                // The battle director leaves the screen mask shown; it is hidden once the launcher
                // scene is back.
                yield return SceneManager.LoadSceneAsync("Launcher");
                ScreenMask.Hide();
            }
        }

        private IEnumerator Skip()
        {
            // The mask stays up through the fade wait and the scene load, then End is called once
            // the Launcher scene has loaded.
            ScreenMask.Show();
            yield return new WaitForSeconds(m_fadeOutTime);
            yield return SceneManager.LoadSceneAsync("Launcher");
            ScreenMask.Hide();
            End();
        }
    }
}
