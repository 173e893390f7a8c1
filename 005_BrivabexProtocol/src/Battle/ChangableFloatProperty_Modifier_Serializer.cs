/*
 * Converts a ChangableFloatProperty.Modifier to and from a tagged buffer with three required
 * fields: Id as a variable-length uint (tag 1), Type as an enum sent as a variable-length Int32
 * (tag 2) and Value as a float (tag 3). Serialize_Static writes all three in tag order with no
 * null checks, because none of them can be null. On reading, Deserialize_Static validates the
 * slice and hands a fresh message to DeserializeFields_Static, which sets a flag per tag and
 * throws for the lowest tag that never appeared. The other members forward to these static
 * methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class ChangableFloatProperty_Modifier_Serializer : IProtoSerializer<ChangableFloatProperty.Modifier>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The class keeps no state, so this single instance can be shared.
        /// </summary>
        public static readonly ChangableFloatProperty_Modifier_Serializer Instance = new ChangableFloatProperty_Modifier_Serializer();

        public static readonly Guid MetaId_Static = Guid.Parse("91e4acce-f2aa-3e71-880c-96f6b42ccfe9");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(ChangableFloatProperty.Modifier message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteUInt32(1, message.Id, ProtoFieldEncoding.VariableLength);
            // The enum is cast to its integer value for the wire, and the read in tag 2 must use
            // the same Int32 variable-length encoding.
            writer.WriteInt32(2, (Int32)message.Type, ProtoFieldEncoding.VariableLength);
            writer.WriteFloat(3, message.Value);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((ChangableFloatProperty.Modifier)message);
        }

        public byte[] Serialize(ChangableFloatProperty.Modifier message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((ChangableFloatProperty.Modifier)message);
        }

        public static void DeserializeFields_Static(ChangableFloatProperty.Modifier message, ProtoReader reader)
        {
            Boolean hasId = false;
            Boolean hasType = false;
            Boolean hasValue = false;
            // Unmatched tags are skipped, and a tag that repeats overwrites the earlier value.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Id = fieldReader.ToUInt32(ProtoFieldEncoding.VariableLength);
                        hasId = true;
                        break;
                    case 2:
                        // A C# enum cast accepts any integer, so a number that names no
                        // ModifierType member is stored as that number without complaint.
                        message.Type = (ChangableFloatProperty.ModifierType)fieldReader.ToInt32(ProtoFieldEncoding.VariableLength);
                        hasType = true;
                        break;
                    case 3:
                        message.Value = fieldReader.ToFloat();
                        hasValue = true;
                        break;
                }
            }
            // Example: a buffer that holds only tags 1 and 3 fails here naming Type (tag 2), with
            // Id and Value already set on the message.
            if (!hasId) throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty.Modifier), 1, "Id");
            if (!hasType) throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty.Modifier), 2, "Type");
            if (!hasValue) throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty.Modifier), 3, "Value");
        }

        public static ChangableFloatProperty.Modifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input counts as having no fields and reports Id missing, before start
            // or length are checked.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty.Modifier), 1, "Id");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // start + length may reach buffer.Length exactly but not pass it, so a 12-byte buffer
            // with start 3 allows lengths up to 9.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            ChangableFloatProperty.Modifier message = new ChangableFloatProperty.Modifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static Object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableFloatProperty.Modifier Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableFloatProperty.Modifier Deserialize(byte[] buffer)
        {
            // A null buffer takes the length-0 path and fails with the missing-field error.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        Object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// This mirrors the typed overload but returns Object for callers that use only
        /// IProtoSerializer.
        /// </summary>
        Object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
