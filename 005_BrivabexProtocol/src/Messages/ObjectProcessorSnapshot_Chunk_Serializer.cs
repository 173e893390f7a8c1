/*
 * Converts an ObjectProcessorSnapshot.Chunk to and from bytes. Bytes is a required Variant field,
 * and FilePath is an optional string field. Serialize_Static writes Bytes unconditionally and adds
 * FilePath only when it is non-null. The other Serialize members cast or forward to it. Every
 * Deserialize overload reaches Deserialize_Static. That method checks the buffer window and lets
 * DeserializeFields_Static fill a new Chunk, failing only when tag 1 is absent. The class keeps no
 * per-instance state.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;
    public class ObjectProcessorSnapshot_Chunk_Serializer : IProtoSerializer<ObjectProcessorSnapshot.Chunk>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared forwarding object for callers that use the interface types.
        /// </summary>
        public static readonly ObjectProcessorSnapshot_Chunk_Serializer Instance = new ObjectProcessorSnapshot_Chunk_Serializer();
        public static readonly Guid MetaId_Static = new Guid("35fd0e2b-b742-353b-a5ef-2f4ab3fb7797");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        /// <summary>
        /// This field and ReferenceMetaProviders_Static are null from initialisation and never
        /// change, so the matching properties always return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        public static byte[] Serialize_Static(ObjectProcessorSnapshot.Chunk message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            writer.WriteUInt32(1, message.Bytes, ProtoFieldEncoding.Variant);
            // A null FilePath is left out of the output entirely. On read, the missing tag 2 means
            // DeserializeFields_Static never assigns FilePath.
            if (message.FilePath != null)
            {
                writer.WriteString(2, message.FilePath, ProtoFieldEncoding.StringReference);
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ObjectProcessorSnapshot.Chunk)message);
        }
        public byte[] Serialize(ObjectProcessorSnapshot.Chunk message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// A wrongly typed object throws InvalidCastException. A null gets ArgumentNullException
        /// from Serialize_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ObjectProcessorSnapshot.Chunk)message);
        }
        public static void DeserializeFields_Static(ObjectProcessorSnapshot.Chunk message, ProtoReader reader)
        {
            var missingBytes = true;
            // Matching is by tag, in any order. Unknown tags are skipped, and a repeated tag keeps
            // the last value.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1 :
                        message.Bytes = fieldReader.ToUInt32(ProtoFieldEncoding.Variant) ;
                        missingBytes = false;
                        break;
                    case 2 :
                        // FilePath sets no flag, so its absence is never an error. It must be read
                        // with the same StringReference encoding used on write.
                        message.FilePath = fieldReader.ToString(ProtoFieldEncoding.StringReference) ;
                        break;
                }
            }
            // Bytes is the only required field. A buffer holding just tag 2 therefore throws here.
            if (missingBytes)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot.Chunk), 1, "Bytes");
            }
        }
        public static ObjectProcessorSnapshot.Chunk Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Input with nothing to read fails as a missing Bytes, the same exception as for a
            // buffer without tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot.Chunk), 1, "Bytes");
            }
            if (start < 0 ||start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Example: with a 6-byte buffer, start 1 and length 5 ends at 6 and passes. Length 6
            // would end at 7 and throws for length.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new ObjectProcessorSnapshot.Chunk();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ObjectProcessorSnapshot.Chunk Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ObjectProcessorSnapshot.Chunk Deserialize(byte[] buffer)
        {
            // A null buffer becomes (null, 0, 0), so the caller gets the missing-field exception
            // rather than a NullReferenceException.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
