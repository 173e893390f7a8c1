using System;
using System.IO;
using System.Reflection;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Starts the client once per test run the way the engine would: the shipped assets, the
    /// config tables and maps packed into bundles (as the editor's bundle build does), the
    /// "Launcher" scene with the GameApp prefab, and frames until AppDirector has loaded.
    /// </summary>
    public sealed class BattleHost
    {
        static readonly object s_lock = new object();
        static bool s_started;
        static bool s_realTime;

        public static void Start()
        {
            lock (s_lock)
            {
                if (s_started)
                    return;
                s_started = true;

                var root = FindRepositoryRoot();
                var data = Path.Combine(root, "005_BrivabexProtocol", "data");
                if (GameApp.Instance != null)
                {
                    // Another test has started the client from its copy of the streaming assets;
                    // only the maps are added to it (the asset depot opens a bundle on first use).
                    PackMaps(Path.Combine(data, "Maps"), Path.Combine(Application.streamingAssetsPath, "ab", "maps", "Assets", "Maps", "Scenes"));
                    return;
                }

                // The shipped streaming assets are copied to a scratch folder, beside the bundles
                // packed here, since the asset depot opens a persistent bundle only when it is a file.
                var assets = Path.Combine(root, "006_Brivabex", "Assets");
                var scratch = Path.Combine(Path.GetTempPath(), "brivabex-client-tests-" + Environment.ProcessId);
                CopyDirectory(Path.Combine(assets, "StreamingAssets"), Path.Combine(scratch, "StreamingAssets"));
                Application.streamingAssetsPath = Path.Combine(scratch, "StreamingAssets");
                Application.persistentDataPath = Path.Combine(scratch, "persistent");
                EngineAssets.ResourcesFolder = Path.Combine(assets, "Resources");
                var bundles = Path.Combine(Application.streamingAssetsPath, "ab");
                PackDataConfig(data, Path.Combine(bundles, "dataconfig", "Assets", "DataConfig", "Data"));
                PackMaps(Path.Combine(data, "Maps"), Path.Combine(bundles, "maps", "Assets", "Maps", "Scenes"));

                SceneManager.RegisterScene("Launcher", BuildLauncherScene);
                SceneManager.LoadScene("Launcher");
                // AppDirector creates the entry director once it has loaded everything; its loading
                // thread runs on the wall clock, so frames are spaced out while it works.
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<RootDirector>() != null || !Pause(), 30000));
            }
        }

        static void BuildLauncherScene()
        {
            var appDirector = EngineAssets.CreatePrefab("AppDirector").AddComponent<AppDirector>();
            appDirector.UpdateVersion = false;

            var gameApp = EngineAssets.CreatePrefab("GameApp");
            var camera = EngineAssets.CreatePrefab("DefaultCamera");
            camera.AddComponent<Camera>();
            camera.transform.SetParent(gameApp.transform, false);
            var listener = EngineAssets.CreatePrefab("DefaultListener");
            listener.AddComponent<AudioListener>();
            listener.transform.SetParent(gameApp.transform, false);
            var app = gameApp.AddComponent<GameApp>();
            app.m_appDirectorPrefab = appDirector;
            SetField(app, "m_entryDirectorType", "RootDirector");

            var launcher = new GameObject("Launcher").AddComponent<Launcher>();
            SetField(launcher, "m_gameAppPrefab", app);
        }

        static void PackDataConfig(string xmlDirectory, string bundleDirectory)
        {
            Directory.CreateDirectory(bundleDirectory);
            var loader = new TablePacker(xmlDirectory);
            DataConfig.Initialize(loader, loader, true, true);
            foreach (var table in loader.Tables)
                File.WriteAllBytes(Path.Combine(bundleDirectory, table.Key + ".proto.bytes"), table.Value);
        }

        /// <summary>Each map (SceneTemplate, XML) as the ProtoSharp bytes SceneTemplate's loader reads.</summary>
        static void PackMaps(string xmlDirectory, string bundleDirectory)
        {
            Directory.CreateDirectory(bundleDirectory);
            DataConfig.ILoader xml = new DataConfigXmlLoader(xmlDirectory);
            foreach (var file in Directory.GetFiles(xmlDirectory, "*.xml"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var template = xml.Load<SceneTemplate>(name);
                File.WriteAllBytes(Path.Combine(bundleDirectory, name + ".bytes"), ProtoSerializer<SceneTemplate>.Serialize(template));
                SceneManager.RegisterScene(name, () => BuildMapScene(name));
            }
        }

        /// <summary>The engine scene of a map: its art, shipped as the map's prefab, under "LevelStatics".</summary>
        static void BuildMapScene(string name)
        {
            using (var scene = AppRuntime.AssetDepot.Load<GameObject>("Maps/Scenes/" + name + ".prefab"))
                UnityEngine.Object.Instantiate(scene.Asset).name = "LevelStatics";
        }

        sealed class TablePacker : DataConfig.ILoader, DataConfig.IKeywordsLoader
        {
            readonly DataConfig.ILoader m_xml;
            readonly DataConfig.IKeywordsLoader m_keywords;
            public readonly System.Collections.Generic.Dictionary<string, byte[]> Tables = new System.Collections.Generic.Dictionary<string, byte[]>();

            public TablePacker(string directory)
            {
                m_xml = new DataConfigXmlLoader(directory);
                m_keywords = new KeywordsTxtLoader(directory);
            }

            T DataConfig.ILoader.Load<T>(string path)
            {
                var table = m_xml.Load<T>(path);
                Tables[path] = ProtoSerializer<T>.Serialize(table);
                return table;
            }

            KeywordFilter DataConfig.IKeywordsLoader.Load(string path)
            {
                var filter = m_keywords.Load(path);
                Tables[path] = filter.Serialize();
                return filter;
            }
        }

        static bool Pause()
        {
            System.Threading.Thread.Sleep(1);
            return true;
        }

        static void CopyDirectory(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        static string FindRepositoryRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "006_Brivabex", "Assets")))
                    return dir.FullName;
            }
            return "/work/main";
        }

        /// <summary>
        /// Ends a battle as InBattleDirector does when it is disposed: the simulator paused and the
        /// audio listener, which the local character's pawn borrows, handed back to GameApp.
        /// </summary>
        internal static void End(BattleUser user)
        {
            user.PauseSimulator(true);
            GameApp.Instance.ReturnAudioListener();
            UnityEngine.Object.Destroy(user.gameObject);
            PlayerLoop.RunFrame();
            PlayerLoop.RealTime = s_realTime;
        }

        /// <summary>The shipped Cheese room: the local player (user 1) a cat, a bot the mouse.</summary>
        internal static BattleSceneSettings CheeseSettings(uint chooseCharacterDuration)
        {
            return new BattleSceneSettings
            {
                BattleEntry = BattleEntry.Development,
                BattleGameplay = BattleGameplay.Cheese,
                BattleRoomSize = BattleRoomSize.Small,
                SceneName = "Small",
                ChooseCharacterDuration = chooseCharacterDuration,
                Players = new[]
                {
                    PlayerSettings.CreateWithAllCharacters(BattleTeamId.Cat, 1, "Me", 1, true),
                    PlayerSettings.CreateWithAllCharacters(BattleTeamId.Mouse, 2, "Bot", 1, false, isAI: true),
                },
            };
        }

        internal static Character LocalCharacter(BattleUser user)
        {
            var player = System.Linq.Enumerable.FirstOrDefault(user.Scene.Players, p => p.UserId == user.Simulator.LocalUserId);
            return player != null ? player.CharacterManager.CurrentCharacter : null;
        }

        /// <summary>A BattleUser on the shipped map, its simulator started, as PreBattleDirector does it after loading the map's scene.</summary>
        internal static BattleUser StartStandalone(BattleSceneSettings settings, ulong userId, BattleMode mode)
        {
            Start();
            // The battle's frames take the fixed frame time, whatever pace the client ran at.
            s_realTime = PlayerLoop.RealTime;
            PlayerLoop.RealTime = false;
            SceneManager.LoadScene(settings.SceneName);
            PlayerLoop.RunFrame();
            var user = new GameObject("BattleUser").AddComponent<BattleUser>();
            user.InitializeStandalone(userId, 1, settings, mode);
            user.StartSimulator();
            return user;
        }
    }

    [Collection("Client")]
    public class BattleUserTests
    {
        [Fact]
        public void StandaloneUserRunsItsSimulatorOnTheShippedMapFrameByFrame()
        {
            BattleHost.Start();
            var settings = BattleHost.CheeseSettings(chooseCharacterDuration: 0);
            var user = BattleHost.StartStandalone(settings, 1, BattleMode.Standalone);
            try
            {
                Assert.IsType<StandaloneSimulator>(user.Simulator);
            Assert.Equal(new Brivabex.Physics.Vector2D(20, 20), user.Scene.Template.Size);

                // Each frame's Update steps the simulation by the frame's time.
                var time = user.Simulator.Time;
                PlayerLoop.RunFrame();
                Assert.True(user.Simulator.Time > time);

                // The local character is spawned and gets its pawn, with its skin's avatar.
                Assert.True(PlayerLoop.RunUntil(() => BattleHost.LocalCharacter(user) != null && BattleHost.LocalCharacter(user).Context is CharacterPawn, 300));
                Assert.NotNull(((CharacterPawn)BattleHost.LocalCharacter(user).Context).AvatarPawn);
            }
            finally
            {
                BattleHost.End(user);
            }
        }
    }
}
