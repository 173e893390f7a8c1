using System;
using System.IO;
using System.Linq;
using Brivabex.App;
using Brivabex.Main;
using Brivabex.UI;
using Brivabex.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Starts the client afresh for a test as examples/Start does (ClientStart), with the lobby
    /// address setting pointed at a new in-process server stand-in on free ports, and runs frames
    /// until AppDirector has loaded and handed on to RootDirector. The engine stand-in is one
    /// global state, so what an earlier test left in it is cleared first.
    /// </summary>
    internal static class ClientHost
    {
        static readonly object s_lock = new object();
        static bool s_initialized;

        public static LobbyServer Server { get; private set; }

        /// <summary>The folder in which the server saves each battle's replay.</summary>
        public static string Replays { get; private set; }

        /// <summary>firstStart: no login is kept from before, so the channel's choices show and QQ is pressed.</summary>
        public static void Start(bool firstStart = true, string updateUrl = null)
        {
            lock (s_lock)
            {
                if (firstStart)
                    Msdk.WGPlatform.Instance.WGLogout();
                var data = Path.Combine(AppContext.BaseDirectory, "data");
                if (!s_initialized)
                    Program.Initialize(data);
                s_initialized = true;
                Server?.Dispose();
                PlayerLoop.Reset();
                PlayerLoop.RealTime = false;
                Replays = Directory.CreateTempSubdirectory("replays").FullName;
                Server = new LobbyServer(0, 0, Path.Combine(data, "Maps"), Replays);
                Server.Start();
                ClientStart.Load("127.0.0.1:" + Server.Port, updateUrl);
                // AppDirector's loading thread runs on the wall clock, so frames are spaced out while it works.
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<RootDirector>() != null || !Pause(), 30000));
                if (firstStart)
                    Click(WaitFor<Brivabex.Login.ChannelLoginWindow>().transform.Find("Tencent/QQ"));
            }
        }

        /// <summary>Spaces frames out on the wall clock, on which the server stand-in answers.</summary>
        public static bool Pause()
        {
            System.Threading.Thread.Sleep(1);
            return true;
        }

        /// <summary>Sends each request once the user takes it (one at a time: the lobby's own come first) and waits for its answer.</summary>
        public static void Send(params Func<Brivabex.Users.IRequest>[] requests)
        {
            foreach (var request in requests)
            {
                Brivabex.Users.IRequest sent = null;
                Assert.True(PlayerLoop.RunUntil(() => TryRequest(() => sent = request()) || !Pause(), 3000));
                sent.Send();
                Assert.True(PlayerLoop.RunUntil(() => sent.IsCompleted || !Pause(), 3000));
            }
        }

        /// <summary>
        /// A second player beside the one the client shows: another of the client's own Users, made
        /// for the test's server as LoginDirector.LoginServer makes one; its login, and each of its
        /// requests after, is yielded from a director's coroutine, and its messages come in with the frames.
        /// </summary>
        public static Brivabex.Users.User SecondUser(string uid, out Brivabex.Users.IRequest login)
        {
            var user = Brivabex.Users.User.Create(Brivabex.Users.Server.Parse("127.0.0.1:" + Server.Port));
            login = user.Login(new Brivabex.Protocol.Messages.LoginCredentials { Platform = AppRuntime.Platform.Id, Channel = AppRuntime.Platform.Channel.Id, Uid = uid, Token = "token" },
                SystemInfo.deviceUniqueIdentifier, Application.version, AppRuntime.LocalManifestVersion);
            return user;
        }

        /// <summary>A second player, logged in: its login is yielded in a coroutine of the director on top, once the lobby's own requests are done (its RequestDirector connects it).</summary>
        public static Brivabex.Users.User SecondPlayer(string uid)
        {
            var user = SecondUser(uid, out var login);
            CoroutineDirector top = null;
            Assert.True(PlayerLoop.RunUntil(() => (top = GameApp.Instance.DirectorStack.Top as CoroutineDirector) != null && !AppRuntime.User.Requesting || !Pause(), 3000));
            top.CreateCoroutine(new object[] { login }.GetEnumerator());
            Assert.True(PlayerLoop.RunUntil(() => login.IsCompleted || !Pause(), 3000), "second player's login");
            return user;
        }

        static bool TryRequest(Action request)
        {
            try { request(); return true; }
            catch (InvalidOperationException) { return false; }
        }

        public static T WaitFor<T>(int frames = 600) where T : UnityEngine.Object
        {
            T found = null;
            PlayerLoop.RunUntil(() => (found = UnityEngine.Object.FindObjectOfType<T>()) != null || !Pause(), frames);
            Assert.True(found != null, typeof(T).Name + " did not show");
            PlayerLoop.Run(3);
            return found;
        }

        public static void Click(UnityEngine.Transform control)
        {
            Assert.NotNull(control);
            EventSystem.Click(control.gameObject);
            PlayerLoop.Run(2);
        }

        /// <summary>The lobby: a new player names himself and signs in for the day on the first visit.</summary>
        public static MainWindow ToMainWindow(string name)
        {
            MainWindow main = null;
            InputBox nameBox = null;
            Assert.True(PlayerLoop.RunUntil(() => (main = UnityEngine.Object.FindObjectOfType<MainWindow>()) != null
                || (nameBox = UnityEngine.Object.FindObjectOfType<InputBox>()) != null || !Pause(), 3000));
            if (main == null)
            {
                nameBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = name;
                Click(nameBox.transform.Find("ButtonGroup1/Button0"));
                Click(WaitFor<SignInWindow>().transform.Find("SignInButton"));
                Click(WaitFor<RewardsWindow>().transform.Find("ConfirmButton"));
                main = WaitFor<MainWindow>();
            }
            CloseAnnouncement();
            return main;
        }

        /// <summary>The lobby's own first requests: the server's announcement shows and is closed, and the lobby is on top again.</summary>
        public static void CloseAnnouncement()
        {
            Click(WaitFor<AnnouncementWindow>().transform.Find("ConfirmButton"));
            Assert.True(PlayerLoop.RunUntil(() => GameApp.Instance.DirectorStack.Top is MainDirector || !Pause(), 3000));
        }

        /// <summary>A tap on a popup's background.</summary>
        public static void ClickBackground(UnityEngine.Component popup)
        {
            var widgets = popup.transform.parent?.GetComponent<PopupWidgets>();
            if (widgets == null)
                return;
            var background = widgets.transform.Find("ModelBackground");
            var image = background.Find("Image");
            Click(image.gameObject.activeInHierarchy ? image : background.Find("Text"));
        }

        /// <summary>Moves the stick toward the nearest live mouse, or toward the target given first.</summary>
        public static void ChaseMouse(Brivabex.Battle.BattleUser user, Brivabex.Physics.Vector2D? target = null)
        {
            var me = user.Scene.Players.First(p => p.UserId == user.Scene.Simulator.LocalUserId).CharacterManager.CurrentCharacter;
            if (target == null)
                target = user.Scene.Mice.Where(m => m.Life.IsAlive).Select(m => m.Transform.Position)
                    .OrderBy(p => Brivabex.Physics.Vector2D.Distance(p, me.Transform.Position)).Cast<Brivabex.Physics.Vector2D?>().FirstOrDefault();
            if (me == null || target == null)
                return;
            // Along the map's paths, toward the next corner on the way.
            var to = target.Value;
            if (user.Scene.NavMesh.FindPath(me.Transform.Position, to, out var path) == Brivabex.PathFinding.FindPathResult.Success && path.Count > 1)
                to = path[1];
            var d = to - me.Transform.Position;
            var direction = new Vector2(d.X, d.Y).normalized;
            // A cat hits on touching, and a blocker on the way is gone round: it steps aside now and then.
            Stick(Time.frameCount % 60 < 10 ? new Vector2(-direction.y, direction.x) : direction);
        }

        /// <summary>The game-over message and the result banner each wait for a tap, then the results show.</summary>
        public static Brivabex.UI.PostBattleWindow TapToResults(int frames)
        {
            Brivabex.UI.PostBattleWindow results = null;
            Assert.True(PlayerLoop.RunUntil(() =>
            {
                var tap = UnityEngine.Object.FindObjectOfType<Brivabex.UI.TapToContinueWindow>();
                if (tap != null)
                    ClickBackground(tap);
                return (results = UnityEngine.Object.FindObjectOfType<Brivabex.UI.PostBattleWindow>()) != null || !Pause();
            }, frames), "results");
            return results;
        }

        /// <summary>The results' confirm button, once it shows.</summary>
        public static void ConfirmResults(Brivabex.UI.PostBattleWindow results)
        {
            var confirm = results.transform.Find("Rewards/Confirm");
            Assert.True(PlayerLoop.RunUntil(() => confirm.gameObject.activeInHierarchy || !Pause(), 3000), "confirm");
            Click(confirm);
        }

        /// <summary>Calls a method by name as an animation event does.</summary>
        public static void Invoke(object target, string method) =>
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(target, null);

        /// <summary>The stick's axes, as a drag on the HUD's joystick sets them.</summary>
        public static void Stick(Vector2 direction)
        {
            var stick = UnityEngine.Object.FindObjectOfType<VirtualJoystick>();
            if (stick == null)
                return;
            Axis(stick, "m_horizontalVirtualAxis").Update(direction.x);
            Axis(stick, "m_verticalVirtualAxis").Update(direction.y);
        }

        static UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis Axis(VirtualJoystick stick, string field)
        {
            return (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis)typeof(VirtualJoystick)
                .GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(stick);
        }
    }
}
