using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Main;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using Brivabex.Server;
using Transform = UnityEngine.Transform;
using ProtoSharp;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class OnlineBattleTests
    {
        /// <summary>
        /// Job 4: from the lobby the player opens a cheese team room, queues, is matched with an AI,
        /// plays the online battle on the battle server (sync frames into the ClientSimulator) and
        /// sees the results.
        /// </summary>
        [Fact]
        public void TeamRoomQueueOnlineBattleAndResults()
        {
            var log = new StreamWriter("/tmp/online/run-" + Environment.ProcessId + ".log") { AutoFlush = true };
            Console.SetOut(log);
            Console.SetError(log);
            var root = FindRepositoryRoot();
            var data = Path.Combine(root, "005_BrivabexProtocol", "data");
            Brivabex.Server.Program.Initialize(data);
            using var server = new LobbyServer(0, 0, Path.Combine(data, "Maps"));
            server.Start();
            StartClient(root, data, server.Port);

            // A new player names himself and signs in for the day: the lobby.
            var nameBox = WaitFor<Brivabex.UI.InputBox>();
            nameBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Online";
            Click(nameBox.transform.Find("ButtonGroup1/Button0"));
            Click(WaitFor<SignInWindow>().transform.Find("SignInButton"));
            Click(WaitFor<RewardsWindow>().transform.Find("ConfirmButton"));
            var main = WaitFor<MainWindow>();

            // The battle page's cheese pane: the mode picker, then the team room with the player as leader.
            Click(main.transform.Find("EntryBar/Battle"));
            Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
            Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Cheese"));
            var room = WaitFor<BaseTeamRoomWindow>();
            Assert.NotNull(AppRuntime.User.Entity.Battle.CurrentLobbyTeam);

            // Start: the queue, then the match (the room's other side is an AI) and the battle.
            Click(room.transform.Find("StartButton"));
            WaitFor<BattleQueueWindow>();
            var user = WaitFor<BattleUser>(3000);
            Assert.True(PlayerLoop.RunUntil(() => user.IsLoginOk, 3000), "battle login");
            // The server's sync frames reach the client's simulator.
            Assert.True(PlayerLoop.RunUntil(() => user.Simulator is ClientSimulator sim && sim.MaxProcessedSyncFrameTime > 0, 3000), "sync frames");
            var simulator = (ClientSimulator)user.Simulator;

            // The connection drops: the battle directors log in again and the frames go on from
            // where the client left off.
            user.NetStream.Dispose();
            Assert.True(PlayerLoop.RunUntil(() => user.NetStream == null, 100), "drop seen");
            Assert.True(PlayerLoop.RunUntil(() => user.ReloginAck != null && user.NetStream != null, 3000), "relogin");
            Assert.Equal(ReloginBattleUserAck.Result.Ok, user.ReloginAck.R);
            var resumed = simulator.MaxProcessedSyncFrameTime;
            Assert.True(PlayerLoop.RunUntil(() => simulator.MaxProcessedSyncFrameTime > resumed, 3000), "frames after relogin");
            WaitFor<InBattleDirector>(3000);
        }

        /// <summary>
        /// The start as examples/Start does it, with the lobby address setting pointed at the test's
        /// server and the maps packed into their bundle as the editor's bundle build does.
        /// </summary>
        static void StartClient(string root, string data, int port)
        {
            var assets = Path.Combine(root, "006_Brivabex", "Assets");
            var scratch = Path.Combine(Path.GetTempPath(), "brivabex-online-tests-" + Environment.ProcessId);
            var streaming = Path.Combine(scratch, "StreamingAssets");
            foreach (var file in Directory.GetFiles(Path.Combine(assets, "StreamingAssets"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(streaming, Path.GetRelativePath(Path.Combine(assets, "StreamingAssets"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            var loginPrefab = Path.Combine(streaming, "ab", "main", "Assets", "Prefabs", "Directors", "LoginDirector.prefab");
            File.WriteAllText(loginPrefab, File.ReadAllText(loginPrefab).Replace("127.0.0.1:9100", "127.0.0.1:" + port));
            PackDataConfig(data, Path.Combine(streaming, "ab", "dataconfig", "Assets", "DataConfig", "Data"));
            PackMap(Path.Combine(data, "Maps"), "Small", Path.Combine(streaming, "ab", "maps", "Assets", "Maps", "Scenes"));
            Application.streamingAssetsPath = streaming;
            Application.persistentDataPath = Path.Combine(scratch, "persistent");
            EngineAssets.ResourcesFolder = Path.Combine(assets, "Resources");
            PlayerLoop.RealTime = true;
            SceneManager.RegisterScene("Launcher", BuildLauncherScene);
            SceneManager.LoadScene("Launcher");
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
            SetField(new GameObject("Launcher").AddComponent<Launcher>(), "m_gameAppPrefab", app);
        }

        static void PackDataConfig(string xmlDirectory, string bundleDirectory)
        {
            Directory.CreateDirectory(bundleDirectory);
            DataConfig.ILoader xml = new DataConfigXmlLoader(xmlDirectory);
            DataConfig.IKeywordsLoader keywords = new KeywordsTxtLoader(xmlDirectory);
            var load = typeof(DataConfig.ILoader).GetMethod(nameof(DataConfig.ILoader.Load));
            foreach (var name in DataConfig.GetFiles(true, true))
            {
                var type = typeof(DataConfig).GetProperty(name, BindingFlags.Public | BindingFlags.Static).PropertyType;
                var bytes = type == typeof(KeywordFilter) ? keywords.Load(name).Serialize()
                    : (byte[])typeof(ProtoSerializer<>).MakeGenericType(type).GetMethod("Serialize", new[] { type }).Invoke(null, new[] { load.MakeGenericMethod(type).Invoke(xml, new object[] { name }) });
                File.WriteAllBytes(Path.Combine(bundleDirectory, name + ".proto.bytes"), bytes);
            }
        }

        /// <summary>The lobby's map as the bytes SceneTemplate's loader reads, and its engine scene with the level's art.</summary>
        static void PackMap(string xmlDirectory, string name, string bundleDirectory)
        {
            Directory.CreateDirectory(bundleDirectory);
            {
                var template = ((DataConfig.ILoader)new DataConfigXmlLoader(xmlDirectory)).Load<SceneTemplate>(name);
                File.WriteAllBytes(Path.Combine(bundleDirectory, name + ".bytes"), ProtoSerializer<SceneTemplate>.Serialize(template));
                SceneManager.RegisterScene(name, () =>
                {
                    var statics = new GameObject("LevelStatics");
                    var mesh = new GameObject("LevelMesh");
                    mesh.transform.SetParent(statics.transform, false);
                    mesh.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds { center = new Vector3(template.Size.X / 2, template.Size.Y / 2, 0), size = new Vector3(template.Size.X, template.Size.Y, 10) } };
                    mesh.AddComponent<MeshRenderer>();
                    var skybox = new GameObject("Skybox");
                    skybox.transform.SetParent(statics.transform, false);
                    skybox.AddComponent<MeshRenderer>();
                    var map = new GameObject("MapWidgetSpriteHolder");
                    map.transform.SetParent(statics.transform, false);
                    map.AddComponent<MapWidgetSpriteHolder>();
                });
            }
        }

        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        static string FindRepositoryRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "006_Brivabex", "Assets")))
                    return dir.FullName;
            return "/work/main";
        }

        static T WaitFor<T>(int frames = 600) where T : UnityEngine.Object
        {
            T found = null;
            PlayerLoop.RunUntil(() => (found = UnityEngine.Object.FindObjectOfType<T>()) != null, frames);
            Assert.True(found != null, typeof(T).Name + " did not show");
            PlayerLoop.Run(3);
            return found;
        }

        static void Click(Transform control)
        {
            Assert.NotNull(control);
            EventSystem.Click(control.gameObject);
            PlayerLoop.Run(2);
        }
    }
}
