/*
 * Converts a ChatRoomSnapshot to and from a tagged binary buffer. Serialize_Static writes the base
 * Snapshot fields as a nested blob under tag 127, then the room id and an optional room uid. It
 * writes one tag-3 field per user and one tag-4 field per chat message, followed by the sequence
 * number and two timestamps. The blocked user ids go into a single packed field.
 * DeserializeFields_Static installs fresh Users and Messages lists before reading, appends
 * repeated entries as they arrive, and afterwards requires RoomId, CreateTime and UpdateTime. The
 * byte-array entry points check the range, create an empty snapshot and delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Chat;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Stateless, so the static Instance can be shared instead of constructing new serializers.
    /// </summary>
    public class ChatRoomSnapshot_Serializer : IProtoSerializer<ChatRoomSnapshot>
    {
        public static readonly ChatRoomSnapshot_Serializer Instance = new ChatRoomSnapshot_Serializer();

        /// <summary>
        /// Constant returned by MetaId for every instance; MetaData and ReferenceMetaProviders
        /// below are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new System.Guid("99b17d53-9483-34f6-b96a-44a4e63ab6df");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatRoomSnapshot message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            // The base Snapshot part goes first as its own buffer. On read, tag 127 is handed to
            // Snapshot_Serializer.DeserializeFields_Static on the same object.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Snapshot_Serializer.Serialize_Static(message)); 
            // Written on every call with LittleEndian encoding, so even a RoomId of 0 satisfies
            // the reader's tag-1 check.
            writer.WriteUInt64(1, message.RoomId, ProtoFieldEncoding.LittleEndian); 
            if (message.RoomUid != null)
            {
                writer.WriteBytes(2, global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.RoomUid));
            }
            // A null Users list writes no tag 3, and an empty list writes none either. After
            // deserialization both cases come back as an empty list.
            if (message.Users != null)
            {
                foreach (var subMessage in message.Users)
                {
                    // A null entry aborts the whole serialization with ProtoNullValueException,
                    // and the local writer's partial output is never returned.
                    if (subMessage == null) { throw new ProtoNullValueException(); }
                    // Each user becomes its own tag-3 field in list order, and the reader appends
                    // them in that same order.
                    writer.WriteBytes(3, global::Brivabex.Protocol.Messages.ChatRoomSnapshot_User_Serializer.Serialize_Static(subMessage));
                }
            }
            if (message.Messages != null)
            {
                foreach (var subMessage in message.Messages)
                {
                    if (subMessage == null) { throw new ProtoNullValueException(); }
                    writer.WriteBytes(4, global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Serialize_Static(subMessage));
                }
            }
            // Written unconditionally even though the reader does not require tag 5.
            writer.WriteUInt64(5, message.MaxMessageSequence, ProtoFieldEncoding.LittleEndian); 
            // CreateTime and UpdateTime are always written, which matches the reader's required
            // checks for tags 6 and 7.
            writer.WriteInt64(6, message.CreateTime, ProtoFieldEncoding.LittleEndian); 
            writer.WriteInt64(7, message.UpdateTime, ProtoFieldEncoding.LittleEndian); 
            // All blocked ids go into one packed tag-8 field rather than one field per id. A null
            // array omits the tag entirely.
            if (message.BlockedUsers != null)
            {
                writer.WritePackedUInt64s(8, message.BlockedUsers, ProtoFieldEncoding.LittleEndian);
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomSnapshot)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatRoomSnapshot message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomSnapshot)message);
        }
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatRoomSnapshot message, ProtoReader reader)
        {
            // Holds the array decoded from the most recent tag-8 field before it is stored on the
            // message.
            ulong[] tempVar_BlockedUsers;
            bool validate_RoomId = false;
            // The lists are created before reading so that Users and Messages are non-null after
            // deserialization, even when no tag 3 or 4 arrives. Any lists already on the message
            // are replaced. The locals refer to these same new lists.
            message.Users = new List<Brivabex.Protocol.Messages.ChatRoomSnapshot.User>();
            ICollection<Brivabex.Protocol.Messages.ChatRoomSnapshot.User> collection_Users = message.Users;
            message.Messages = new List<Brivabex.Protocol.Messages.ChatMessage>();
            ICollection<Brivabex.Protocol.Messages.ChatMessage> collection_Messages = message.Messages;
            bool validate_CreateTime = false;
            bool validate_UpdateTime = false;
            {
                foreach (var fr in reader)
                {
                    switch (fr.Tag)
                    {
                        case 1:
                        {
                            message.RoomId = fr.ToUInt64(ProtoFieldEncoding.LittleEndian);
                            validate_RoomId = true;
                            break;
                        }
                        case 2:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.RoomUid = global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            break;
                        }
                        case 3:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            // Appends rather than assigns, so two tag-3 fields yield two users in
                            // wire order.
                            collection_Users.Add(global::Brivabex.Protocol.Messages.ChatRoomSnapshot_User_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length));
                            break;
                        }
                        case 4:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            collection_Messages.Add(global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length));
                            break;
                        }
                        case 5:
                        {
                            // Not tracked as required; if tag 5 is absent, MaxMessageSequence
                            // keeps its constructor value.
                            message.MaxMessageSequence = fr.ToUInt64(ProtoFieldEncoding.LittleEndian);
                            break;
                        }
                        case 6:
                        {
                            message.CreateTime = fr.ToInt64(ProtoFieldEncoding.LittleEndian);
                            validate_CreateTime = true;
                            break;
                        }
                        case 7:
                        {
                            message.UpdateTime = fr.ToInt64(ProtoFieldEncoding.LittleEndian);
                            validate_UpdateTime = true;
                            break;
                        }
                        case 8:
                        {
                            // The decoded ids are copied into an array, and each tag-8 field
                            // replaces BlockedUsers. Example: a tag 8 carrying [3, 7] followed by
                            // another carrying [9] leaves [9]. If tag 8 never arrives,
                            // BlockedUsers is left untouched.
                            tempVar_BlockedUsers = global::System.Linq.Enumerable.ToArray(fr.ToPackedUInt64s(ProtoFieldEncoding.LittleEndian));
                            message.BlockedUsers = tempVar_BlockedUsers;
                            break;
                        }
                        case 127:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            // An empty base blob is skipped, leaving the base Snapshot fields at
                            // their defaults.
                            if (subBuffer.Length > 0)
                            {
                                var unknownReader = new ProtoReader(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                                global::Brivabex.Protocol.EventSourcing.Snapshot_Serializer.DeserializeFields_Static(message, unknownReader);
                            }
                            break;
                        }
                        // Unmapped tags are ignored.
                        default:
                            break;
                    }
                }
            }
            // The required checks run after the loop in tag order, so a snapshot missing both
            // RoomId and CreateTime reports RoomId.
            if (validate_RoomId == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot), 1, "RoomId"); }
            if (validate_CreateTime == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot), 6, "CreateTime"); }
            if (validate_UpdateTime == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot), 7, "UpdateTime"); }
        }
        public static global::Brivabex.Protocol.Messages.ChatRoomSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing RoomId before the range
            // checks.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot), 1, "RoomId"); }
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // Example: with an 8-byte buffer, start 2 and length 6 end at 8 and pass; length 7
            // gives 9 > 8 and throws for "length".
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            var message = new global::Brivabex.Protocol.Messages.ChatRoomSnapshot();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.ChatRoomSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.ChatRoomSnapshot Deserialize(byte[] buffer)
        {
            // A null buffer is routed as (null, 0, 0) to reach the missing-RoomId exception.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
