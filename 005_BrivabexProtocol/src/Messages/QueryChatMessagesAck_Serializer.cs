/*
 * Converts a QueryChatMessagesAck to and from a tagged binary buffer. Unlike the event and
 * snapshot serializers, it writes and reads no tag-127 base blob. It carries R, one tag-2 field
 * per ChatMessage, and MaxMessageSequence. DeserializeFields_Static starts from a new empty
 * Messages list and appends each tag-2 entry as it arrives. After reading, it requires both R and
 * MaxMessageSequence. The byte-array entry points check the range, create an empty ack and
 * delegate.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Chat;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Stateless, so the shared Instance serves every call.
    /// </summary>
    public class QueryChatMessagesAck_Serializer : IProtoSerializer<QueryChatMessagesAck>
    {
        public static readonly QueryChatMessagesAck_Serializer Instance = new QueryChatMessagesAck_Serializer();

        /// <summary>
        /// Constant returned by MetaId; MetaData and ReferenceMetaProviders below are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new System.Guid("a5817d2a-5b9a-3e60-b571-09b42ef01558");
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.QueryChatMessagesAck message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            // R is always written, satisfying the reader's tag-1 requirement on a round trip.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt); 
            // A null Messages list writes no tag 2. The reader then produces an empty list, not
            // null.
            if (message.Messages != null)
            {
                foreach (var subMessage in message.Messages)
                {
                    // A single null entry aborts serialization with ProtoNullValueException.
                    if (subMessage == null) { throw new ProtoNullValueException(); }
                    writer.WriteBytes(2, global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Serialize_Static(subMessage));
                }
            }
            // Always written, because the reader throws if tag 3 is missing.
            writer.WriteUInt64(3, message.MaxMessageSequence, ProtoFieldEncoding.LittleEndian); 
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.QueryChatMessagesAck)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.QueryChatMessagesAck message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.QueryChatMessagesAck)message);
        }
        /// <summary>
        /// Fills an existing ack from reader. Scalars take the last value seen for their tag, while
        /// messages accumulate.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.QueryChatMessagesAck message, ProtoReader reader)
        {
            bool validate_R = false;
            // Replaces any list already on the message, so Messages contains only what this buffer
            // holds and is never null afterwards.
            message.Messages = new List<Brivabex.Protocol.Messages.ChatMessage>();
            ICollection<Brivabex.Protocol.Messages.ChatMessage> collection_Messages = message.Messages;
            bool validate_MaxMessageSequence = false;
            {
                foreach (var fr in reader)
                {
                    switch (fr.Tag)
                    {
                        case 1:
                        {
                            message.R = (global::Brivabex.Protocol.Messages.QueryChatMessagesAck.Result)fr.ToInt32(ProtoFieldEncoding.VarInt);
                            validate_R = true;
                            break;
                        }
                        case 2:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            // Appends each decoded message, preserving wire order.
                            collection_Messages.Add(global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length));
                            break;
                        }
                        case 3:
                        {
                            message.MaxMessageSequence = fr.ToUInt64(ProtoFieldEncoding.LittleEndian);
                            validate_MaxMessageSequence = true;
                            break;
                        }
                        // Every tag other than 1, 2 and 3 is ignored, including 127.
                        default:
                            break;
                    }
                }
            }
            if (validate_R == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.QueryChatMessagesAck), 1, "R"); }
            // Both checks run after all messages are decoded. Example: a buffer with tag 1 and two
            // tag-2 entries but no tag 3 decodes both messages and then throws for
            // MaxMessageSequence.
            if (validate_MaxMessageSequence == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.QueryChatMessagesAck), 3, "MaxMessageSequence"); }
        }
        public static global::Brivabex.Protocol.Messages.QueryChatMessagesAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing R before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.QueryChatMessagesAck), 1, "R"); }
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // Example: with a 12-byte buffer, start 0 and length 12 pass; start 1 with length 12
            // gives 13 > 12 and throws for "length".
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            var message = new global::Brivabex.Protocol.Messages.QueryChatMessagesAck();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.QueryChatMessagesAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.QueryChatMessagesAck Deserialize(byte[] buffer)
        {
            // A null buffer is routed as (null, 0, 0) so it fails with the missing-R exception.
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
