// Plain stand-in for the game's battle server, which is not rebuilt: one LiteNetLib UDP endpoint
// on this machine (connect key "cm", one Dvm.BasicMessage per packet as raw bytes, as the
// client's UdpNetStream sends them). Each started battle room runs 005's own ServerSimulator
// for its players; the server only steps it, feeds it the players' commands and connections,
// sends the sync frames it makes and hands the game result to the lobby. It holds no game
// rules of its own. With a replays folder, each battle is recorded as a ServerReplay (each step's
// events, with a full snapshot every BattleConfig.ServerReplayFullSyncFrameSaveInterval) and saved
// there under its FileName when the game is over.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Messages;
using Dvm;
using LiteNetLib;
using ProtoSharp;

namespace Brivabex.Server
{
    internal sealed class BattleServer : IDisposable
    {
        /// <summary>The address rooms are started at; the server listens on this machine only.</summary>
        public const string Address = "127.0.0.1";

        public const string ConnectKey = "cm";

        private readonly NetManager m_netManager;
        private readonly int m_port;
        private readonly string m_mapsDirectory;
        private readonly string m_replaysDirectory;
        private readonly Action<ulong, GameResult> m_onGameOver;
        private readonly ConcurrentQueue<Battle> m_startingBattles = new ConcurrentQueue<Battle>();
        // Everything below is touched by the battle thread only.
        private readonly Dictionary<string, Battle> m_battles = new Dictionary<string, Battle>();
        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private Thread m_thread;
        private volatile bool m_stopped;

        /// <param name="port">0 picks a free port.</param>
        /// <param name="mapsDirectory">Holds each scene's map (SceneTemplate) as {name}.xml.</param>
        /// <param name="onGameOver">Called on the battle thread with the room id and its result.</param>
        /// <param name="replaysDirectory">Where each battle's replay is saved; null records none.</param>
        public BattleServer(int port, string mapsDirectory, Action<ulong, GameResult> onGameOver, string replaysDirectory = null)
        {
            m_port = port;
            m_mapsDirectory = mapsDirectory;
            m_replaysDirectory = replaysDirectory;
            m_onGameOver = onGameOver;
            var listener = new EventBasedNetListener();
            listener.ConnectionRequestEvent += request => request.AcceptIfKey(ConnectKey);
            listener.NetworkReceiveEvent += (peer, reader, channel, method) => Receive(peer, reader.GetRemainingBytes());
            listener.PeerDisconnectedEvent += (peer, info) => Unbind(peer);
            m_netManager = new NetManager(listener) { IPv6Enabled = false };
        }

        public int Port => m_netManager.LocalPort;

        public void Start()
        {
            if (!m_netManager.Start(IPAddress.Loopback, IPAddress.IPv6Loopback, m_port))
                throw new SocketException((int)SocketError.AddressAlreadyInUse);
            m_thread = new Thread(Run) { IsBackground = true, Name = "BattleServer" };
            m_thread.Start();
        }

        /// <summary>Starts a room's battle; its players log in with the room's token.</summary>
        public void StartBattle(ulong battleRoomId, string loginToken, BattleSceneSettings settings)
        {
            m_startingBattles.Enqueue(new Battle { RoomId = battleRoomId, Token = loginToken, Settings = settings });
        }

        private void Run()
        {
            var step = DataConfig.Battle.ServerSimulatorDeltaTime;
            while (!m_stopped)
            {
                Battle battle;
                while (m_startingBattles.TryDequeue(out battle))
                    Start(battle);

                m_netManager.PollEvents();

                foreach (var b in m_battles.Values.ToList())
                {
                    try
                    {
                        // Steps of the configured size, as many as the wall clock has passed.
                        while (!b.IsOver && m_clock.ElapsedMilliseconds - b.StartTime >= b.Simulator.Time + step)
                            Step(b, step);
                    }
                    catch (Exception e)
                    {
                        LobbyServer.Log("Battle of room #{0} failed: {1}", b.RoomId, e);
                        b.IsOver = true;
                    }
                    if (b.IsOver && b.Peers.Count == 0)
                        m_battles.Remove(b.Token);
                }
                Thread.Sleep(5);
            }
        }

        private void Start(Battle battle)
        {
            try
            {
                var seed = new System.Random().Next();
                battle.Simulator = new ServerSimulator(new SimulatorHost(m_mapsDirectory), seed);
                battle.Scene = battle.Simulator.Start<BattleScene>(battle.Settings);
                if (m_replaysDirectory != null)
                    battle.Replay = new ServerReplay { FileName = string.Format("{0:yyyyMMdd-HHmmss}-room{1}.bytes", DateTime.Now, battle.RoomId), SceneSettings = battle.Settings, RandomSeed = seed };
                battle.StartTime = m_clock.ElapsedMilliseconds;
                m_battles.Add(battle.Token, battle);
            }
            catch (Exception e)
            {
                LobbyServer.Log("Battle of room #{0} could not start: {1}", battle.RoomId, e);
            }
        }

        private void Step(Battle battle, uint step)
        {
            var simulator = battle.Simulator;
            // Connections are the server's own commands, given once the player's entity exists;
            // they run in this step with the players'.
            foreach (var change in battle.Connections.ToList())
            {
                var player = battle.Scene.Players.FirstOrDefault(p => p.UserId == change.Key);
                if (player == null)
                    continue;
                simulator.InputCommand(player.ConnectionManager, change.Value ? new PlayerConnectCommand() : (Command.IArgs)new PlayerDisconnectCommand());
                battle.Connections.Remove(change.Key);
            }
            var own = simulator.CreateCommandFrame();
            if (own != null)
                simulator.OnCommandReceived(0, own);
            simulator.Simulate(step);
            var frame = simulator.CreateDeltaSyncFrame();
            battle.Frames.Add(frame);
            if (battle.Replay != null)
                Record(battle, frame);

            // The room is completed before the frame that ends the game goes out, so a client
            // that sees the end finds the result at the lobby.
            var process = battle.Scene.GameManager?.ProcessController;
            if (process != null && process.IsGameOver)
            {
                battle.IsOver = true;
                m_onGameOver(battle.RoomId, process.CreateGameResult());
                if (battle.Replay != null)
                    SaveReplay(battle.Replay);
            }

            if (battle.Peers.Count == 0)
                return;
            var data = frame.BasicMessage.ToBytes();
            foreach (var peer in battle.Peers.Values)
                peer.Send(data, DeliveryMethod.ReliableOrdered);
        }

        private static void Record(Battle battle, DeltaSyncFrame frame)
        {
            var replayFrame = battle.Replay.EnsureFrame(frame.Time);
            replayFrame.DeltaSyncFrame = frame;
            if (frame.Time >= battle.NextFullSyncTime)
            {
                // Kept as the bytes it is written as, since the snapshot holds the live states.
                replayFrame.FullSyncFrame = ProtoSerializer<FullSyncFrame>.Deserialize(ProtoSerializer<FullSyncFrame>.Serialize(battle.Simulator.CreateFullSyncFrame()));
                battle.NextFullSyncTime = frame.Time + DataConfig.Battle.ServerReplayFullSyncFrameSaveInterval;
            }
        }

        private void SaveReplay(ServerReplay replay)
        {
            Directory.CreateDirectory(m_replaysDirectory);
            var path = Path.Combine(m_replaysDirectory, replay.FileName);
            File.WriteAllBytes(path, ProtoSerializer<ServerReplay>.Serialize(replay));
            LobbyServer.Log("Replay saved to {0}", path);
        }

        private void Receive(NetPeer peer, byte[] data)
        {
            try
            {
                Answer(peer, ProtocolMessages.Serializers.Deserialize(BasicMessage.Create(data)));
            }
            catch (Exception e)
            {
                // The stream can no longer be trusted to line up with the client's requests.
                LobbyServer.Log("Battle peer {0} dropped: {1}", peer, e);
                peer.Disconnect();
            }
        }

        private void Answer(NetPeer peer, Message message)
        {
            var member = peer.Tag as Member;
            switch (message)
            {
                case LoginBattleUser login:
                {
                    var battle = Find(login.Token);
                    var result = Bind(peer, battle, login.UserId,
                        LoginBattleUserAck.Result.Ok, LoginBattleUserAck.Result.InvalidToken, LoginBattleUserAck.Result.InvalidUserId);
                    if (result != LoginBattleUserAck.Result.Ok)
                    {
                        Send(peer, new LoginBattleUserAck { R = result });
                        break;
                    }
                    Send(peer, new LoginBattleUserAck { R = result, SceneSettings = battle.Settings, ServerTime = battle.Simulator.Time });
                    Send(peer, battle.Simulator.CreateFullSyncFrame());
                    break;
                }
                case ReloginBattleUser relogin:
                {
                    var battle = Find(relogin.Token);
                    var result = Bind(peer, battle, relogin.UserId,
                        ReloginBattleUserAck.Result.Ok, ReloginBattleUserAck.Result.InvalidToken, ReloginBattleUserAck.Result.InvalidUserId);
                    Send(peer, result != ReloginBattleUserAck.Result.Ok
                        ? new ReloginBattleUserAck { R = result }
                        : new ReloginBattleUserAck
                        {
                            R = result,
                            ServerTime = battle.Simulator.Time,
                            // Every frame made since the last one the client holds.
                            DeltaSyncFrames = battle.Frames.Where(f => f.Time > relogin.LastSyncFrameTime).ToList(),
                        });
                    break;
                }
                case Heartbeat _:
                    Send(peer, new HeartbeatAck { ServerTime = member?.Battle.Simulator.Time ?? 0 });
                    break;
                case CommandFrame frame:
                    if (member != null && !member.Battle.IsOver)
                        member.Battle.Simulator.OnCommandReceived(member.UserId, frame);
                    break;
                default:
                    LobbyServer.Log("Battle peer {0} sent {1}, which has no answer here", peer, message.GetType().Name);
                    break;
            }
        }

        private Battle Find(string token)
        {
            Battle battle;
            return token != null && m_battles.TryGetValue(token, out battle) ? battle : null;
        }

        /// <summary>
        /// Ties the connection to a human player of the battle and tells the simulation the player
        /// is connected. A connection the same player had before is let go.
        /// </summary>
        private TResult Bind<TResult>(NetPeer peer, Battle battle, ulong userId, TResult ok, TResult invalidToken, TResult invalidUserId)
        {
            if (battle == null)
                return invalidToken;
            if (!battle.Settings.Players.Any(p => p.UserId == userId && !p.IsAI))
                return invalidUserId;

            Unbind(peer);
            NetPeer previous;
            if (battle.Peers.TryGetValue(userId, out previous) && previous != peer)
            {
                previous.Tag = null;
                previous.Disconnect();
            }
            battle.Peers[userId] = peer;
            peer.Tag = new Member { Battle = battle, UserId = userId };
            battle.Connections[userId] = true;
            return ok;
        }

        private void Unbind(NetPeer peer)
        {
            var member = peer.Tag as Member;
            if (member == null)
                return;
            peer.Tag = null;
            member.Battle.Peers.Remove(member.UserId);
            member.Battle.Connections[member.UserId] = false;
        }

        private static void Send(NetPeer peer, Message message)
        {
            peer.Send(message.BasicMessage.ToBytes(), DeliveryMethod.ReliableOrdered);
        }

        public void Dispose()
        {
            m_stopped = true;
            m_thread?.Join();
            m_netManager.Stop();
        }

        private sealed class Battle
        {
            public ulong RoomId;
            public string Token;
            public BattleSceneSettings Settings;
            public ServerSimulator Simulator;
            public BattleScene Scene;
            public long StartTime;
            public bool IsOver;
            /// <summary>Every delta frame of the battle, for players who log in again.</summary>
            public readonly List<DeltaSyncFrame> Frames = new List<DeltaSyncFrame>();
            public readonly Dictionary<ulong, NetPeer> Peers = new Dictionary<ulong, NetPeer>();
            /// <summary>Players who connected (true) or left (false) since the last step.</summary>
            public readonly Dictionary<ulong, bool> Connections = new Dictionary<ulong, bool>();
            /// <summary>The battle's recording, when the server saves replays.</summary>
            public ServerReplay Replay;
            public uint NextFullSyncTime;
        }

        private sealed class Member
        {
            public Battle Battle;
            public ulong UserId;
        }

        /// <summary>The simulation's surroundings: logs, 005's physics wrapper and the maps.</summary>
        private sealed class SimulatorHost : PhysicsWrapper, Simulator.IContext, SceneTemplate.ILoader
        {
            private readonly string m_mapsDirectory;

            public SimulatorHost(string mapsDirectory)
            {
                m_mapsDirectory = mapsDirectory;
            }

            SceneTemplate SceneTemplate.ILoader.Load(string path, bool flipX, bool flipY)
            {
                var template = ((DataConfig.ILoader)new DataConfigXmlLoader(m_mapsDirectory)).Load<SceneTemplate>(path);
                template.Validate();
                return template;
            }

            void Simulator.IContext.LogDebug(SimulatorObject sender, string msg, params object[] args) { }
            void Simulator.IContext.LogInfo(SimulatorObject sender, string msg, params object[] args) { }
            void Simulator.IContext.LogWarning(SimulatorObject sender, string msg, params object[] args) => LobbyServer.Log("Battle warning: " + msg, args);
            void Simulator.IContext.LogError(SimulatorObject sender, string msg, params object[] args) => LobbyServer.Log("Battle error: " + msg, args);
            void Simulator.IContext.DrawCircle(SimulatorObject sender, Vector2D center, float raduis) { }
            void Simulator.IContext.DrawAABB(SimulatorObject sender, AABB aabb) { }
            void Simulator.IContext.DrawLine(SimulatorObject sender, Vector2D from, Vector2D to) { }
        }
    }
}
