/*
 * Converts ObjectStorageSnapshot messages, which hold a list of icon manifests, to and from the
 * ProtoSharp wire format. Each manifest is serialized by
 * ObjectStorageSnapshot_IconManifest_Serializer into its own block and written as a repeated field
 * 1, and reading collects every such block into a fresh list. Unlike the messages with required
 * fields, empty input is accepted and yields a new message.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class ObjectStorageSnapshot_Serializer : IProtoSerializer<ObjectStorageSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly ObjectStorageSnapshot_Serializer Instance = new ObjectStorageSnapshot_Serializer();
        public static readonly Guid MetaId_Static = new Guid("f7f1c124-5c51-395e-9168-a8db2dc3b57a");
        public static readonly Byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId
        {
            get {
                return MetaId_Static;
            }
        }
        public Byte[] MetaData
        {
            get {
                return MetaData_Static;
            }
        }
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        public static Byte[] Serialize_Static(ObjectStorageSnapshot message)
        {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // A null or empty Icons list writes no fields at all, so the buffer is empty and
            // Deserialize_Static takes its early path on reading.
            if (message.Icons != null) {
                foreach (ObjectStorageSnapshot.IconManifest item in message.Icons) {
                    // A null entry cannot be encoded and aborts the whole serialization with
                    // ProtoNullValueException, so no partial buffer is returned.
                    if (item == null) {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(  1, ObjectStorageSnapshot_IconManifest_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((ObjectStorageSnapshot) message);
        }
        public Byte[] Serialize(ObjectStorageSnapshot message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((ObjectStorageSnapshot) message);
        }
        public static void DeserializeFields_Static(ObjectStorageSnapshot message, ProtoReader reader)
        {
            // The list is replaced rather than appended to, so the message ends up holding only
            // the manifests in this buffer, in wire order.
            message.Icons = new List<ObjectStorageSnapshot.IconManifest>();
            ICollection<ObjectStorageSnapshot.IconManifest> Icons_1 = message.Icons;
            foreach (ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        ProtoBufferRef data_1 = fieldReader.ToBytesRef();
                        // Each field-1 occurrence adds one manifest; for example, three tag-1
                        // blocks give a three-item list. Other tags are ignored.
                        Icons_1.Add(ObjectStorageSnapshot_IconManifest_Serializer.Deserialize_Static(data_1.Buffer, data_1.Start, data_1.Length));
                        break;
                    }
                }
            }
        }
        public static ObjectStorageSnapshot Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null or zero-length input returns a new message without running
            // DeserializeFields_Static, so Icons is not assigned here and holds whatever a new
            // ObjectStorageSnapshot starts with.
            if (buffer == null || (buffer.Length == 0) || (length == 0)) {
                return new ObjectStorageSnapshot();
            } else {
                // Range checks apply only to non-empty input; with an 8-byte buffer, start 2 and
                // length 6 pass, while length 7 throws for length.
                if (start < 0 || start >= buffer.Length) {
                    throw new ArgumentOutOfRangeException("start");
                }
                if (length < 0 || ((start + length) > buffer.Length)) {
                    throw new ArgumentOutOfRangeException("length");
                }
                ObjectStorageSnapshot message = new ObjectStorageSnapshot();
                ProtoReader r = new ProtoReader(buffer, start, length);
                DeserializeFields_Static(message, r);
                return message;
            }
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ObjectStorageSnapshot Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ObjectStorageSnapshot Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// Mirrors Deserialize(Byte[]): a null buffer becomes (null, 0, 0) and so returns an empty
        /// message rather than throwing.
        /// </summary>
        Object IProtoSerializer.Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
