/*
 * Reads and writes a ChangableEnumProperty.Modifier: Id goes in tag 1 as a variable-length uint,
 * and the signed Int32 Value goes in tag 2 with ZigZag encoding. Writing emits both fields
 * unconditionally. Reading loops over the tagged fields, keeps one flag per field and throws if
 * either field is absent after the loop. The byte-array entry points check the slice, create the
 * message and pass the reader to DeserializeFields_Static, while the instance and interface
 * members only forward to the static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class ChangableEnumProperty_Modifier_Serializer : IProtoSerializer<ChangableEnumProperty.Modifier>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The instance is stateless and is shared by all users of the interface form.
        /// </summary>
        public static readonly ChangableEnumProperty_Modifier_Serializer Instance = new ChangableEnumProperty_Modifier_Serializer();

        public static readonly Guid MetaId_Static = Guid.Parse("62def4fa-30ef-3770-8dc5-ca371a3a4123");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(ChangableEnumProperty.Modifier message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteUInt32(1, message.Id, ProtoFieldEncoding.VariableLength);
            // ZigZag maps signed values to unsigned ones so that small negatives stay small: 0→0,
            // -1→1, 1→2, -2→3. The read of tag 2 must use the same encoding, or the values will
            // not round-trip.
            writer.WriteInt32(2, message.Value, ProtoFieldEncoding.ZigZag);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((ChangableEnumProperty.Modifier)message);
        }

        public byte[] Serialize(ChangableEnumProperty.Modifier message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(Object message)
        {
            // A null passes the cast and is then rejected by Serialize_Static, and an object of
            // another type throws InvalidCastException.
            return Serialize_Static((ChangableEnumProperty.Modifier)message);
        }

        public static void DeserializeFields_Static(ChangableEnumProperty.Modifier message, ProtoReader reader)
        {
            Boolean hasId = false;
            Boolean hasValue = false;
            // Tags with no matching case are ignored, and if a tag appears twice the later value
            // wins.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Id = fieldReader.ToUInt32(ProtoFieldEncoding.VariableLength);
                        hasId = true;
                        break;
                    case 2:
                        message.Value = fieldReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        hasValue = true;
                        break;
                }
            }
            // These checks run after the loop, so fields may come in any order, but a missing
            // field leaves the message partly filled when the exception is thrown.
            if (!hasId) throw new ProtoMissingRequiredFieldException(typeof(ChangableEnumProperty.Modifier), 1, "Id");
            if (!hasValue) throw new ProtoMissingRequiredFieldException(typeof(ChangableEnumProperty.Modifier), 2, "Value");
        }

        public static ChangableEnumProperty.Modifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input is treated as a message with no fields, so the error names Id,
            // and this check comes before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChangableEnumProperty.Modifier), 1, "Id");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // Example: an 8-byte buffer with start 2 passes length 6 but fails length 7, since 2 +
            // 7 exceeds 8; a negative length also fails here.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            ChangableEnumProperty.Modifier message = new ChangableEnumProperty.Modifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static Object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableEnumProperty.Modifier Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableEnumProperty.Modifier Deserialize(byte[] buffer)
        {
            // A null buffer goes through as length 0 and gets the missing-field error, not a
            // NullReferenceException.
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
