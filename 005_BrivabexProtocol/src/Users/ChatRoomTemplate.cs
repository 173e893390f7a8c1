/*
 * Per-room-type settings, keyed by ChatRoomType through Id, which Validate requires to be a
 * defined enum value.
 */
using ProtoSharp;
using System.Xml.Serialization;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public sealed class ChatRoomTemplate : IConfigElement<Brivabex.Protocol.Chat.ChatRoomType>
    {
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        [XmlAttribute]
        public Brivabex.Protocol.Chat.ChatRoomType Id { get; set; }

        public void Validate()
        {
            Id.ValidateIsDefined("ID");
        }

        /// <summary>
        /// Zero minutes means there is no online timeout.
        /// </summary>
        public bool EnableOnlineTimeout => OnlineTimeoutMinutes != 0;

        [ProtoField(2)]
        [FastBuff.FbField(2)]
        [XmlAttribute]
        public uint OnlineTimeoutMinutes = 0;
        /// <summary>
        /// FilterReceivers casts this to int to cap the number of notified users. Field tag 3 is
        /// not used in this class.
        /// </summary>
        [ProtoField(4)]
        [FastBuff.FbField(4)]
        [XmlAttribute]
        public uint MaxNotificationUserCount = 1000;
    }
}
