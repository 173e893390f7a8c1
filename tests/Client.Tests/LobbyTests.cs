using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Brivabex.App;
using Brivabex.Login;
using Brivabex.Main;
using Brivabex.Protocol;
using Brivabex.Protocol.Utils;
using Brivabex.Server;
using ProtoSharp;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class LobbyTests
    {
        [Fact]
        public void LoginReachesMainWindowAndOpensLobbyScreens()
        {
            var log = new StreamWriter("/tmp/lobby/run.log") { AutoFlush = true };
            Console.SetOut(log);
            Console.SetError(log);
            var root = FindRepositoryRoot();
            var data = Path.Combine(root, "005_BrivabexProtocol", "data");
            Brivabex.Server.Program.Initialize(data);
            using var server = new LobbyServer(0, 0, Path.Combine(data, "Maps"));
            server.Start();
            StartClient(root, server.Port);
            try
            {
                // A new player names himself first.
                var nameBox = WaitFor<Brivabex.UI.InputBox>();
                nameBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Tester";
                Click(nameBox.transform.Find("ButtonGroup1/Button0"));

                // The sign-in calendar opens on the first login of the day; signing in pays today's reward.
                var signIn = WaitFor<SignInWindow>();
                Assert.Equal(DateTime.DaysInMonth(DateTime.UtcNow.Year, DateTime.UtcNow.Month), signIn.transform.Find("Days").childCount - 1);
                var gold = Brivabex.App.AppRuntime.User.Entity.Player.Gold.Value;
                Click(signIn.transform.Find("SignInButton"));
                var rewards = WaitFor<RewardsWindow>();
                Assert.True(Brivabex.App.AppRuntime.User.Entity.Player.IsSignIn(Brivabex.Protocol.Utils.ServerTimeHelper.ToServerResetTime(Brivabex.Protocol.Utils.ServerTimeHelper.UtcNow).Date));
                Click(rewards.transform.Find("ConfirmButton"));

                var main = WaitFor<MainWindow>();
                Assert.Equal("1", main.transform.Find("Status/Level").GetComponent<UnityEngine.UI.Text>().text);

                // Home page: daily missions listed, each with its name.
                Click(main.transform.Find("EntryBar/Home"));
                Assert.True(main.HomePage.Active);
                Click(main.transform.Find("Pages/Home/Pane_DailyMission"));
                var missions = WaitFor<DailyMissionWindow>();
                var slots = missions.transform.Find("Content").Cast<Transform>().Where(t => t.name.StartsWith("Slot") && t.gameObject.activeSelf).ToList();
                Assert.Equal(Brivabex.App.AppRuntime.User.Entity.Missions.EveryDayProcessMissions.Count(m => m != null), slots.Count);
                Assert.NotEmpty(slots);
                Close(missions);
            }
            finally
            {
                Dump();
            }
        }

        /// <summary>
        /// The start as examples/Start does it: the shipped streaming assets copied to the player's
        /// folder with the config tables packed into the dataconfig bundle, the lobby address setting
        /// pointed at the test's server, and the scene "Launcher".
        /// </summary>
        static void StartClient(string root, int port)
        {
            var assets = Path.Combine(root, "006_Brivabex", "Assets");
            var scratch = Path.Combine(Path.GetTempPath(), "brivabex-lobby-tests-" + Environment.ProcessId);
            var streaming = Path.Combine(scratch, "StreamingAssets");
            foreach (var file in Directory.GetFiles(Path.Combine(assets, "StreamingAssets"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(streaming, Path.GetRelativePath(Path.Combine(assets, "StreamingAssets"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            var loginPrefab = Path.Combine(streaming, "ab", "main", "Assets", "Prefabs", "Directors", "LoginDirector.prefab");
            File.WriteAllText(loginPrefab, File.ReadAllText(loginPrefab).Replace("127.0.0.1:9100", "127.0.0.1:" + port));
            PackDataConfig(Path.Combine(root, "005_BrivabexProtocol", "data"), Path.Combine(streaming, "ab", "dataconfig", "Assets", "DataConfig", "Data"));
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
                byte[] bytes;
                if (type == typeof(KeywordFilter))
                    bytes = keywords.Load(name).Serialize();
                else
                {
                    var table = load.MakeGenericMethod(type).Invoke(xml, new object[] { name });
                    bytes = (byte[])typeof(ProtoSerializer<>).MakeGenericType(type).GetMethod("Serialize", new[] { type }).Invoke(null, new[] { table });
                }
                File.WriteAllBytes(Path.Combine(bundleDirectory, name + ".proto.bytes"), bytes);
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

        /// <summary>Presses the close button of the frame around a popup window, and waits until it is gone.</summary>
        static void Close(Component window)
        {
            var frame = window.transform;
            while (frame != null && frame.Find("CloseButton") == null)
                frame = frame.parent;
            Click(frame.Find("CloseButton"));
            Assert.True(PlayerLoop.RunUntil(() => window == null, 100), window.name + " did not close");
            PlayerLoop.Run(3);
        }

        static void Dump()
        {
            var ui = GameObject.Find("UIRoot");
            if (ui) foreach (Transform c in ui.transform.Find("Normal")) Console.WriteLine("UI " + c.name);
            if (ui) foreach (Transform c in ui.transform.Find("Topmost")) Console.WriteLine("UI top " + c.name);
            if (GameApp.Instance) foreach (Transform c in GameApp.Instance.transform) Console.WriteLine("App " + c.name);
        }
    }
}
