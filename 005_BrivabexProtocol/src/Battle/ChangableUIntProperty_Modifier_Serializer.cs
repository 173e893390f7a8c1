/*
 * Encodes a ChangableUIntProperty.Modifier as Id (variable-length uint, tag 1), Type (an enum as a
 * variable-length Int32, tag 2) and Value (a float, tag 3), all required, and decodes the same
 * layout. Writing emits every field in tag order, and reading accepts the fields in any order and
 * then checks that each one arrived. All entry points, whether typed, object-based, static or
 * explicit interface, end in Serialize_Static or Deserialize_Static, so the shared Instance
 * carries no state.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class ChangableUIntProperty_Modifier_Serializer : IProtoSerializer<ChangableUIntProperty.Modifier>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// This is the stateless shared instance for interface-based callers.
        /// </summary>
        public static readonly ChangableUIntProperty_Modifier_Serializer Instance = new ChangableUIntProperty_Modifier_Serializer();

        public static readonly Guid MetaId_Static = Guid.Parse("994816b4-f355-31d6-ab0e-4b0e3b45c620");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(ChangableUIntProperty.Modifier message)
        {
            // Only a null message is rejected, because none of the three fields can be null.
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteUInt32(1, message.Id, ProtoFieldEncoding.VariableLength);
            writer.WriteInt32(2, (Int32)message.Type, ProtoFieldEncoding.VariableLength);
            // Value travels through WriteFloat, and the ToFloat read of tag 3 must stay paired
            // with it for the value to round-trip.
            writer.WriteFloat(3, message.Value);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((ChangableUIntProperty.Modifier)message);
        }

        public byte[] Serialize(ChangableUIntProperty.Modifier message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(Object message)
        {
            // A non-matching object type throws InvalidCastException at this cast.
            return Serialize_Static((ChangableUIntProperty.Modifier)message);
        }

        public static void DeserializeFields_Static(ChangableUIntProperty.Modifier message, ProtoReader reader)
        {
            Boolean hasId = false;
            Boolean hasType = false;
            Boolean hasValue = false;
            // Tags not listed are skipped, and a duplicate tag keeps its last value.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Id = fieldReader.ToUInt32(ProtoFieldEncoding.VariableLength);
                        hasId = true;
                        break;
                    case 2:
                        // The integer is cast to ModifierType without checking that it names a
                        // defined member, so an unlisted number is kept as it is.
                        message.Type = (ChangableUIntProperty.ModifierType)fieldReader.ToInt32(ProtoFieldEncoding.VariableLength);
                        hasType = true;
                        break;
                    case 3:
                        message.Value = fieldReader.ToFloat();
                        hasValue = true;
                        break;
                }
            }
            // The first absent tag in order 1, 2, 3 is the one reported, and the message is
            // already partly filled at that point.
            if (!hasId) throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty.Modifier), 1, "Id");
            if (!hasType) throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty.Modifier), 2, "Type");
            if (!hasValue) throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty.Modifier), 3, "Value");
        }

        public static ChangableUIntProperty.Modifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer or length 0 reports Id as missing, ahead of the range
            // checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty.Modifier), 1, "Id");
            // Example: with a 6-byte buffer, start 0 through 5 pass this check and start 6 or -1
            // fails.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            ChangableUIntProperty.Modifier message = new ChangableUIntProperty.Modifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static Object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableUIntProperty.Modifier Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableUIntProperty.Modifier Deserialize(byte[] buffer)
        {
            // Null takes the length-0 path, so the caller sees the missing-field error rather than
            // a NullReferenceException.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        Object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        Object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
