// Plain stand-in for the game's lobby server, which is not rebuilt. It only hosts 005's own
// entity logic for the client to talk to; it holds no game rules of its own.
using System;
using System.IO;
using System.Threading;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    public static class Program
    {
        /// <summary>The lobby port the client's shipped address setting points at (127.0.0.1:9100, as the client's LoginDirector prefab ships it).</summary>
        public const int DefaultPort = 9100;

        /// <summary>The battle server stand-in's UDP port on this machine; battle rooms name it to the client.</summary>
        public const int DefaultBattlePort = 9101;

        /// <summary>
        /// Usage: Brivabex.Server [--port N] [--battle-port N] [--data DIR] [--replays DIR]. The data
        /// DIR holds 005's config tables and maps and defaults to the data folder copied beside the
        /// program; with --replays, each battle's replay is saved in that folder.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = DefaultPort;
            int battlePort = DefaultBattlePort;
            string dataDirectory = Path.Combine(AppContext.BaseDirectory, "data");
            string replaysDirectory = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--battle-port": battlePort = int.Parse(args[i + 1]); break;
                    case "--data": dataDirectory = args[i + 1]; break;
                    case "--replays": replaysDirectory = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Usage: Brivabex.Server [--port N] [--battle-port N] [--data DIR] [--replays DIR]");
                        return 2;
                }
            }

            Initialize(dataDirectory);
            using (var server = new LobbyServer(port, battlePort, Path.Combine(dataDirectory, "Maps"), replaysDirectory))
            {
                server.Start();
                Console.WriteLine("Lobby server stand-in listening on 127.0.0.1:{0}, battle server on UDP 127.0.0.1:{1}", server.Port, server.BattlePort);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }

        /// <summary>
        /// Loads the message ids and serializers and the config tables the entities read. Runs once.
        /// </summary>
        public static void Initialize(string dataDirectory)
        {
            ProtocolMessages.InitializeSerializers();
            if (!DataConfig.IsInitialized)
                DataConfig.Initialize(new DataConfigXmlLoader(dataDirectory), new KeywordsTxtLoader(dataDirectory));
        }
    }
}
