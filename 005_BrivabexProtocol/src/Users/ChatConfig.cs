/*
 * Holds chat settings that can load from XML or either binary format. These are an array of
 * per-room-type templates, which the base container reaches through GetElements, plus global
 * limits, cooldowns and intervals. Validate runs the base checks and then rejects zero for most of
 * the scalar settings.
 */
using ProtoSharp;
using System.Xml.Serialization;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;
using System.Collections.Generic;

namespace Brivabex.Protocol.Users
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public sealed class ChatConfig : DataConfigContainer<Brivabex.Protocol.Chat.ChatRoomType, ChatRoomTemplate>
    {
        /// <summary>
        /// ProtoField and FbField numbers match on every member and must stay fixed for serialized
        /// data to load.
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        [XmlElement("ChatRoom")]
        public ChatRoomTemplate[] ChatRooms;

        /// <summary>
        /// Returns the array as it is, so the result is null when no ChatRoom elements were given.
        /// </summary>
        public override IEnumerable<ChatRoomTemplate> GetElements() => ChatRooms;

        public override void Validate()
        {
            base.Validate();
            // Each label names its setting in the error raised when the value is zero.
            MaxMessageContentLength.ValidateNotZero("消息内容最大长度");
            MaxWorldChannelCount.ValidateNotZero("世界频道数量");
            WorldChatCooldownDuration.ValidateNotZero("世界频道聊天 CD 时间（毫秒）");
            UpdateBlockListIntervalMinutes.ValidateNotZero("更新黑名单间隔（分钟）");
            WorldInvitationCooldownDuration.ValidateNotZero("世界频道邀请 CD 时间（毫秒）");
            MaxQueryMessageCount.ValidateNotZero("最大查询消息数量");
            NotificationIntervalSeconds.ValidateNotZero("通知间隔时间");
            MaxStoreMessageCount.ValidateNotZero("最大存储消息数");
            MaxNotifyMessageContentLength.ValidateNotZero("通知的文本长度大小");
        }

        [ProtoField(2)]
        [FastBuff.FbField(2)]
        [XmlAttribute]
        public uint MaxMessageContentLength = 200;
        [ProtoField(3)]
        [FastBuff.FbField(3)]
        [XmlAttribute]
        public uint MaxWorldChannelCount = 1;
        /// <summary>
        /// Labeled as milliseconds in Validate, as is WorldInvitationCooldownDuration.
        /// </summary>
        [ProtoField(4)]
        [FastBuff.FbField(4)]
        [XmlAttribute]
        public uint WorldChatCooldownDuration = 5000;
        [ProtoField(5)]
        [FastBuff.FbField(5)]
        [XmlAttribute]
        public uint UpdateBlockListIntervalMinutes = 5;
        [ProtoField(6)]
        [FastBuff.FbField(6)]
        [XmlAttribute]
        public uint WorldInvitationCooldownDuration = 5000;
        [ProtoField(7)]
        [FastBuff.FbField(7)]
        [XmlAttribute]
        public uint MaxQueryMessageCount = 100;
        /// <summary>
        /// Validate does not check ChatMessageExpirationDays or ExpirationIntervalMinutes, so zero
        /// passes for both.
        /// </summary>
        [ProtoField(8)]
        [FastBuff.FbField(8)]
        [XmlAttribute]
        public uint ChatMessageExpirationDays = 1;
        [ProtoField(9)]
        [FastBuff.FbField(9)]
        [XmlAttribute]
        public uint ExpirationIntervalMinutes = 1;
        [ProtoField(10)]
        [FastBuff.FbField(10)]
        [XmlAttribute]
        public uint NotificationIntervalSeconds = 1;
        [ProtoField(11)]
        [FastBuff.FbField(11)]
        [XmlAttribute]
        public uint MaxStoreMessageCount = 1000;
        [ProtoField(12)]
        [FastBuff.FbField(12)]
        [XmlAttribute]
        public uint MaxNotifyMessageContentLength = 20;
    }
}
