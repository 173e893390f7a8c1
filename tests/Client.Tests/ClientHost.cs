using System;
using System.IO;
using Brivabex.App;
using Brivabex.Server;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Starts the client afresh for a test as examples/Start does (ClientStart), with the lobby
    /// address setting pointed at a new in-process server stand-in on free ports, and runs frames
    /// until AppDirector has loaded and handed on to RootDirector. The engine stand-in is one
    /// global state, so what an earlier test left in it is cleared first.
    /// </summary>
    public static class ClientHost
    {
        static readonly object s_lock = new object();
        static bool s_initialized;

        public static LobbyServer Server { get; private set; }

        public static void Start()
        {
            lock (s_lock)
            {
                var data = Path.Combine(AppContext.BaseDirectory, "data");
                if (!s_initialized)
                    Program.Initialize(data);
                s_initialized = true;
                Server?.Dispose();
                PlayerLoop.Reset();
                PlayerLoop.RealTime = false;
                Server = new LobbyServer(0, 0, Path.Combine(data, "Maps"));
                Server.Start();
                ClientStart.Load("127.0.0.1:" + Server.Port);
                // AppDirector's loading thread runs on the wall clock, so frames are spaced out while it works.
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<RootDirector>() != null || !Pause(), 30000));
            }
        }

        static bool Pause()
        {
            System.Threading.Thread.Sleep(1);
            return true;
        }
    }
}
