/*
 * Converts a WorldChatRoomJoinedEvent to and from protocol-buffer bytes. The writer emits the base
 * event fields, produced by Event_Serializer, under tag 127. It then writes the result code
 * unconditionally, and writes the chat room uid and numeric room id only when they are set. The
 * reader hands the base blob back to Event_Serializer and assigns each field it finds. A one-bit
 * mask makes it throw when the result code is missing.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class WorldChatRoomJoinedEvent_Serializer : IProtoSerializer<WorldChatRoomJoinedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; instance members only forward to the static methods.
        /// </summary>
        public static readonly WorldChatRoomJoinedEvent_Serializer Instance = new WorldChatRoomJoinedEvent_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("5ac1f76d-5272-34b5-ad4c-e5a8594c10b4");
        
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Null, so MetaData and ReferenceMetaProviders report no metadata and no referenced
        /// providers.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
         
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static byte[] Serialize_Static(WorldChatRoomJoinedEvent message)
        {
            // Object-typed callers reach this check with null as well, because the cast accepts
            // null.
            if(message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // The base blob comes first. R follows even at its default value, so every output
            // carries the field the reader requires.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // Field Brivabex::WorldChatRoomJoinedEvent._R
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.UnsignedInt32);
            // Field Brivabex::WorldChatRoomJoinedEvent._ChatRoomUid
            if (message.ChatRoomUid != null)
            {
                // ChatRoomUid is encoded by ChatRoomUid_Serializer from the Chat namespace and
                // written only when it is non-null.
                writer.WriteBytes(2, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
            }
            // Field Brivabex::WorldChatRoomJoinedEvent._ChatRoomId
            if(message.ChatRoomId != null)
            {
                // ChatRoomId is a nullable ulong. Tag 3 appears only when it has a value, and
                // reading the tag assigns it, which marks it present.
                writer.WriteUInt64(3, message.ChatRoomId.Value, ProtoFieldEncoding.Optimal64);
            }
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            // A wrongly typed argument fails the cast with InvalidCastException.
            return Serialize_Static((WorldChatRoomJoinedEvent)message);
        }
        
        public byte[] Serialize(WorldChatRoomJoinedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((WorldChatRoomJoinedEvent)message);
        }
        
        public static void DeserializeFields_Static(WorldChatRoomJoinedEvent message, ProtoReader reader)
        {
            // Bit 0 is the flag for the required tag 1 (R).
            int __required_values = (1 << 0);
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                // Field Brivabex::WorldChatRoomJoinedEvent._R
                case 1:
                    // The unsigned varint is cast to the Result enum without a membership check,
                    // so unnamed numbers are kept.
                    message.R = (WorldChatRoomJoinedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.UnsignedInt32);
                    __required_values = __required_values & ~(1 << 0);
                    break;
                // Field Brivabex::WorldChatRoomJoinedEvent._ChatRoomUid
                case 2:
                    {
                        ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                        // A repeated tag 2 is parsed each time, and the last uid wins.
                        message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    }
                    break;
                // Field Brivabex::WorldChatRoomJoinedEvent._ChatRoomId
                case 3:
                    // Optimal64 matches the encoding used on write; the two must stay paired.
                    message.ChatRoomId = fieldReader.ToUInt64(ProtoFieldEncoding.Optimal64);
                    break;
                case 127:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // An empty base blob is skipped, so the base fields keep their initial values.
                    if(fieldBytesRef.Length > 0)
                    {
                        ProtoReader nestedReader = new ProtoReader(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, nestedReader);
                    }
                    break;
                }
                }
            }
            // Example: a stream with only tags 2 and 127 leaves the mask at 1, so the read throws
            // for R.
            if(__required_values != 0)
            {
                if((__required_values & (1 << 0)) != 0)
                    throw new ProtoMissingRequiredFieldException(typeof(WorldChatRoomJoinedEvent), 1, "R");
            }
        }
        
        public static WorldChatRoomJoinedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input cannot hold R, so it raises the missing-R error before any range
            // check.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(WorldChatRoomJoinedEvent), 1, "R");;
            }
            // Example: with a 6-byte buffer, start 0 and length 6 pass, while start 1 with length
            // 6 throws for length because 1 + 6 exceeds 6.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if(length < 0 || (start + length) > buffer.Length) throw new ArgumentOutOfRangeException("length");
            WorldChatRoomJoinedEvent message = new WorldChatRoomJoinedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public WorldChatRoomJoinedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public WorldChatRoomJoinedEvent Deserialize(byte[] buffer)
        {
            // A null buffer takes the empty-input path and raises the missing-R error.
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
