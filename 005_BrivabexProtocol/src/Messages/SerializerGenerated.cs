/*
 * Converts six message types to and from a tagged binary field format, with one serializer class
 * per type. Each class exposes a shared Instance whose interface methods all forward to its static
 * Serialize_Static and Deserialize_Static. Deserialize_Static checks the buffer bounds, creates an
 * empty message and hands a ProtoReader to DeserializeFields_Static, which walks the fields by tag
 * and then enforces the required ones. Nested messages are written as byte fields produced by
 * their own serializers. Two types carry another serializer's fields inside field 127, and those
 * fields are read back onto the same object. The classes keep no mutable state, and each call
 * builds its own writer or reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

#pragma warning disable 0219
#pragma warning disable 0652

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for IconManifest: its own Status goes in tag 1, and the fields handled by the
    /// manifest serializer are packed into tag 127.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code")]
    public class ObjectStorageSnapshot_IconManifest_Serializer 
        : IProtoSerializer<ObjectStorageSnapshot.IconManifest>
        , IProtoSerializer
        , IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance for callers that need the interface form. It holds no per-call
        /// state, so one object serves every call.
        /// </summary>
        public static readonly ObjectStorageSnapshot_IconManifest_Serializer Instance 
            = new ObjectStorageSnapshot_IconManifest_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Fixed identifier returned by MetaId for every instance. Changing it changes what the
        /// metadata interface reports for this message type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("32edc9cf-0f18-33d6-8533-b092550ec939");

        public byte[] MetaData { get { return MetaData_Static; } }
        /// <summary>
        /// No metadata bytes and, at the next field, no referenced providers are published. Both
        /// properties return null, so callers of the metadata interface must handle null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        /// <summary>
        /// Writes the manifest fields first, as one byte field under tag 127, then Status under tag
        /// 1. The reader accepts tags in any order, so this order only fixes the byte layout, not
        /// how the message is read back.
        /// </summary>
        public static byte[] Serialize_Static(ObjectStorageSnapshot.IconManifest message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // Passes the same object through the manifest serializer, so the manifest-level fields
            // are nested as a separate message instead of mixing with tag 1 at this level.
            writer.WriteBytes(127, ObjectStorageSnapshot_Manifest_Serializer.Serialize_Static(message));

            // Status is cast to its underlying int and written with the variable encoding. For
            // example, a Status whose value is 3 is stored as the integer 3 under tag 1.
            // DeserializeFields_Static must read it back with the same encoding.
            writer.WriteInt32(1, (int)message.Status, ProtoFieldEncoding.Variable);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Untyped entry point. A message of another type fails the cast with InvalidCastException,
        /// while null passes the cast and reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ObjectStorageSnapshot.IconManifest)message);
        }

        public byte[] Serialize(ObjectStorageSnapshot.IconManifest message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form, with the same cast rules as SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ObjectStorageSnapshot.IconManifest)message);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Fills an object passed in instead of creating one, the same shape as the manifest reader
        /// called for tag 127. Tags not listed in the switch are passed over without effect, and a
        /// repeated tag 1 overwrites the earlier value.
        /// </summary>
        public static void DeserializeFields_Static(ObjectStorageSnapshot.IconManifest message, ProtoReader reader)
        {
            // Records whether Status appeared at all. After reading, an absent field and a stored
            // zero would otherwise look the same in the enum.
            bool tag_1 = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // The enum cast does not check defined values, so an unknown number such
                        // as 99 is kept as is.
                        message.Status = (IconStatus)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        tag_1 = true;
                        break;

                    case 127:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // An empty tag-127 payload is skipped. No nested reader is built, and
                            // the manifest fields keep the values the object already had.
                            if (bufferRef.Length > 0)
                            {
                                // The nested reader covers only the slice holding field 127, so
                                // the manifest reader stays within that slice and does not run
                                // into this message's other fields.
                                var nestedReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                // Reads the nested fields straight into this same object, which is
                                // how the manifest-level values end up on the IconManifest.
                                ObjectStorageSnapshot_Manifest_Serializer.DeserializeFields_Static(message, nestedReader);
                            }
                        }
                        break;
                }
            }

            // The required check runs only after every field is consumed, so Status may appear
            // anywhere in the buffer. If it never appears, the method throws after other fields
            // have already been written onto message.
            if (!tag_1) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageSnapshot.IconManifest), 1, "Status");
        }

        /// <summary>
        /// Validates the slice, then reads it into a fresh object. An absent or empty buffer, or a
        /// zero length, is reported as the missing Status field rather than as a bad argument,
        /// because an empty message carries no fields at all.
        /// </summary>
        public static ObjectStorageSnapshot.IconManifest Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageSnapshot.IconManifest), 1, "Status");
            // start must index an existing byte, so with a 6-byte buffer a start of 6 throws here.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException ("start"); }
            // The slice must end inside the buffer: start 3 with length 5 needs 8 bytes and throws
            // for a 6-byte buffer.
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException ("length"); }

            var result = new ObjectStorageSnapshot.IconManifest();
            var reader = new ProtoReader(buffer, start, length);

            // Any exception from field reading or the required check reaches the caller; result is
            // returned only once Status has been seen.
            DeserializeFields_Static(result, reader);

            return result;
        }

        /// <summary>
        /// Returns the typed result as object for untyped callers; the same checks and exceptions
        /// apply.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ObjectStorageSnapshot.IconManifest Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is passed on as an empty slice, so it gets the same missing-Status
        /// exception as an empty array instead of a NullReferenceException.
        /// </summary>
        public ObjectStorageSnapshot.IconManifest Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        #endregion
    }

    /// <summary>
    /// Serializer for RunePage, whose only content is a repeated list of slot messages under tag 1.
    /// Unlike the other types here, it has no required fields.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code")]
    public class RuneSnapshot_RunePage_Serializer 
        : IProtoSerializer<RuneSnapshot.RunePage>
        , IProtoSerializer
        , IProtoMetaProvider
    {
        public static readonly RuneSnapshot_RunePage_Serializer Instance 
            = new RuneSnapshot_RunePage_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Fixed identifier for this message type, exposed through MetaId in the same way as the
        /// other serializers.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("0ae97134-2788-36ef-bd20-77c2d3ce2b6c");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        /// <summary>
        /// Writes one tag-1 byte field per slot, in list order. A null list writes nothing, while a
        /// null entry inside the list throws ProtoNullValueException and no bytes are returned.
        /// </summary>
        public static byte[] Serialize_Static(RuneSnapshot.RunePage message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            if (message.RunePageSlots != null)
            {
                foreach (var messageElement in message.RunePageSlots)
                {
                    if (messageElement == null) throw new ProtoNullValueException();

                    writer.WriteBytes(1, RuneSnapshot_RunePageSlot_Serializer.Serialize_Static(messageElement));
                }
            }

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RuneSnapshot.RunePage)message);
        }

        public byte[] Serialize(RuneSnapshot.RunePage message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RuneSnapshot.RunePage)message);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Always replaces RunePageSlots with a new List, dropping any slots the object held, then
        /// appends each tag-1 entry in the order it appears. This restores the order in which the
        /// slots were written.
        /// </summary>
        public static void DeserializeFields_Static(RuneSnapshot.RunePage message, ProtoReader reader)
        {
            message.RunePageSlots = new List<RuneSnapshot.RunePageSlot>();
            var valueContainer = (ICollection<RuneSnapshot.RunePageSlot>)message.RunePageSlots;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // Each slot is decoded from its own slice of the outer buffer by the
                            // slot serializer. This code passes a zero-length slot on unchecked,
                            // so that serializer decides how an empty slot is treated.
                            valueContainer.Add(RuneSnapshot_RunePageSlot_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                            break;
                }
            }

        }

        public static RuneSnapshot.RunePage Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An absent or empty input yields a new RunePage instead of an exception, since there
            // are no required fields. In that case DeserializeFields_Static does not run, so
            // RunePageSlots is left as the constructor set it rather than becoming an empty List.
            if (buffer == null || buffer.Length == 0 || length == 0) return new RuneSnapshot.RunePage();
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException ("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException ("length"); }

            var result = new RuneSnapshot.RunePage();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(result, reader);

            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RuneSnapshot.RunePage Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the empty-input path in Deserialize_Static and returns a new
        /// RunePage.
        /// </summary>
        public RuneSnapshot.RunePage Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        #endregion
    }

    /// <summary>
    /// Serializer for ChatMessage, with four required fields: Sequence (tag 1), Sender (2), Content
    /// (3) and Timestamp (4).
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code")]
    public class ChatMessage_Serializer 
        : IProtoSerializer<global::Brivabex.Protocol.Messages.ChatMessage>
        , IProtoSerializer
        , IProtoMetaProvider
    {
        public static readonly ChatMessage_Serializer Instance 
            = new ChatMessage_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("3e9113e6-cf8b-38dc-8859-23fe437c22b0");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        /// <summary>
        /// Writes the fields in tag order. A null Sender or Content aborts with
        /// ProtoMissingRequiredFieldException naming its tag, and the writer built so far is
        /// dropped with the exception.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatMessage message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // Sequence and Timestamp use the Standard encoding, and DeserializeFields_Static reads
            // them with the same one. The two sides must change together, or the values will be
            // read with the wrong encoding.
            writer.WriteUInt64(1, message.Sequence, ProtoFieldEncoding.Standard);

            if (message.Sender == null) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 2, "Sender");
            // Sender and Content are nested messages, each turned into a byte field by its own
            // serializer.
            writer.WriteBytes(2, ChatSender_Serializer.Serialize_Static(message.Sender));
            
            if (message.Content == null) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 3, "Content");
            writer.WriteBytes(3, ChatContent_Serializer.Serialize_Static(message.Content));

            writer.WriteInt64(4, message.Timestamp, ProtoFieldEncoding.Standard);

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatMessage)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatMessage message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatMessage)message);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// One flag per tag records presence. Sequence and Timestamp are value types whose default
        /// of 0 could also be a real stored value, so the flags are the only way to spot an absent
        /// field.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatMessage message, ProtoReader reader)
        {
            bool tag_1 = false;
            bool tag_2 = false;
            bool tag_3 = false;
            bool tag_4 = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Sequence = fieldReader.ToUInt64(ProtoFieldEncoding.Standard);
                        tag_1 = true;
                        break;

                    case 2:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // A later copy of a tag replaces the earlier one, so only the last
                            // Sender in the buffer is kept.
                            message.Sender = ChatSender_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            tag_2 = true;
                        }
                        break;

                    case 3:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            message.Content = ChatContent_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            tag_3 = true;
                        }
                        break;

                    case 4:
                        message.Timestamp = fieldReader.ToInt64(ProtoFieldEncoding.Standard);
                        tag_4 = true;
                        break;
                }
            }

            // The checks run in tag order after the loop, so when several fields are missing the
            // exception names the lowest tag. For example, a buffer holding only tag 4 reports
            // Sequence.
            if (!tag_1) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 1, "Sequence");
            if (!tag_2) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 2, "Sender");
            if (!tag_3) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 3, "Content");
            if (!tag_4) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 4, "Timestamp");
        }

        public static global::Brivabex.Protocol.Messages.ChatMessage Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as missing Sequence, the first required tag. This matches
            // what the checks at the end of DeserializeFields_Static would report for a message
            // with no fields.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatMessage), 1, "Sequence");
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException ("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException ("length"); }

            var result = new global::Brivabex.Protocol.Messages.ChatMessage();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(result, reader);

            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ChatMessage Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ChatMessage Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        #endregion
    }

    /// <summary>
    /// Serializer for InitializeChatRoom, whose single required field is the room Uid under tag 1,
    /// encoded by the chat room Uid serializer from another namespace.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code")]
    public class InitializeChatRoom_Serializer 
        : IProtoSerializer<global::Brivabex.Protocol.Messages.InitializeChatRoom>
        , IProtoSerializer
        , IProtoMetaProvider
    {
        public static readonly InitializeChatRoom_Serializer Instance 
            = new InitializeChatRoom_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("3bf22353-91f3-3cd2-87df-fe43f03673d5");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.InitializeChatRoom message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // A null Uid throws before anything is written, so this message cannot be encoded
            // without it.
            if (message.Uid == null) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.InitializeChatRoom), 1, "Uid");
            writer.WriteBytes(1, global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.Uid));
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.InitializeChatRoom)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.InitializeChatRoom message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.InitializeChatRoom)message);
        }

        #endregion

        #region Deserialization

        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.InitializeChatRoom message, ProtoReader reader)
        {
            bool tag_1 = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // The Uid slice is decoded by the chat room Uid serializer, whose own
                            // empty-input rule applies when this field has zero length.
                            message.Uid = global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            tag_1 = true;
                        }
                        break;
                }
            }

            if (!tag_1) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.InitializeChatRoom), 1, "Uid");
        }

        public static global::Brivabex.Protocol.Messages.InitializeChatRoom Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input throws for Uid, the only required field.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.InitializeChatRoom), 1, "Uid");
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException ("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException ("length"); }

            var result = new global::Brivabex.Protocol.Messages.InitializeChatRoom();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(result, reader);

            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.InitializeChatRoom Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.InitializeChatRoom Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        #endregion
    }

    /// <summary>
    /// Serializer for CreateChatMessage, with Sender under tag 1 and Content under tag 2, both
    /// required. ChatMessage puts Sender at 2 and Content at 3, so the two byte formats are not
    /// interchangeable between their serializers.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code")]
    public class CreateChatMessage_Serializer 
        : IProtoSerializer<global::Brivabex.Protocol.Messages.CreateChatMessage>
        , IProtoSerializer
        , IProtoMetaProvider
    {
        public static readonly CreateChatMessage_Serializer Instance 
            = new CreateChatMessage_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("9b7b9748-3f25-307c-8152-d0d87dd3537f");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        /// <summary>
        /// Sender is checked and written before Content, so when both are null the exception names
        /// Sender.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.CreateChatMessage message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            if (message.Sender == null) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CreateChatMessage), 1, "Sender");
            writer.WriteBytes(1, ChatSender_Serializer.Serialize_Static(message.Sender));
            
            if (message.Content == null) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CreateChatMessage), 2, "Content");
            writer.WriteBytes(2, ChatContent_Serializer.Serialize_Static(message.Content));
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.CreateChatMessage)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.CreateChatMessage message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.CreateChatMessage)message);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Both nested messages are decoded with the same serializers the writer uses. Presence is
        /// checked only after the whole buffer has been read.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.CreateChatMessage message, ProtoReader reader)
        {
            bool tag_1 = false;
            bool tag_2 = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            message.Sender = ChatSender_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            tag_1 = true;
                        }
                        break;

                    case 2:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            message.Content = ChatContent_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            tag_2 = true;
                        }
                        break;
                }
            }

            // With neither field present, the Sender check fires first.
            if (!tag_1) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CreateChatMessage), 1, "Sender");
            if (!tag_2) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CreateChatMessage), 2, "Content");
        }

        public static global::Brivabex.Protocol.Messages.CreateChatMessage Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as missing Sender, the first required tag.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CreateChatMessage), 1, "Sender");
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException ("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException ("length"); }

            var result = new global::Brivabex.Protocol.Messages.CreateChatMessage();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(result, reader);

            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.CreateChatMessage Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.CreateChatMessage Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        #endregion
    }

    /// <summary>
    /// Serializer for ChatRoomInitializedEvent: the event-level fields go in tag 127, the Result
    /// value R in tag 1, the room Uid in tag 2 and a repeated list of users in tag 3. R and RoomUid
    /// are required, and Users may be empty.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code")]
    public class ChatRoomInitializedEvent_Serializer 
        : IProtoSerializer<global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent>
        , IProtoSerializer
        , IProtoMetaProvider
    {
        public static readonly ChatRoomInitializedEvent_Serializer Instance 
            = new ChatRoomInitializedEvent_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("e90f1ed3-2549-34dc-ba44-30b6a2045618");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        #region Serialization

        /// <summary>
        /// Writes the event-level fields first, then R, RoomUid and each user in list order.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // Passes the object itself through the event serializer, which nests the event-level
            // fields as one byte field under tag 127.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));

            // R is an enum value written as its underlying int with the variable encoding. It has
            // no null case, so it is always written; an R left at its default writes 0.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);

            if (message.RoomUid == null) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent), 2, "RoomUid");
            writer.WriteBytes(2, global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.RoomUid));
            
            // A null Users writes no tag 3 at all, and the reader turns that into an empty array,
            // so null does not survive a round trip. A null element throws
            // ProtoNullValueException.
            if (message.Users != null)
            {
                foreach (var messageElement in message.Users)
                {
                    if (messageElement == null) throw new ProtoNullValueException();

                    writer.WriteBytes(3, ChatRoomSnapshot_User_Serializer.Serialize_Static(messageElement));
                }
            }
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent)message);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Users are gathered in a temporary list and assigned only at the end. When a required
        /// field is missing and the method throws, Users is left untouched.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent message, ProtoReader reader)
        {
            bool tag_1 = false;
            bool tag_2 = false;

            var valueContainer = (ICollection<global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User>)new List<global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User>();

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // As with Status in IconManifest, the enum cast keeps undefined numbers
                        // unchanged.
                        message.R = (global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        tag_1 = true;
                        break;

                    case 2:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // Decoded by the same chat room Uid serializer that InitializeChatRoom
                            // uses.
                            message.RoomUid = global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            tag_2 = true;
                        }
                        break;

                    case 3:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // Each tag-3 field adds one user in buffer order; users are never
                            // merged or deduplicated.
                            valueContainer.Add(ChatRoomSnapshot_User_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                            break;

                    case 127:
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // An empty tag-127 payload is skipped, leaving the event-level fields
                            // as the new object had them.
                            if (bufferRef.Length > 0)
                            {
                                var nestedReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, nestedReader);
                            }
                        }
                        break;
                }
            }

            if (!tag_1) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent), 1, "R");
            if (!tag_2) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent), 2, "RoomUid");

            // Converts to an array even when no tag 3 was read, so Users ends as an empty array,
            // not null.
            message.Users = valueContainer.ToArray();
        }

        public static global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as missing R, the first required tag.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException ("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException ("length"); }

            var result = new global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(result, reader);

            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ChatRoomInitializedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        #endregion
    }

}
