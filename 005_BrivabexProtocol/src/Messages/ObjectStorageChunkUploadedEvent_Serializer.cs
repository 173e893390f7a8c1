/*
 * Encodes an ObjectStorageChunkUploadedEvent as tagged ProtoSharp fields and decodes it again. The
 * writer emits the inherited event part under tag 127, followed by four fixed fields: result code,
 * storage type, object id and chunk index. The reader fills a fresh message from the tags in
 * whatever order they arrive. It throws if any of tags 1 to 4 never appears, while tag 127 is
 * optional on input. Writer and reader must agree on each tag's encoding, so changing one side
 * means changing the other.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using ProtoSharp;


    public class ObjectStorageChunkUploadedEvent_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid(0xe2808a0b, 0xa1eb, 0x3717, 0x95, 0x7f, 0x3c, 0x80, 0x9c, 0x00, 0xda, 0xfe);

        /// <summary>
        /// The unique id of this message structure.
        /// </summary>
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        public static Byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter writer = new ProtoWriter();

            // Serialized before the own fields, but the reader does not depend on that order
            // because it dispatches on each tag.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (Int32)message.R, ProtoFieldEncoding.Variable);
            // ObjectType is narrowed to a byte before being widened to Int32 for the varint, so
            // only values 0 to 255 go on the wire.
            writer.WriteInt32(2, (Byte)message.ObjectType, ProtoFieldEncoding.Variable);
            // ObjectId uses ProtoFieldEncoding.FixedSigned, and tag 3 must be read back with that
            // same encoding.
            writer.WriteUInt64(3, message.ObjectId, ProtoFieldEncoding.FixedSigned);
            // Any Int32 chunk index, negatives included, is written as is; nothing here checks its
            // range.
            writer.WriteInt32(4, message.ChunkIndex, ProtoFieldEncoding.FixedSigned);

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) => Serialize_Static((ObjectStorageChunkUploadedEvent)message);
        public byte[] Serialize(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent message) => Serialize_Static(message);
        /// <summary>
        /// Non-generic entry point; the cast decides whether the object is accepted before the null
        /// check in Serialize_Static runs.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) => Serialize_Static((ObjectStorageChunkUploadedEvent)message);

        /// <summary>
        /// Four flags record which required tags were seen, because the message's own defaults
        /// cannot tell a missing field from a zero.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent message, ProtoReader reader)
        {
            bool is_R_Found = false;
            bool is_ObjectType_Found = false;
            bool is_ObjectId_Found = false;
            bool is_ChunkIndex_Found = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        is_R_Found = true;
                        break;
                    case 2:
                        // The decoded Int32 is cut to its low 8 bits before becoming
                        // ObjectStorageType, so in the default unchecked context 300 arrives as
                        // 44.
                        message.ObjectType = (ObjectStorageType)((Byte)fieldReader.ToInt32(ProtoFieldEncoding.Variable));
                        is_ObjectType_Found = true;
                        break;
                    case 3:
                        // Read with the same FixedSigned encoding that Serialize_Static uses for
                        // tag 3.
                        message.ObjectId = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSigned);
                        is_ObjectId_Found = true;
                        break;
                    case 4:
                        message.ChunkIndex = fieldReader.ToInt32(ProtoFieldEncoding.FixedSigned);
                        is_ChunkIndex_Found = true;
                        break;
                    case 127:
                        {
                            global::ProtoSharp.ProtoBufferRef buffer = fieldReader.ToBytesRef();
                            // A zero-length tag 127 skips Event_Serializer, leaving the inherited
                            // fields as the new message set them.
                            if (buffer.Length > 0)
                            {
                                ProtoReader buffer_reader = new ProtoReader(buffer.Buffer, buffer.Start, buffer.Length);

                                // Inherited fields are written onto this same message object, so
                                // one instance ends up holding both parts.
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, buffer_reader);
                            }
                        }
                        break;
                }
            }

            // The checks run in tag order, so if ObjectId and ChunkIndex are both absent the
            // exception reports tag 3.
            if (!is_R_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent), 1, "R");
            if (!is_ObjectType_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent), 2, "ObjectType");
            if (!is_ObjectId_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent), 3, "ObjectId");
            if (!is_ChunkIndex_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent), 4, "ChunkIndex");
        }
        public static Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent Deserialize_Static(Byte[] buffer, int start, int length)
        {
            // Empty input cannot contain tag 1, so it is reported as the first required field
            // being missing.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent), 1, "R");
            // With length already known to be non-zero, start must point inside the buffer.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // On a 16-byte buffer, start 8 allows at most length 8; length 9 throws.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent message = new global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        public global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        /// <summary>
        /// Null goes through Deserialize_Static(null, 0, 0), producing the missing-R exception;
        /// otherwise the whole array is decoded.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ObjectStorageChunkUploadedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
