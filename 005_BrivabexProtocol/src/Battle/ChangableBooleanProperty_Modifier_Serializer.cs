/*
 * Encodes a ChangableBooleanProperty.Modifier as two required fields, Id as variable-length uint
 * tag 1 and Value as bool tag 2, and decodes them back. Serialize_Static writes both fields every
 * time. DeserializeFields_Static walks the tagged fields, records which ones it saw and throws for
 * the first required one that is absent. Deserialize_Static guards the buffer slice before it
 * creates the message, and every other public or interface member forwards to these static
 * methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class ChangableBooleanProperty_Modifier_Serializer : IProtoSerializer<ChangableBooleanProperty.Modifier>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The class holds no state, so one shared instance serves all callers.
        /// </summary>
        public static readonly ChangableBooleanProperty_Modifier_Serializer Instance = new ChangableBooleanProperty_Modifier_Serializer();

        public static readonly Guid MetaId_Static = Guid.Parse("7a33f762-437c-3d63-90b2-0ae51b6ccae7");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(ChangableBooleanProperty.Modifier message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // Neither field can be null, so writing never raises a missing-field error, and a zero
            // Id or a false Value is still emitted.
            writer.WriteUInt32(1, message.Id, ProtoFieldEncoding.VariableLength);
            writer.WriteBool(2, message.Value);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((ChangableBooleanProperty.Modifier)message);
        }

        public byte[] Serialize(ChangableBooleanProperty.Modifier message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(Object message)
        {
            // A wrong object type throws InvalidCastException at this cast, before any bytes are
            // written.
            return Serialize_Static((ChangableBooleanProperty.Modifier)message);
        }

        public static void DeserializeFields_Static(ChangableBooleanProperty.Modifier message, ProtoReader reader)
        {
            Boolean hasId = false;
            Boolean hasValue = false;
            // Unknown tags are skipped by the switch, and a repeated tag keeps the last value
            // read.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Id = fieldReader.ToUInt32(ProtoFieldEncoding.VariableLength);
                        hasId = true;
                        break;
                    case 2:
                        message.Value = fieldReader.ToBool();
                        hasValue = true;
                        break;
                }
            }
            // Missing fields are reported in tag order, so a buffer that lacks both fields names
            // Id.
            if (!hasId) throw new ProtoMissingRequiredFieldException(typeof(ChangableBooleanProperty.Modifier), 1, "Id");
            if (!hasValue) throw new ProtoMissingRequiredFieldException(typeof(ChangableBooleanProperty.Modifier), 2, "Value");
        }

        public static ChangableBooleanProperty.Modifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer or a zero length all report Id, the first required
            // tag, as missing, and this happens before any range check runs.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChangableBooleanProperty.Modifier), 1, "Id");
            // start must index inside the buffer, so a 5-byte buffer rejects start 5 here.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            ChangableBooleanProperty.Modifier message = new ChangableBooleanProperty.Modifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static Object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableBooleanProperty.Modifier Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableBooleanProperty.Modifier Deserialize(byte[] buffer)
        {
            // Null is routed through as length 0, so the caller gets the missing-field error
            // rather than a NullReferenceException.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The explicit interface members return the typed result as Object for callers that hold
        /// only IProtoSerializer.
        /// </summary>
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
