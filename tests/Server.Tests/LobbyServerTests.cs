using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Brivabex.Protocol.Messages;
using Brivabex.Server;
using Dvm;
using Xunit;

namespace Brivabex.Server.Tests
{
    public class LobbyServerTests
    {
        [Fact]
        public void FramedLoginUserOverTcpGetsLoginUserAckWithSnapshot()
        {
            Program.Initialize(Path.Combine(AppContext.BaseDirectory, "data"));
            using (var server = new LobbyServer(0))
            {
                server.Start();
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, server.Port);
                    client.ReceiveTimeout = 10000;
                    var stream = client.GetStream();

                    // Framed as the client's TcpNetStream does: varint size, then the BasicMessage.
                    var login = new LoginUser
                    {
                        LoginCredentials = new LoginCredentials { Platform = PlatformId.Windows, Channel = "Dev", Uid = "tester", Token = "token" },
                        DeviceInfo = new DeviceInfo { DeviceId = "device", AppVersion = "1.0", AbVersion = 1 },
                    };
                    var data = new RequestMessage { Sequence = 7, Message = login.BasicMessage }.BasicMessage.ToBytes();
                    var size = MessageBlockBuffer.MessageSizeData(data);
                    stream.Write(size, 0, size.Length);
                    stream.Write(data, 0, data.Length);

                    var buffer = new MessageBlockBuffer();
                    byte[] block;
                    var read = new byte[4096];
                    while ((block = buffer.FetchMessage()) == null)
                    {
                        var n = stream.Read(read, 0, read.Length);
                        Assert.True(n > 0, "connection closed before the answer");
                        var chunk = new byte[n];
                        Array.Copy(read, chunk, n);
                        buffer.PushData(chunk);
                    }

                    var response = Assert.IsType<ResponseMessage>(ProtocolMessages.Serializers.Deserialize(BasicMessage.Create(block)));
                    Assert.Equal(7u, response.Sequence);
                    var ack = Assert.IsType<LoginUserAck>(ProtocolMessages.Serializers.Deserialize(response.Message));
                    Assert.Equal(LoginUserAck.Result.Ok, ack.R);
                    Assert.False(string.IsNullOrEmpty(ack.SessionToken));
                    Assert.NotEqual(0ul, ack.UserSnapshot.UserId);
                    Assert.Equal(ack.SessionToken, ack.UserSnapshot.Channel.SessionToken);
                }
            }
        }
    }
}
