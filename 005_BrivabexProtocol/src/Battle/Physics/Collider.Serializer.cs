/*
 * Hand-written-style ProtoSharp serializers for two collider message types, each exposing static
 * methods plus instance and non-generic IProtoSerializer wrappers that all forward to the static
 * ones. CircleColliderSettings nests its base ColliderSettings fields as a byte field under tag
 * 127, delegating to ColliderSettings_Serializer, and carries a required Radius under tag 1.
 * ColliderTemplateList writes its box and circle templates as repeated nested messages under tags
 * 1 and 2. Deserialization validates the buffer range, reads fields by tag and ignores unknown
 * tags.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// Serializer for CircleColliderSettings; it holds no per-instance state, so the shared
    /// Instance can be reused.
    /// </summary>
    public class CircleColliderSettings_Serializer : IProtoSerializer<CircleColliderSettings>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly CircleColliderSettings_Serializer Instance = new CircleColliderSettings_Serializer();

        public static readonly Guid MetaId_Static = new Guid("{8470f288-5846-3746-8d67-e8eaf903e9ec}");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// No metadata bytes or referenced meta providers are supplied for this type; the getters
        /// return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes the base-class fields first as a nested message under tag 127, then Radius as a
        /// float under tag 1. A null message throws ArgumentNullException.
        /// </summary>
        public static byte[] Serialize_Static(CircleColliderSettings message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            writer.WriteBytes(127, ColliderSettings_Serializer.Serialize_Static(message));
            writer.WriteFloat(1, message.Radius);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((CircleColliderSettings) message);
        }

        public byte[] Serialize(CircleColliderSettings message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CircleColliderSettings) message);
        }

        /// <summary>
        /// Fills an existing message from the reader's fields; Radius must appear, otherwise
        /// ProtoMissingRequiredFieldException is thrown after all fields are read.
        /// </summary>
        public static void DeserializeFields_Static(CircleColliderSettings message, ProtoReader reader)
        {
            bool isSetRadius = false;
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // Radius
                        message.Radius = fieldReader.ToFloat();
                        isSetRadius = true;
                        break;
                    case 127:
                        // __super
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // An empty nested base buffer is skipped, leaving the base fields at
                            // their defaults.
                            if (bufferRef.Length > 0)
                            {
                                var subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                ColliderSettings_Serializer.DeserializeFields_Static(message, subReader);
                            }
                        }
                        break;
                }
            }
            if (!isSetRadius) throw new ProtoMissingRequiredFieldException(typeof(CircleColliderSettings), 1, "Radius");
        }

        public static CircleColliderSettings Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required Radius, so it fails with the same missing-field
            // exception rather than returning a default object. This check runs before the range
            // checks, so a zero length with any start also lands here.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(CircleColliderSettings), 1, "Radius");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // A range running past the buffer is rejected; for a 10-byte buffer, start 8 with
            // length 3 ends at 11 and throws.
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new CircleColliderSettings();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CircleColliderSettings Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0) and therefore raises the missing Radius
        /// exception.
        /// </summary>
        public CircleColliderSettings Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Serializer for ColliderTemplateList, with the same shared, stateless Instance pattern.
    /// </summary>
    public class ColliderTemplateList_Serializer : IProtoSerializer<ColliderTemplateList>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly ColliderTemplateList_Serializer Instance = new ColliderTemplateList_Serializer();

        public static readonly Guid MetaId_Static = new Guid("{d3b54b81-8757-3457-a78a-537d6683f122}");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Each list element is written as its own nested message, so a list of n items produces n
        /// fields with the same tag. Null lists write nothing, but a null element inside a list
        /// throws ProtoNullValueException.
        /// </summary>
        public static byte[] Serialize_Static(ColliderTemplateList message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            if (message.BoxColliders != null)
            {
                foreach (var item in message.BoxColliders)
                {
                    if (item == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, BoxColliderTemplate_Serializer.Serialize_Static(item));
                }
            }

            if (message.CircleColliders != null)
            {
                foreach (var item in message.CircleColliders)
                {
                    if (item == null) throw new ProtoNullValueException();
                    writer.WriteBytes(2, CircleColliderTemplate_Serializer.Serialize_Static(item));
                }
            }

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ColliderTemplateList) message);
        }

        public byte[] Serialize(ColliderTemplateList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ColliderTemplateList) message);
        }

        /// <summary>
        /// Replaces both lists with fresh empty lists before reading, so any previous contents are
        /// discarded. After this call neither list is null, even when the input holds no entries.
        /// </summary>
        public static void DeserializeFields_Static(ColliderTemplateList message, ProtoReader reader)
        {
            message.BoxColliders = new List<BoxColliderTemplate>();
            ICollection<BoxColliderTemplate> field_BoxColliders = message.BoxColliders;
            message.CircleColliders = new List<CircleColliderTemplate>();
            ICollection<CircleColliderTemplate> field_CircleColliders = message.CircleColliders;
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // BoxColliders
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            // Each occurrence of tag 1 appends one box template, keeping the order
                            // it had on the wire.
                            field_BoxColliders.Add(BoxColliderTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                    case 2:
                        // CircleColliders
                        {
                            var bufferRef = fieldReader.ToBytesRef();
                            field_CircleColliders.Add(CircleColliderTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                }
            }
        }

        public static ColliderTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is valid here because both fields are repeated. It returns a newly
            // constructed list without running DeserializeFields_Static, so its lists are whatever
            // the constructor sets.
            if (buffer == null || buffer.Length == 0 || length == 0) return new ColliderTemplateList();
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new ColliderTemplateList();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ColliderTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is treated as empty and yields a new ColliderTemplateList.
        /// </summary>
        public ColliderTemplateList Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
