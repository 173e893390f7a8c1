/*
 * Drives one player's side of a battle. It sets up standalone, network or replay mode and runs a
 * simulator against a smoothed clock each frame. In network mode it also exchanges messages with
 * the battle server. Outgoing requests wait in a send queue that LateUpdate flushes. Requests that
 * expect a reply then wait in a receive queue, which Update matches in order against incoming
 * messages; unmatched messages are buffered for the network simulation step. Heartbeat replies
 * keep the clock aligned with server time and fill a rolling history of network statistics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using Brivabex.App;
using Brivabex.Network;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Dvm;
using UnityEngine;

namespace Brivabex.Battle {
    /// <summary>
    /// Being a Unity component gives it Update, LateUpdate, InvokeRepeating and coroutines. Update
    /// receives and simulates before LateUpdate sends, so command frames made during a frame go out
    /// in that same frame.
    /// </summary>
    class BattleUser : CmBehaviour {
        /// <summary>
        /// Ids of buffered messages that Simulate_Network hands to the client simulator as full or
        /// delta sync frames; any other id is only logged there.
        /// </summary>
        private const int FullSyncFrameMessageId = 22;
        private const int DeltaSyncFrameMessageId = 23;

        /// <summary>
        /// Chooses the transport in Connect: UDP with a connect key when set, otherwise TCP through
        /// Connector.
        /// </summary>
        [SerializeField]
        private bool m_useUdp = false;

        /// <summary>
        /// Cap on the extra catch-up steps Simulate_Network may run in one frame when the simulator
        /// lags the clock.
        /// </summary>
        [SerializeField]
        private uint m_maxSimulateSteps = 3;

        /// <summary>
        /// Seconds of net statistics history kept; EnsureNetStatsFrame drops older frames.
        /// </summary>
        [SerializeField]
        private float m_maxNetStatsSampleTime = 60.0f;

        /// <summary>
        /// Window in seconds for Ping, RoundTripTime and the byte rates; only frames inside both
        /// this window and the kept history count.
        /// </summary>
        [SerializeField]
        private float m_netStatsSampleTime = 5.0f;

        /// <summary>
        /// Seconds between Heartbeat calls, also used as the delay before the first one.
        /// </summary>
        [SerializeField]
        private float m_heartbeatInterval = 1.0f;

        [SerializeField]
        private string m_udpConnectKey = "cm";

        /// <summary>
        /// Timeout handed to NetPing when network mode is initialized.
        /// </summary>
        [SerializeField]
        private int m_pingTimeout = 1000;

        /// <summary>
        /// Smoothing band in seconds. Inside it the local clock runs at frame speed; outside it the
        /// clock runs slower or faster by m_clockAdjustmentRatio.
        /// </summary>
        [SerializeField]
        private float m_clockAdjustmentThreshold = 0.005f;

        [SerializeField]
        private float m_clockAdjustmentRatio = 0.05f;

        /// <summary>
        /// Gap in seconds beyond which Synchronize stops smoothing and jumps the local clock.
        /// </summary>
        [SerializeField]
        private float m_clockDesyncThreshold = 1.0f;

        private BattleMode m_mode;
        private int m_randomSeed;
        private IPEndPoint m_serverAddress;
        private string m_loginToken;
        /// <summary>
        /// Requests waiting for SendMessages. After sending, only those with a response type move
        /// to m_receivingRequests, in send order.
        /// </summary>
        private Queue<Request> m_sendingRequests = new Queue<Request>();
        private Queue<Request> m_receivingRequests = new Queue<Request>();
        /// <summary>
        /// Incoming messages that answered no pending request. The list is null when empty, created
        /// lazily, and cleared after Simulate_Network processes it.
        /// </summary>
        private List<Message> m_messages;
        private INetStream m_netStream;
        private ulong m_userId;
        private LoginBattleUserAck m_loginAck;
        private ReloginBattleUserAck m_reloginAck;
        private BattleSceneSettings m_sceneSettings;
        private Simulator m_simulator;
        private BattleScene m_scene;
        private CommandManager m_commandManager;
        /// <summary>
        /// Sync clock time in milliseconds at the last Simulate call; the next step's length is
        /// measured from it.
        /// </summary>
        private uint m_lastSimulateTime;
        private Player m_localPlayer;
        /// <summary>
        /// Net stats samples in time order, oldest first.
        /// </summary>
        private LinkedList<NetStatsFrame> m_netStatsFrames = new LinkedList<NetStatsFrame>();
        private SynchronizedClock m_syncClock;
        private ServerReplay m_replay;
        private NetPing m_netPing;
        /// <summary>
        /// Set on session expiry or by callers. Simulate still advances m_lastSimulateTime while
        /// this is set.
        /// </summary>
        private bool m_pauseSimulator = false;

        public event Action OnSimulatorStarted;

        /// <summary>
        /// Used for local play. The clock starts from zero server time and only advances with frame
        /// time, because no heartbeat ever synchronizes it without a connection.
        /// </summary>
        public void InitializeStandalone(ulong userId, int randomSeed, BattleSceneSettings sceneSettings, BattleMode mode) {
            m_mode = mode;
            m_randomSeed = randomSeed;
            m_userId = userId;
            m_sceneSettings = sceneSettings;
            m_syncClock = new SynchronizedClock(this);
        }

        /// <summary>
        /// Only records connection data. The scene settings and the clock come later from a
        /// successful Login, so StartSimulator needs that login first.
        /// </summary>
        public void InitializeNetwork(string serverAddress, ulong userId, string loginToken) {
            m_mode = BattleMode.Network;
            m_serverAddress = serverAddress.ParseIPEndPoint();
            m_userId = userId;
            m_loginToken = loginToken;
            m_netPing = new NetPing(m_serverAddress.Address.ToString(), m_pingTimeout);

            AppRuntime.User.OnSessionExpired += OnSessionExpired;
        }

        /// <summary>
        /// A positive userId must match a player in the replay, or ArgumentException is thrown.
        /// Zero picks the first non-AI player, and LINQ First throws if there is none.
        /// </summary>
        public void InitializeReplay(ServerReplay replay, ulong userId) {
            if (replay.SceneSettings.Players == null || replay.SceneSettings.Players.Length == 0) {
                throw new InvalidOperationException("Cannot play server replay of dev mode");
            }

            m_mode = BattleMode.Replay;
            if (userId > 0) {
                var player = replay.SceneSettings.Players.FirstOrDefault(p => p.UserId == userId);
                if (player == null) {
                    throw new ArgumentException("userId");
                }
                m_userId = player.UserId;
            } else {
                var player = replay.SceneSettings.Players.First(p => !p.IsAI);
                m_userId = player.UserId;
            }
            m_sceneSettings = replay.SceneSettings;
            m_replay = replay;
            m_syncClock = new SynchronizedClock(this);
        }

        /// <summary>
        /// Releases the ping helper and the stream, and unhooks the session handler added in
        /// InitializeNetwork. The unhook is skipped when AppRuntime.User is null.
        /// </summary>
        protected override void OnDispose() {
            DisposableObject.SafeDispose(ref m_netPing);
            DisposableObject.SafeDispose(ref m_netStream);

            if (AppRuntime.User != null) {
                AppRuntime.User.OnSessionExpired -= OnSessionExpired;
            }

            base.OnDispose();
        }

        /// <summary>
        /// The clock advances first and received messages are buffered next, so Simulate sees this
        /// frame's time and messages.
        /// </summary>
        private void Update() {
            if (m_syncClock != null) {
                m_syncClock.Update();
            }

            if (m_netStream != null) {
                ReceiveMessages();
            }

            if (m_simulator != null) {
                Simulate();
            }
        }

        private void LateUpdate() {
            if (m_netStream != null) {
                SendMessages();
            }
        }

        /// <summary>
        /// An expired session only pauses simulation; the connection stays open.
        /// </summary>
        private void OnSessionExpired() {
            PauseSimulator(true);
        }

        /// <summary>
        /// Iterator coroutine, so the mode and existing-stream checks throw only when it first
        /// runs. It polls the transport each frame until it connects or ConnectionTimeoutSeconds of
        /// game time pass. On failure it only logs and leaves NetStream null, so callers must check
        /// NetStream after it ends.
        /// </summary>
        public IEnumerator Connect() {
            if (m_mode == BattleMode.Standalone || m_mode == BattleMode.Tutorial || m_mode == BattleMode.Training || m_mode == BattleMode.LocalNetwork) {
                throw new InvalidOperationException("Invalid mode");
            }
            if (m_netStream != null) {
                throw new InvalidOperationException("Previous connection is not disconnected");
            }

            float startTime = Time.time;

            if (m_useUdp) {
                // The disconnection timeout is configured in seconds and passed on in
                // milliseconds.
                var netStream = new UdpNetStream(m_serverAddress, m_udpConnectKey, AppRuntime.ClientConfig.DisconnectionTimeoutSeconds * 1000);
                while (!netStream.FetchConnection() && Time.time - startTime < AppRuntime.ClientConfig.ConnectionTimeoutSeconds) {
                    yield return null;
                }
                if (netStream.Connected) {
                    m_netStream = netStream;
                }
            } else {
                var config = new Connection.Config() {
                    ReceiveBufferSize = AppRuntime.ClientConfig.ReceiveBufferSize,
                    SendBufferSize = AppRuntime.ClientConfig.SendBufferSize,
                    SocketReceiveBufferSize = AppRuntime.ClientConfig.SocketReceiveBufferSize,
                    SocketSendBufferSize = AppRuntime.ClientConfig.SocketSendBufferSize,
                };
                var connector = new Connector(m_serverAddress, config);
                Connection connection;
                while (!connector.FetchConnection(out connection) && Time.time - startTime < AppRuntime.ClientConfig.ConnectionTimeoutSeconds) {
                    yield return null;
                }
                if (connection != null) {
                    m_netStream = new TcpNetStream(connection);
                }
            }

            if (m_netStream != null) {
                // Cancelling first keeps a reconnect from stacking a second repeating heartbeat.
                CancelInvoke("Heartbeat");
                InvokeRepeating("Heartbeat", m_heartbeatInterval, m_heartbeatInterval);
            } else {
                LogError("Failed to connect to {0}", m_serverAddress);
            }
        }

        /// <summary>
        /// Not an iterator, so the mode and duplicate-login checks throw at the call itself. The
        /// returned coroutine ends when the ack arrives or the stream is dropped.
        /// </summary>
        public IEnumerator Login() {
            if (m_mode != BattleMode.Network) {
                throw new InvalidOperationException("Invalid mode");
            }
            if (m_loginAck != null) {
                throw new InvalidOperationException("Already logged in");
            }

            var loginMsg = new LoginBattleUser() {
                UserId = m_userId,
                Token = m_loginToken,
            };

            // The stopwatch starts before the request is queued. The measured round trip therefore
            // includes waiting for LateUpdate to send and for Update to receive.
            Stopwatch sw = Stopwatch.StartNew();

            var req = new Request(
                loginMsg,
                typeof(LoginBattleUserAck),
                res => {
                    // A null response is ignored. A failed result disconnects, and the ack is kept
                    // either way for LoginAck. Success stores the scene settings, which makes
                    // IsLoginOk true, and builds the clock from server time.
                    if (res != null) {
                        var ack = (LoginBattleUserAck)res;
                        if (ack.R == LoginBattleUserAck.Result.Ok) {
                            m_sceneSettings = ack.SceneSettings;
                            m_syncClock = new SynchronizedClock(this, (uint)ack.ServerTime, (uint)sw.ElapsedMilliseconds);
                        } else {
                            Disconnect();
                        }
                        m_loginAck = ack;
                    }
                }
            );
            m_sendingRequests.Enqueue(req);
            return WaitForResponse(req);
        }

        /// <summary>
        /// Needs a started ClientSimulator, whose MaxUnprocessedSyncFrameTime it sends. Unlike
        /// Login it has no mode check, and it clears the previous ack so ReloginAck reads null
        /// until a new one arrives.
        /// </summary>
        public IEnumerator Relogin() {
            m_reloginAck = null;

            var reloginMsg = new ReloginBattleUser() {
                UserId = m_userId,
                Token = m_loginToken,
                LastSyncFrameTime = ((ClientSimulator)m_simulator).MaxUnprocessedSyncFrameTime,
            };

            Stopwatch sw = Stopwatch.StartNew();

            var req = new Request(
                reloginMsg,
                typeof(ReloginBattleUserAck),
                res => {
                    if (res != null) {
                        var ack = (ReloginBattleUserAck)res;
                        if (ack.R == ReloginBattleUserAck.Result.Ok) {
                            // The existing clock is re-synchronized rather than replaced. A small
                            // drift is then smoothed, and only a gap over m_clockDesyncThreshold
                            // makes it jump. Delta frames in the ack are then fed to the simulator
                            // in list order.
                            m_syncClock.Synchronize((uint)ack.ServerTime, (uint)sw.ElapsedMilliseconds);
                            if (ack.DeltaSyncFrames != null) {
                                var clientSimulator = (ClientSimulator)m_simulator;
                                for (int i = 0; i < ack.DeltaSyncFrames.Count; ++i) {
                                    var deltaSync = ack.DeltaSyncFrames[i];
                                    clientSimulator.ReceiveDeltaSync(deltaSync);
                                }
                            }
                        } else {
                            Disconnect();
                        }
                        m_reloginAck = ack;
                    }
                }
            );
            m_sendingRequests.Enqueue(req);
            return WaitForResponse(req);
        }

        /// <summary>
        /// Fire-and-forget: with no response type, SendMessages drops the request after sending it.
        /// </summary>
        private IRequest CommandFrame(CommandFrame msg) {
            var req = new Request(msg, null, null);
            m_sendingRequests.Enqueue(req);
            return req;
        }

        /// <summary>
        /// Called by InvokeRepeating. Each call gets or creates the stats frame for now and starts
        /// a ping if none is running. It records the stream's cumulative byte counters and queues a
        /// heartbeat, whose ack fills the frame's round trip and resynchronizes the clock.
        /// </summary>
        private void Heartbeat() {
            var netStatsFrame = EnsureNetStatsFrame(Time.time);

            if (m_netPing != null && !m_netPing.IsWorking) {
                StartCoroutine(DoPing(netStatsFrame));
            }

            if (m_netStream != null) {
                netStatsFrame.ReceivedBytes = (uint)m_netStream.ReceivedBytes;
                netStatsFrame.SentBytes = (uint)m_netStream.SentBytes;
            }

            Stopwatch sw = Stopwatch.StartNew();

            var req = new Request(
                new Heartbeat(),
                typeof(HeartbeatAck),
                res => {
                    if (res != null) {
                        var ack = (HeartbeatAck)res;
                        // The callback closes over this heartbeat's frame, so a late ack still
                        // fills the frame it belongs to.
                        uint rtt = (uint)sw.ElapsedMilliseconds;
                        netStatsFrame.RoundTripTime = rtt;

                        if (m_syncClock != null) {
                            m_syncClock.Synchronize(ack.ServerTime, rtt);
                        }
                    }
                }
            );
            m_sendingRequests.Enqueue(req);
        }

        /// <summary>
        /// Writes the result into the frame captured when the ping started, even if newer frames
        /// exist by then.
        /// </summary>
        private IEnumerator DoPing(NetStatsFrame netStatsFrame) {
            m_netPing.StartPing();
            while (m_netPing.IsWorking) {
                yield return null;
            }
            netStatsFrame.Ping = (uint)m_netPing.Time;
        }

        /// <summary>
        /// A reply is matched only against the oldest waiting request and only by message type, so
        /// it matches only when requests are answered in send order. Everything else, including a
        /// reply whose request is not at the head, goes to m_messages.
        /// </summary>
        private void ReceiveMessages() {
            IEnumerable<BasicMessage> basicMsgs = m_netStream.FetchMessages();
            bool breakLoop = false;
            if (basicMsgs != null) {
                foreach (var basicMsg in basicMsgs) {
                    Message msg;
                    try {
                        msg = ProtocolMessages.Serializers.Deserialize(basicMsg);
                    } catch (Exception e) {
                        // A message that cannot be deserialized stops processing of the rest of
                        // the batch and drops the connection below.
                        LogError("Failed to deserialize message {0}. Exception: {1}", basicMsg, e);
                        breakLoop = true;
                        break;
                    }
                    bool recvRequest = false;
                    if (m_receivingRequests.Count > 0 && m_receivingRequests.Peek().ResponseMessageType == msg.GetType()) {
                        recvRequest = true;
                        m_receivingRequests.Dequeue().OnReceived(msg);
                    }
                    if (!recvRequest) {
                        if (m_messages == null) {
                            m_messages = new List<Message>();
                        }
                        m_messages.Add(msg);
                    }
                }
            }
            // Checked again because a response callback above may already have called Disconnect.
            if (m_netStream != null) {
                bool disconnected =  (!m_netStream.Connected || breakLoop);
                if (disconnected) {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// Runs in LateUpdate, so requests queued during Update, including command frames, go out
        /// in the same frame. While the stream exists but is not connected, queued requests stay
        /// queued.
        /// </summary>
        private void SendMessages() {
            if (m_netStream == null || !m_netStream.Connected) {
                return;
            }

            bool breakLoop = false;

            while (m_sendingRequests.Count > 0) {
                var req = m_sendingRequests.Dequeue();
                try {
                    m_netStream.Send(req.RequestMessage);
                } catch (Exception e) {
                    LogError("Failed to serialize message {0}. Exception: {1}", req.RequestMessage, e);
                    breakLoop = true;
                    break;
                }
                // Only requests that expect a response move to the receive queue, in send order,
                // which ReceiveMessages relies on.
                req.OnSent();
                if (req.ResponseMessageType != null) {
                    m_receivingRequests.Enqueue(req);
                }
            }

            if (breakLoop) {
                Disconnect();
            }
        }

        /// <summary>
        /// Ends when the response arrives or the stream field is cleared. Callers must check the
        /// ack to tell success from disconnection.
        /// </summary>
        private IEnumerator WaitForResponse(Request req) {
            while (!req.IsResponseReceived && m_netStream != null) {
                yield return null;
            }
        }

        /// <summary>
        /// Clearing both queues abandons pending requests; their waiting coroutines end once the
        /// stream field is cleared. Heartbeats stop until the next Connect.
        /// </summary>
        private void Disconnect() {
            Log("Disconnected from {0}", m_serverAddress);
            DisposableObject.SafeDispose(ref m_netStream);
            m_receivingRequests.Clear();
            m_sendingRequests.Clear();
            CancelInvoke("Heartbeat");
        }

        /// <summary>
        /// Picks the simulator for the mode and starts it with the scene settings. It then wires up
        /// the command manager and scene pawn. The clock must already exist, and m_lastSimulateTime
        /// is seeded from it, so the first Simulate covers only time after the start.
        /// </summary>
        public void StartSimulator() {
            var context = new SimulatorContext();
            switch (m_mode) {
                case BattleMode.Standalone:
                case BattleMode.LocalNetwork:
                case BattleMode.Tutorial:
                case BattleMode.Training: {
                    m_simulator = new StandaloneSimulator(context, m_randomSeed, m_userId);
                    break;
                }
                case BattleMode.Network: {
                    m_simulator = new ClientSimulator(context, m_userId);
                    break;
                }
                case BattleMode.Replay: {
                    m_simulator = new ReplaySimulator(context, m_replay, m_userId);
                    break;
                }
                default: {
                    throw new NotSupportedException(m_mode.ToString());
                }
            }

            m_simulator.Start<BattleScene>(m_sceneSettings);
            m_scene = (BattleScene)m_simulator.Scene;
            m_commandManager = new CommandManager(m_simulator);
            context.CreateScenePawn(m_scene, m_commandManager);
            m_lastSimulateTime = (uint)Mathf.RoundToInt(m_syncClock.Time * 1000);
            // Subscribed after the scene pawn is created. The handler unsubscribes itself once the
            // local player appears.
            m_scene.OnEntityCreated += OnEntityCreated;

            if (OnSimulatorStarted != null) {
                OnSimulatorStarted();
            }
        }

        public void PauseSimulator(bool pause) {
            m_pauseSimulator = pause;
        }

        /// <summary>
        /// Replays take no input; in other modes commands are forwarded.
        /// </summary>
        public void InputCommand(Protocol.Battle.Component component, Command.IArgs commandArgs) {
            if (m_mode == BattleMode.Replay) {
                return;
            }
            Simulator.InputCommand(component, commandArgs);
        }

        private void OnEntityCreated(Entity entity) {
            if (m_localPlayer == null && entity is Player) {
                var player = (Player)entity;
                if (player.IsLocalPlayer) {
                    m_localPlayer = player;
                    m_scene.OnEntityCreated -= OnEntityCreated;
                }
            }
        }

        /// <summary>
        /// Step length is the change in clock milliseconds since the last call. For example, a
        /// clock at 12.345 s after 12.312 s gives 12345 - 12312 = 33 ms. The time is recorded
        /// before the pause check, so a paused span is skipped rather than replayed after resuming.
        /// A finished game returns earlier without recording the time.
        /// </summary>
        private void Simulate() {
            if (m_scene.GameManager != null && m_scene.GameManager.ProcessController.IsGameOver) {
                return;
            }
            uint simulateTime = (uint)Mathf.RoundToInt(m_syncClock.Time * 1000);
            uint deltaTime = simulateTime - m_lastSimulateTime;
            if (deltaTime <= 0) {
                return;
            }
            m_lastSimulateTime = simulateTime;

            if (m_pauseSimulator) {
                return;
            }

            switch (m_mode) {
                case BattleMode.Standalone:
                case BattleMode.LocalNetwork:
                case BattleMode.Tutorial:
                case BattleMode.Training: {
                    Simulate_Standalone(deltaTime);
                    break;
                }
                case BattleMode.Network: {
                    Simulate_Network(deltaTime);
                    break;
                }
                case BattleMode.Replay: {
                    // Replays step their own simulator the same way the local modes do.
                    Simulate_Standalone(deltaTime);
                    break;
                }
                default: {
                    throw new NotSupportedException(m_mode.ToString());
                }
            }
        }

        private void Simulate_Standalone(uint deltaTime) {
            m_simulator.Simulate(deltaTime);
        }

        /// <summary>
        /// First hands the buffered sync frames to the client simulator, then runs one step. Up to
        /// m_maxSimulateSteps more steps of the same length follow while the simulator's time plus
        /// one step is still behind the clock. With the default of 3, at most four steps run in one
        /// frame.
        /// </summary>
        private void Simulate_Network(uint deltaTime) {
            var clientSimulator = (ClientSimulator)m_simulator;

            if (m_messages != null) {
                foreach (var msg in m_messages) {
                    switch (msg.Id) {
                        case FullSyncFrameMessageId: {
                            var fullSync = (FullSyncFrame)msg;
                            clientSimulator.ReceiveFullSync(fullSync);
                            break;
                        }
                        case DeltaSyncFrameMessageId: {
                            var deltaSync = (DeltaSyncFrame)msg;
                            clientSimulator.ReceiveDeltaSync(deltaSync);
                            break;
                        }
                        default: {
                            LogWarning("Received unexpected message {0}", msg);
                            break;
                        }
                    }
                }
                // Cleared even when messages were unexpected and only logged.
                m_messages = null;
            }

            Simulate_ClientSimulator(clientSimulator, deltaTime);
            for (int i = 0; i < m_maxSimulateSteps && m_simulator.Time + deltaTime < m_syncClock.Time * 1000; ++i) {
                Simulate_ClientSimulator(clientSimulator, deltaTime, i);
            }
        }

        /// <summary>
        /// Each simulated step may produce a command frame, which is queued here and sent in
        /// LateUpdate.
        /// </summary>
        private void Simulate_ClientSimulator(ClientSimulator simulator, uint deltaTime, int? step = null) {
            simulator.Simulate(deltaTime);
            var commandFrame = simulator.CreateCommandFrame();
            if (commandFrame != null) {
                CommandFrame(commandFrame);
            }
        }

        /// <summary>
        /// Returns the newest frame if it lies within 1 ms of time; otherwise it appends a new
        /// frame and drops frames older than m_maxNetStatsSampleTime. Time must not go backwards.
        /// For example, with 60 s kept, adding a frame at 100 s drops frames from before 40 s.
        /// </summary>
        private NetStatsFrame EnsureNetStatsFrame(float time) {
            if (m_netStatsFrames.Count > 0) {
                if (m_netStatsFrames.Last.Value.Time > time) {
                    throw new ArgumentOutOfRangeException("time");
                }
                if (time - m_netStatsFrames.Last.Value.Time <= 0.001f) {
                    return m_netStatsFrames.Last.Value;
                }
            }
            var newFrame = new NetStatsFrame(time);
            m_netStatsFrames.AddLast(newFrame);
            while (m_netStatsFrames.Count > 0 && time - m_netStatsFrames.First.Value.Time > m_maxNetStatsSampleTime) {
                m_netStatsFrames.RemoveFirst();
            }
            return newFrame;
        }

        /// <summary>
        /// Walks back from the newest frame until one is older than the window, averaging only the
        /// frames where the getter has a value. It returns 0 when none do. For example, pings of
        /// 40, null and 60 average to 50.
        /// </summary>
        private float GetAverageStats(Func<NetStatsFrame, uint?> getter, float duration) {
            uint totalValue = 0;
            uint count = 0;
            float startTime = Time.time - duration;
            for (var node = m_netStatsFrames.Last; node != null; node = node.Previous) {
                if (node.Value.Time < startTime) {
                    break;
                }
                uint? value = getter(node.Value);
                if (value != null) {
                    totalValue += (uint)value;
                    ++count;
                }
            }
            return count > 0 ? (float)totalValue / count : 0.0f;
        }

        /// <summary>
        /// Byte counters are cumulative, so the rate comes from the newest and oldest frames in the
        /// window that have a value. For example, 15000 bytes at 15 s and 5000 bytes at 10 s give
        /// 10000 / 5 = 2000 bytes per second. A counter that went down gives 0.
        /// </summary>
        private float GetDeltaStats(Func<NetStatsFrame, uint?> getter, float duration) {
            if (m_netStatsFrames.Count == 0) {
                return 0.0f;
            }
            NetStatsFrame fromFrame = null;
            NetStatsFrame toFrame = null;
            float startTime = Time.time - duration;
            for (var node = m_netStatsFrames.Last; node != null; node = node.Previous) {
                if (node.Value.Time < startTime) {
                    break;
                }
                if (getter(node.Value) != null) {
                    if (fromFrame == null) {
                        fromFrame = node.Value;
                    }
                    toFrame = node.Value;
                }
            }
            // A single sampled time gives no interval, so no rate.
            if (fromFrame == null || fromFrame.Time == toFrame.Time) {
                return 0.0f;
            }
            int valueDelta = (int)(getter(fromFrame) - getter(toFrame));
            float timeDelta = fromFrame.Time - toFrame.Time;
            if (valueDelta < 0 || timeDelta < 0) {
                return 0.0f;
            }
            return valueDelta / timeDelta;
        }

        public BattleMode Mode { get { return m_mode; } }

        public IPEndPoint ServerAddress { get { return m_serverAddress; } }

        public INetStream NetStream { get { return m_netStream; } }

        public ulong UserId { get { return m_userId; } }

        public LoginBattleUserAck LoginAck { get { return m_loginAck; } }

        public ReloginBattleUserAck ReloginAck { get { return m_reloginAck; } }

        /// <summary>
        /// True whenever scene settings exist. The local and replay modes set them at
        /// initialization, so this is not specific to network mode.
        /// </summary>
        public bool IsLoginOk { get { return m_sceneSettings != null; } }

        public BattleSceneSettings SceneSettings { get { return m_sceneSettings; } }

        public Simulator Simulator { get { return m_simulator; } }

        public BattleScene Scene { get { return m_scene; } }

        public CommandManager CommandManager { get { return m_commandManager; } }

        public Player LocalPlayer { get { return m_localPlayer; } }

        /// <summary>
        /// Null until the local player has been created in the scene.
        /// </summary>
        public Character LocalCharacter { get { return m_localPlayer != null ? m_localPlayer.CharacterManager.CurrentCharacter : null; } }

        /// <summary>
        /// Ping and RoundTripTime average the samples from the last m_netStatsSampleTime seconds
        /// and round the result; both read 0 before any sample exists.
        /// </summary>
        public uint Ping { get { return (uint)Mathf.RoundToInt(GetAverageStats(f => f.Ping, m_netStatsSampleTime)); } }

        public uint RoundTripTime { get { return (uint)Mathf.RoundToInt(GetAverageStats(f => f.RoundTripTime, m_netStatsSampleTime)); } }

        /// <summary>
        /// Byte rates per second over the same window.
        /// </summary>
        public uint ReceivedBytesPerSecond { get { return (uint)Mathf.RoundToInt(GetDeltaStats(f => f.ReceivedBytes, m_netStatsSampleTime)); } }

        public uint SentBytesPerSecond { get { return (uint)Mathf.RoundToInt(GetDeltaStats(f => f.SentBytes, m_netStatsSampleTime)); } }

        /// <summary>
        /// Totals read 0 while there is no stream.
        /// </summary>
        public uint TotalReceivedBytes { get { return m_netStream != null ? (uint)m_netStream.ReceivedBytes : 0; } }

        public uint TotalSentBytes { get { return m_netStream != null ? (uint)m_netStream.SentBytes : 0; } }

        /// <summary>
        /// Reads the local player's team, so in network mode LocalPlayer must already be set.
        /// </summary>
        public bool WithGVoice {
            get {
                return
                    m_mode == BattleMode.Network              // network battle may
                    && m_localPlayer.Team.Players.Count() > 1 // have multiple players per team
                    ;
            }
        }

        /// <summary>
        /// Only network mode reports completion: it is true once the user's current battle is
        /// cleared. Other modes always return false.
        /// </summary>
        public bool IsBattleCompleted {
            get {
                if (Mode == BattleMode.Network && AppRuntime.User != null) {
                    return AppRuntime.User.Entity.Battle.CurrentBattle == null;
                }
                return false;
            }
        }

        /// <summary>
        /// One outgoing message with an optional expected reply type and callback; a null reply
        /// type marks it fire-and-forget.
        /// </summary>
        private class Request : IRequest {
            private Action<Message> m_onResponseReceived;

            internal Request(Message requestMessage, Type responseMessageType = null, Action<Message> onResponseReceived = null) {
                RequestMessage = requestMessage;
                ResponseMessageType = responseMessageType;
                m_onResponseReceived = onResponseReceived;
            }

            public Message RequestMessage { get; private set; }

            public bool IsRequestSent { get; private set; }

            public Type ResponseMessageType { get; private set; }

            public Message ResponseMessage { get; private set; }

            public bool IsResponseReceived { get; private set; }

            internal void OnSent() {
                IsRequestSent = true;
            }

            /// <summary>
            /// The flags are set before the callback runs, and both happen inside ReceiveMessages
            /// during Update.
            /// </summary>
            internal void OnReceived(Message message) {
                ResponseMessage = message;
                IsResponseReceived = true;
                if (m_onResponseReceived != null) {
                    m_onResponseReceived(message);
                }
            }
        }

        /// <summary>
        /// One sample point. Each field stays null until its source reports, and the averaging and
        /// rate code skip null fields.
        /// </summary>
        private class NetStatsFrame {
            public NetStatsFrame(float time) {
                Time = time;
            }

            public float Time { get; private set; }

            public uint? Ping { get; set; }

            public uint? RoundTripTime { get; set; }

            public uint? ReceivedBytes { get; set; }

            public uint? SentBytes { get; set; }
        }

        /// <summary>
        /// Keeps two times in seconds. The remote estimate is advanced by frame time and reset by
        /// each Synchronize. The local time, which the simulator reads, is steered toward the
        /// remote one gradually so steps stay smooth.
        /// </summary>
        private class SynchronizedClock {
            private BattleUser m_user;
            private float m_time;
            private float m_deltaTime;
            private float m_remoteTime;

            public SynchronizedClock(BattleUser user, uint serverTime, uint rtt) {
                m_user = user;
                m_time = m_remoteTime = CalculateRemoteTime(serverTime, rtt);
            }

            public SynchronizedClock(BattleUser user)
                : this(user, 0, 0) {
            }

            /// <summary>
            /// Small gaps are left for Update to close. A gap over m_clockDesyncThreshold makes the
            /// local time jump, but only forward. For example, with a 1 s threshold, local 10.0 s
            /// and remote 11.5 s jumps to 11.5 s, while local 11.5 s and remote 10.0 s stays at
            /// 11.5 s.
            /// </summary>
            public void Synchronize(uint serverTime, uint rtt) {
                m_remoteTime = CalculateRemoteTime(serverTime, rtt);
                if (Mathf.Abs(m_time - m_remoteTime) > m_user.m_clockDesyncThreshold) {
                    m_user.LogWarning("Clock desync detected. local: {0}s, remote: {1}s", m_time, m_remoteTime);
                    m_time = Mathf.Max(m_time, m_remoteTime);
                }
            }

            /// <summary>
            /// Each frame the local clock advances by frame time, scaled slower or faster when it
            /// would land outside the band around the remote time. With the default 0.005 s band
            /// and 0.05 ratio, a clock 0.01 s ahead on a 0.016 s frame advances by only 0.0152 s.
            /// </summary>
            public void Update() {
                m_deltaTime = UnityEngine.Time.deltaTime;
                m_remoteTime += m_deltaTime;
                if (m_time + m_deltaTime > m_remoteTime + m_user.m_clockAdjustmentThreshold) {
                    m_deltaTime *= 1 - m_user.m_clockAdjustmentRatio;
                } else if (m_time + m_deltaTime < m_remoteTime - m_user.m_clockAdjustmentThreshold) {
                    m_deltaTime *= 1 + m_user.m_clockAdjustmentRatio;
                }
                m_time += m_deltaTime;
            }

            /// <summary>
            /// Converts server milliseconds to seconds, adding half the round trip and one server
            /// simulation step. For example, 12000 ms plus a 40 ms round trip and a 33 ms step
            /// gives 12.053 s.
            /// </summary>
            private static float CalculateRemoteTime(uint serverTime, uint rtt) {
                return (serverTime + rtt / 2 + (DataConfig.Battle.ServerSimulatorDeltaTime)) / 1000.0f;
            }

            public float RemoteTime { get { return m_remoteTime; } }

            public float Time { get { return m_time; } }

            /// <summary>
            /// The frame step after adjustment, not Unity's raw delta.
            /// </summary>
            public float DeltaTime { get { return m_deltaTime; } }
        }

        /// <summary>
        /// Public view of a request that exposes only its response state.
        /// </summary>
        public interface IRequest {
            Message ResponseMessage { get; }

            bool IsResponseReceived { get; }
        }
    }
}
