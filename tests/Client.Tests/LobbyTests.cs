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

                // Player info: the card shows the player; a new signature goes to the server.
                Click(main.transform.Find("Pages/Home/Pane_PlayerInfo"));
                var info = WaitFor<PlayerInfoWindow>();
                Assert.Equal("Tester", info.transform.Find("PlayerInfoView/Name/Text").GetComponent<UnityEngine.UI.Text>().text);
                Click(info.transform.Find("PlayerInfoView/Signature"));
                var signatureBox = WaitFor<Brivabex.UI.InputBox>();
                signatureBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Hello";
                Click(signatureBox.transform.Find("ButtonGroup2/Button0"));
                Assert.True(PlayerLoop.RunUntil(() => signatureBox == null, 300), "the signature box did not close");
                Assert.Equal("Hello", Brivabex.App.AppRuntime.User.Entity.Player.Signature);
                Assert.Equal("Hello", info.transform.Find("PlayerInfoView/Signature/Text").GetComponent<UnityEngine.UI.Text>().text);
                Close(info);

                // Contacts: nobody followed yet; the list offers to follow a player by id.
                Click(main.transform.Find("Pages/Home/Pane_PlayerInfo/Following"));
                var contacts = WaitFor<ContactListWindow>();
                Assert.True(PlayerLoop.RunUntil(() => contacts.transform.Find("ContactListView(Clone)/ScrollView/Viewport/Content/AddButton")?.gameObject.activeSelf == true, 300), "no add button");
                Close(contacts);

                // The sign-in calendar again: today is signed.
                Click(main.transform.Find("Pages/Home/Pane_SignIn"));
                signIn = WaitFor<SignInWindow>();
                Assert.True(signIn.transform.Find("HasSignInButton").gameObject.activeSelf);
                Close(signIn);

                // Treasure chests: one widget per slot the package may hold, all empty for a new player.
                Click(main.transform.Find("Pages/Home/Pane_TreasureChest"));
                var chests = WaitFor<TreasureChestWindow>();
                var chestSlots = chests.transform.Find("Content").GetComponentsInChildren<Brivabex.UI.TreasureChestSlotWidget>();
                Assert.Equal((int)Brivabex.App.AppRuntime.User.Entity.Package.MaxTreasureSlotCount, chestSlots.Length);
                Assert.All(chestSlots, slot => Assert.False(slot.transform.Find("Item").gameObject.activeSelf));
                Close(chests);

                // Feedback: the text and a contact go to the server, which acknowledges them.
                Click(main.transform.Find("Pages/Home/Pane_Feedback"));
                var feedback = WaitFor<FeedbackWindow>();
                feedback.transform.Find("ContactInformation/QQ/InputField").GetComponent<UnityEngine.UI.InputField>().text = "12345";
                feedback.transform.Find("Detail").GetComponent<UnityEngine.UI.InputField>().text = "Works.";
                Click(feedback.transform.Find("CommitButton"));
                var done = WaitFor<Brivabex.UI.MessageBox>();
                Click(done.transform.Find("ButtonGroup1/Button0"));
                Assert.True(PlayerLoop.RunUntil(() => feedback == null, 100));

                // Battle page: the world rankings (empty, no battle has been scored).
                Click(main.transform.Find("EntryBar/Battle"));
                Click(main.transform.Find("Pages/Battle/Pane_RankingList"));
                var rankings = WaitFor<RankingListWindow>();
                Assert.True(PlayerLoop.RunUntil(() => rankings.transform.Find("RankingListViewHolder").childCount > 0, 300), "no ranking list");
                Assert.Equal("RankingListWindow.NoRanking", rankings.GetComponentInChildren<RankingListView>().transform.Find("SelfRank/Intro").GetComponent<UnityEngine.UI.Text>().text);
                Close(rankings);

                // Status bar: settings (the music switch flips the stored preference).
                Click(main.transform.Find("Status/Settings"));
                var settings = WaitFor<SettingsWindow>();
                var music = Brivabex.App.AppRuntime.AudioControl.PreferenceMusicEnabled;
                Click(settings.transform.Find("SwitchMusic/Hit"));
                Assert.Equal(!music, (bool)Brivabex.App.AppRuntime.AudioControl.PreferenceMusicEnabled);
                Assert.Equal(!music, settings.transform.Find("SwitchMusic").GetComponent<Brivabex.UI.CmToggle>().isOn);
                Close(settings);

                // Sharing: the menu offers the QR code, which shows the app's address as a picture.
                Click(main.transform.Find("Status/Share"));
                var share = WaitFor<ShareWindow>();
                Click(share.transform.Find("QRCode"));
                var qr = WaitFor<QRCodeWindow>();
                Assert.True(PlayerLoop.RunUntil(() => qr.transform.Find("Code").gameObject.activeSelf, 100), "no QR code");
                Assert.True(qr.transform.Find("Code").GetComponent<UnityEngine.UI.RawImage>().texture.width > 0);
                Close(qr);

                // Scanning: the camera window opens and closes.
                Click(main.transform.Find("Status/Scan"));
                var scan = WaitFor<QRScanWindow>();
                Assert.True(PlayerLoop.RunUntil(() => scan.transform.Find("ButtonClose").gameObject.activeSelf, 300), "the camera did not start");
                Click(scan.transform.Find("ButtonClose"));
                Assert.True(PlayerLoop.RunUntil(() => scan == null, 100));

                // Cyclopedia page: items and maps, one row each, the first selected.
                Click(main.transform.Find("EntryBar/Cyclopedia"));
                Click(main.transform.Find("Pages/Cyclopedia/Pane_Items"));
                var items = WaitFor<ItemListWindow>();
                var itemRows = items.transform.Find("ItemList/Viewport/Content").Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
                Assert.Equal(Brivabex.Protocol.DataConfig.Items.PickableItems.Select(i => i.Id), itemRows.Select(t => t.name));
                Assert.Equal("Item.Name:" + itemRows[0].name, items.transform.Find("SelectedItemName/Text").GetComponent<UnityEngine.UI.Text>().text);
                Close(items);

                Click(main.transform.Find("Pages/Cyclopedia/Pane_Characters"));
                var characters = WaitFor<CharacterListWindow>();
                var characterWidgets = characters.transform.Find("ScrollView/Viewport/Content").GetComponentsInChildren<Brivabex.UI.CharacterWidgetLockable>(true);
                Assert.Equal(Brivabex.Protocol.DataConfig.Characters.Characters.Select(c => c.Id).OrderBy(id => id), characterWidgets.Select(w => w.name).OrderBy(id => id));
                Close(characters);

                Click(main.transform.Find("Pages/Cyclopedia/Pane_Runes"));
                var runes = WaitFor<RuneConfigWindow>();
                Assert.Equal(Brivabex.App.AppRuntime.User.Entity.Rune.RunePagesCount, runes.transform.Find("PageList").Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name != "NewPage"));
                Assert.Equal(0, runes.PageIndex);
                Close(runes);

                Click(main.transform.Find("Pages/Cyclopedia/Pane_Maps"));
                var maps = WaitFor<MapListWindow>();
                var mapRows = maps.transform.Find("MapsList/Viewport/Content").Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
                Assert.Equal(Brivabex.Protocol.DataConfig.User.SceneUnlock.Select(m => m.Name), mapRows.Select(t => t.name));
                Assert.NotNull(maps.transform.Find("MapImage").GetComponent<UnityEngine.UI.Image>().sprite);
                Close(maps);

                // The developer screen, as the entry switch opens it: it logs in again and adds resources.
                var gold = Brivabex.App.AppRuntime.User.Entity.Player.Gold.Value;
                GameApp.Instance.Reset("ModifyUserDirector");
                var developer = WaitFor<Brivabex.Users.ModifyUserWindow>();
                Assert.True(PlayerLoop.RunUntil(() => Brivabex.App.AppRuntime.User != null && developer.MissionCount.options.Count > 0, 600), "the developer screen did not log in");
                Assert.Equal("1000", developer.Gold.text);
                Click(developer.transform.Find("IncreaseResources"));
                Assert.True(PlayerLoop.RunUntil(() => Brivabex.App.AppRuntime.User.Entity.Player.Gold.Value == gold + 1000, 300), "no gold added");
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
