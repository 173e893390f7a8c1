/*
 * Converts a ChatMessageCreatedEvent to and from a tagged binary buffer. Serialize_Static writes
 * the base Event fields as a nested blob under tag 127, then R, and then the Message as a nested
 * ChatMessage when one is present. DeserializeFields_Static reads tags in any order and routes tag
 * 127 back through Event_Serializer into the same object. After reading, it requires only R. The
 * byte-array entry points check the range, build a fresh event and delegate to
 * DeserializeFields_Static.
 */
using System;
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Holds no state of its own, so the static Instance can be shared by all callers.
    /// </summary>
    public class ChatMessageCreatedEvent_Serializer : IProtoSerializer<ChatMessageCreatedEvent>
    {
        public static readonly ChatMessageCreatedEvent_Serializer Instance = new ChatMessageCreatedEvent_Serializer();

        /// <summary>
        /// Constant returned by MetaId; MetaData and ReferenceMetaProviders below stay null.
        /// </summary>
        public static readonly Guid MetaId_Static = new System.Guid("010e2cfa-513d-329f-92b9-d5c01c70da00");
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            // The base Event part is written first as its own serialized buffer, and the reader
            // hands it back to Event_Serializer.DeserializeFields_Static.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message)); 
            // R is written unconditionally, which keeps the reader's required check for tag 1
            // satisfied on a round trip.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt); 
            // Message is optional in both directions. A null Message omits tag 2, and a missing
            // tag 2 leaves Message as the constructor set it.
            if (message.Message != null)
            {
                writer.WriteBytes(2, global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Serialize_Static(message.Message));
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent)message);
        }
        /// <summary>
        /// Only R is tracked as required; the message and the base blob may both be absent without
        /// error. A repeated tag 1 or 2 keeps the last value read.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent message, ProtoReader reader)
        {
            bool validate_R = false;
            {
                foreach (var fr in reader)
                {
                    switch (fr.Tag)
                    {
                        case 1:
                        {
                            message.R = (global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent.Result)fr.ToInt32(ProtoFieldEncoding.VarInt);
                            validate_R = true;
                            break;
                        }
                        case 2:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.Message = global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            break;
                        }
                        case 127:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            // An empty base blob is skipped, leaving the base Event fields at
                            // their defaults.
                            if (subBuffer.Length > 0)
                            {
                                var unknownReader = new ProtoReader(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                                global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, unknownReader);
                            }
                            break;
                        }
                        // Tags other than 1, 2 and 127 are ignored.
                        default:
                            break;
                    }
                }
            }
            // Runs after the loop, so R may appear anywhere in the buffer.
            if (validate_R == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent), 1, "R"); }
        }
        public static global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input fails as a missing R before any range check is
            // made.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent), 1, "R"); }
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // Example: with a 20-byte buffer, start 15 and length 5 pass because 15 + 5 = 20.
            // Length 6 gives 21 > 20 and throws for "length".
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            var message = new global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.ChatMessageCreatedEvent Deserialize(byte[] buffer)
        {
            // A null buffer becomes (null, 0, 0) and so hits the missing-R exception above.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            // Uses the same null routing as the typed overload, so both fail identically.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
