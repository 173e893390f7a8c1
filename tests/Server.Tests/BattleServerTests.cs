using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Dvm;
using LiteNetLib;
using LiteNetLib.Utils;
using Xunit;

namespace Brivabex.Server.Tests
{
    public class BattleServerTests
    {
        /// <summary>One lobby connection, framed as the client's TcpNetStream frames it.</summary>
        sealed class LobbyClient : IDisposable
        {
            readonly TcpClient m_tcp = new TcpClient();
            readonly MessageBlockBuffer m_buffer = new MessageBlockBuffer();
            uint m_sequence;

            public LobbyClient(int port)
            {
                m_tcp.Connect("127.0.0.1", port);
                m_tcp.ReceiveTimeout = 10000;
            }

            public T Call<T>(Message message) where T : Message
            {
                var data = new RequestMessage { Sequence = ++m_sequence, Message = message.BasicMessage }.BasicMessage.ToBytes();
                var size = MessageBlockBuffer.MessageSizeData(data);
                m_tcp.GetStream().Write(size, 0, size.Length);
                m_tcp.GetStream().Write(data, 0, data.Length);
                byte[] block;
                var read = new byte[65536];
                while ((block = m_buffer.FetchMessage()) == null)
                {
                    var n = m_tcp.GetStream().Read(read, 0, read.Length);
                    Assert.True(n > 0, "lobby connection closed");
                    m_buffer.PushData(read.Take(n).ToArray());
                }
                var response = (ResponseMessage)ProtocolMessages.Serializers.Deserialize(BasicMessage.Create(block));
                return Assert.IsType<T>(ProtocolMessages.Serializers.Deserialize(response.Message));
            }

            public void Dispose() => m_tcp.Dispose();
        }

        [Fact]
        public void TwoApplicationsAreMatchedIntoABattleRoomWhoseBattleServerSendsSyncFrames()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data");
            Program.Initialize(data);
            using var server = new LobbyServer(0, 0, Path.Combine(data, "Maps"));
            server.Start();
            using var cat = new LobbyClient(server.Port);
            using var mouse = new LobbyClient(server.Port);
            var users = new[] { cat, mouse }.Select((c, i) =>
            {
                var login = c.Call<LoginUserAck>(new LoginUser
                {
                    LoginCredentials = new LoginCredentials { Platform = PlatformId.Windows, Channel = "Dev", Uid = "player" + i, Token = "token" },
                    DeviceInfo = new DeviceInfo { DeviceId = "device" + i, AppVersion = "1.0", AbVersion = 1 },
                });
                c.Call<BattleTutorialProgressResetEvent>(new ResetBattleTutorialProgress { CompleteCat = true, CompleteMouse = true, Complete3v3 = true });
                var role = i == 0 ? BattleCharacterPref.Cat : BattleCharacterPref.Mouse;
                Assert.Equal(LobbyTeamLaunchedEvent.Result.Ok, c.Call<LobbyTeamLaunchedEvent>(new LaunchLobbyTeam
                {
                    LobbyTeamType = LobbyType.FreestyleMatch_Cheese, BattleTeamPref = (BattleTeamPref)role, BattleCharacterPref = role,
                }).R);
                // The team room refreshes its members on entering, as here.
                Assert.Equal(LobbyTeamStatusUpdatedEvent.Result.Ok, c.Call<LobbyTeamStatusUpdatedEvent>(new UpdateLobbyTeamStatus()).R);
                return login.UserSnapshot.UserId;
            }).ToArray();
            Assert.Equal(TeamBattleAppliedEvent.Result.Ok, cat.Call<TeamBattleAppliedEvent>(new ApplyTeamBattle()).R);
            Assert.Equal(TeamBattleAppliedEvent.Result.Ok, mouse.Call<TeamBattleAppliedEvent>(new ApplyTeamBattle()).R);

            // The match maker runs on its timer; each member learns of the room by notification.
            NotifyBattleRoomStatusChange[] rooms = null;
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 20 && (rooms = new[] { cat, mouse }.Select(c => c.Call<NotificationsFetchedEvent>(new FetchNotifications())
                .Notifications?.Select(n => n.DeserializedMessage).OfType<NotifyBattleRoomStatusChange>().LastOrDefault()).ToArray()).Any(r => r == null))
                Thread.Sleep(200);
            Assert.All(rooms, r => Assert.NotNull(r));
            Assert.Equal(rooms[0].BattleRoomId, rooms[1].BattleRoomId);
            Assert.Equal(LobbyBattleStartedEvent.Result.Ok, cat.Call<LobbyBattleStartedEvent>(new StartLobbyBattle()).R);

            // The battle login as the client's UdpNetStream sends it: key "cm", raw message bytes.
            var listener = new EventBasedNetListener();
            var received = new System.Collections.Generic.List<Message>();
            listener.NetworkReceiveEvent += (peer, reader, channel, method) => received.Add(ProtocolMessages.Serializers.Deserialize(BasicMessage.Create(reader.GetRemainingBytes())));
            var udp = new NetManager(listener);
            udp.Start();
            try
            {
                var peer = udp.Connect(rooms[0].ServerAddress, rooms[0].ServerPort, "cm");
                var writer = new NetDataWriter();
                writer.Put(new LoginBattleUser { UserId = users[0], Token = rooms[0].LoginToken }.BasicMessage.ToBytes());
                for (clock.Restart(); clock.Elapsed.TotalSeconds < 10 && !received.OfType<DeltaSyncFrame>().Any(); Thread.Sleep(10))
                {
                    udp.PollEvents();
                    if (peer.ConnectionState == ConnectionState.Connected && writer.Length > 0)
                    {
                        peer.Send(writer, DeliveryMethod.ReliableOrdered);
                        writer.Reset();
                    }
                }

                var ack = Assert.IsType<LoginBattleUserAck>(received.FirstOrDefault());
                Assert.Equal(LoginBattleUserAck.Result.Ok, ack.R);
                Assert.Equal(users.OrderBy(u => u), ack.SceneSettings.Players.Where(p => !p.IsAI).Select(p => p.UserId).OrderBy(u => u));
                var full = Assert.IsType<FullSyncFrame>(received[1]);
                Assert.True(received.OfType<DeltaSyncFrame>().First().Time > full.Time);
            }
            finally
            {
                udp.Stop();
            }
        }
    }
}
