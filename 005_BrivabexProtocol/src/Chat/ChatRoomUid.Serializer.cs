// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.LobbyTeams;

namespace Brivabex.Protocol.Chat
{
    /// <summary>
    /// Serializer for ChatRoomUid. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class ChatRoomUid_Serializer : IProtoSerializer<ChatRoomUid>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly ChatRoomUid_Serializer Instance = new ChatRoomUid_Serializer();
        public static readonly Guid MetaId_Static = new Guid("725b840b-2758-cfbd-549a-d801e3f59e3f");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(ChatRoomUid message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Type is always written as its integer value because it is the one required field,
            // and a value of 0 is still written.
            writer.WriteInt32(1, (int)message.Type, ProtoFieldEncoding.Varint);
            // The optional ids are nullable and written only when they have a value. A present 0
            // is still written and reads back as 0, unlike an absent value.
            if (message.BattleRoomId.HasValue)
                writer.WriteUInt64(2, message.BattleRoomId.Value, ProtoFieldEncoding.Fixed64);
            if (message.UserId1.HasValue)
                writer.WriteUInt64(3, message.UserId1.Value, ProtoFieldEncoding.Fixed64);
            if (message.UserId2.HasValue)
                writer.WriteUInt64(4, message.UserId2.Value, ProtoFieldEncoding.Fixed64);
            // LobbyTeamUid is serialized through the generic ProtoSerializer entry point into its
            // own bytes field under tag 5.
            if (message.LobbyTeamUid != null)
                writer.WriteBytes(5, ProtoSerializer<LobbyTeamUid>.Serialize(message.LobbyTeamUid));
            // Tag 6 is neither written nor read. If it appears in the input, it matches no case
            // below and is skipped.
            if (message.UserId.HasValue)
                writer.WriteUInt64(7, message.UserId.Value, ProtoFieldEncoding.Fixed64);
            if (message.ChannelId.HasValue)
                writer.WriteUInt32(8, message.ChannelId.Value, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// This is an object-typed static entry point. A wrong type fails the cast with
        /// InvalidCastException, while null passes the cast and fails the null check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChatRoomUid)message);
        }

        public byte[] Serialize(ChatRoomUid message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChatRoomUid)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(ChatRoomUid message, ProtoReader reader)
        {
            // Only Type is tracked because the other fields are optional, and each one keeps
            // whatever the instance held when its tag is absent.
            bool has_Type = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.Type = (ChatRoomType)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_Type = true;
                        break;
                    }
                    case 2:
                    {
                        message.BattleRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    }
                    case 3:
                    {
                        message.UserId1 = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    }
                    case 4:
                    {
                        message.UserId2 = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    }
                    case 5:
                    {
                        var bytes = field.ToBytesRef();
                        // The nested bytes are decoded by the LobbyTeamUid serializer into a new
                        // object, so a repeated tag 5 replaces it.
                        message.LobbyTeamUid = ProtoSerializer<LobbyTeamUid>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        break;
                    }
                    case 7:
                    {
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    }
                    case 8:
                    {
                        message.ChannelId = field.ToUInt32(ProtoFieldEncoding.Varint);
                        break;
                    }
                }
            }
            // A message without tag 1 throws here even after every optional field was read. A
            // caller that passed its own instance is left with it partly filled.
            if (!has_Type) throw new ProtoMissingRequiredFieldException(typeof(ChatRoomUid), 1, "Type");
        }

        public static ChatRoomUid Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChatRoomUid), 1, "Type");
            // Length is already known to be non-zero, so start must index a byte inside the
            // buffer. For example, a 16-byte buffer allows start 0 to 15.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice end, start + length, may equal buffer.Length but not go past it. So start
            // 10 with length 6 fits a 16-byte buffer, while length 7 does not.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new ChatRoomUid();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        /// <summary>
        /// Returns the message as an object for callers that only hold the non-generic serializer
        /// type.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatRoomUid Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatRoomUid Deserialize(byte[] buffer)
        {
            // A null buffer is routed as length 0, so it raises the missing Type error instead of
            // failing when buffer.Length is read.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
