/*
 * Writes an ObjectStorageManifestCreatedEvent as tagged ProtoSharp fields and reads it back. The
 * inherited event part travels as a nested blob under tag 127, followed by the required result
 * code, storage type and file size. The optional object id and chunk size are added only when they
 * hold a value. On reading, the three required tags are tracked with flags and checked once the
 * whole stream has been consumed. The two optional tags simply stay unset when absent.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using ProtoSharp;


    public class ObjectStorageManifestCreatedEvent_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid(0x218fc7f0, 0xda3a, 0x335f, 0x99, 0x15, 0x4a, 0xeb, 0x0a, 0x37, 0x9c, 0xc3);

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

        /// <summary>
        /// Null, so this class reports no metadata bytes through MetaData.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        /// <summary>
        /// Null as well; the ReferenceMetaProviders getter passes it through unchanged.
        /// </summary>
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        public static Byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter writer = new ProtoWriter();

            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (Int32)message.R, ProtoFieldEncoding.Variable);
            writer.WriteInt32(2, (Byte)message.ObjectType, ProtoFieldEncoding.Variable);
            // FileBytes is an unsigned 32-bit count sent as a varint, so sizes above 4294967295
            // cannot be represented.
            writer.WriteUInt32(3, message.FileBytes, ProtoFieldEncoding.Variable);
            // ObjectId is nullable here; only a set value is written, so an absent tag 4 means no
            // id rather than id zero.
            if (message.ObjectId != null)
            {
                writer.WriteUInt64(4, message.ObjectId.Value, ProtoFieldEncoding.FixedSigned);
            }
            // ChunkSize follows the same rule: tag 5 appears only when a value is present.
            if (message.ChunkSize != null)
            {
                writer.WriteUInt32(5, message.ChunkSize.Value, ProtoFieldEncoding.Variable);
            }

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) => Serialize_Static((ObjectStorageManifestCreatedEvent)message);
        public byte[] Serialize(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent message) => Serialize_Static(message);
        byte[] IProtoSerializer.Serialize(object message) => Serialize_Static((ObjectStorageManifestCreatedEvent)message);

        /// <summary>
        /// Only tags 1 to 3 have flags; tags 4 and 5 may be absent without error.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent message, ProtoReader reader)
        {
            bool is_R_Found = false;
            bool is_ObjectType_Found = false;
            bool is_FileBytes_Found = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        is_R_Found = true;
                        break;
                    case 2:
                        // Casting through Byte keeps the low 8 bits, so a stray value such as 256
                        // from another writer becomes 0.
                        message.ObjectType = (ObjectStorageType)((Byte)fieldReader.ToInt32(ProtoFieldEncoding.Variable));
                        is_ObjectType_Found = true;
                        break;
                    case 3:
                        message.FileBytes = fieldReader.ToUInt32(ProtoFieldEncoding.Variable);
                        is_FileBytes_Found = true;
                        break;
                    // The decoded ulong becomes the nullable ObjectId, so a present tag 4 always
                    // yields a value, even zero.
                    case 4:
                        message.ObjectId = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSigned);
                        break;
                    case 5:
                        // ChunkSize is set only when tag 5 is present; otherwise it keeps whatever
                        // the new message holds.
                        message.ChunkSize = fieldReader.ToUInt32(ProtoFieldEncoding.Variable);
                        break;
                    case 127:
                        {
                            global::ProtoSharp.ProtoBufferRef buffer = fieldReader.ToBytesRef();
                            // Only a non-empty tag 127 is parsed, through a second ProtoReader
                            // limited to the nested range.
                            if (buffer.Length > 0)
                            {
                                ProtoReader buffer_reader = new ProtoReader(buffer.Buffer, buffer.Start, buffer.Length);

                                // Event_Serializer fills the inherited fields on this same object,
                                // not on a separate event.
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, buffer_reader);
                            }
                        }
                        break;
                }
            }

            // Required-field checks come after the loop so that tags in any order are accepted;
            // the first missing tag in 1, 2, 3 order is reported.
            if (!is_R_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent), 1, "R");
            if (!is_ObjectType_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent), 2, "ObjectType");
            if (!is_FileBytes_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent), 3, "FileBytes");
        }
        public static Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent Deserialize_Static(Byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, fails here as a missing R before start or
            // length are validated.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // The range start + length must stay within the array: start 2 with length 5 on 6
            // bytes ends at 7 and throws.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            // A fresh message is created for each call, so no state carries over between decodes.
            global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent message = new global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        public global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        /// <summary>
        /// Passing null returns no message; it throws the missing-R exception through
        /// Deserialize_Static.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ObjectStorageManifestCreatedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);

        /// <summary>
        /// Object-returning twin of the typed overload, with the same handling of null and
        /// whole-array input.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
