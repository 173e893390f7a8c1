/*
 * Converts two property messages to and from a tagged binary form through ProtoWriter and
 * ProtoReader: each one holds a required base value in tag 1 and a repeated list of modifiers in
 * tag 2. Each modifier is encoded by its own modifier serializer and nested as a length-delimited
 * byte field. Deserialization first checks the buffer bounds, then fills a new message field by
 * field, and only after the whole buffer is read does it check that the base value arrived. The
 * boolean and enum versions differ only in how tag 1 is encoded.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Stateless serializer for ChangableBooleanProperty; the instance and interface members all
    /// forward to the static methods, so the generic, untyped and static entry points behave the
    /// same way.
    /// </summary>
    public class ChangableBooleanProperty_Serializer : IProtoSerializer<ChangableBooleanProperty>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// These three properties return the static fields below, which lets the type be inspected
        /// through IProtoMetaProvider without its own state.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly ChangableBooleanProperty_Serializer Instance = new ChangableBooleanProperty_Serializer();

        public static readonly Guid MetaId_Static = new Guid("1c70d787-4d65-3752-a399-5a308c6b0fc1");

        /// <summary>
        /// Both metadata fields are null here, so MetaData and ReferenceMetaProviders return null
        /// for this type.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes BaseValue unconditionally as tag 1 and then one tag 2 entry per modifier, in list
        /// order, so the decoded list keeps that order.
        /// </summary>
        public static byte[] Serialize_Static(ChangableBooleanProperty message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var serializer = new ProtoWriter();

            serializer.WriteBool( 1, message.BaseValue );
            // A null Modifiers list writes no tag 2 entries, and decoding then yields an empty
            // list, so null and empty both come back as an empty list.
            if (message.Modifiers != null)
                foreach (var item in message.Modifiers)
                {
                    // A null element stops serialization with an exception partway through, and
                    // the partly built writer is dropped rather than returned.
                    if (item == null)
                        throw new ProtoNullValueException();
                    // Each modifier becomes a nested byte array under tag 2; three modifiers
                    // produce three separate tag 2 fields.
                    serializer.WriteBytes( 2, ChangableBooleanProperty_Modifier_Serializer.Serialize_Static(item) );
                }

            return serializer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChangableBooleanProperty)message);
        }

        public byte[] Serialize(ChangableBooleanProperty message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a wrong type; a null object casts to null and
        /// reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChangableBooleanProperty)message);
        }

        /// <summary>
        /// Fills an existing message from a reader, tracking whether the required tag 1 was seen;
        /// the derived serializers call it the same way on nested readers.
        /// </summary>
        public static void DeserializeFields_Static(ChangableBooleanProperty message, ProtoReader reader)
        {
            bool BaseValue_init = false;
            // The list is always replaced, so any modifiers already on the message are discarded
            // before decoding.
            message.Modifiers = new List<ChangableBooleanProperty.Modifier>();
            var Modifiers_column = message.Modifiers;

            // Tags without a case are skipped, and a repeated tag 1 overwrites the earlier value,
            // so the last one wins.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.BaseValue = fieldReader.ToBool();
                        BaseValue_init = true;
                        break;
                    case 2:
                        var Modifiers_column_elementRef = fieldReader.ToBytesRef();
                        // Each tag 2 entry is decoded from its byte range inside the outer buffer
                        // and appended, so duplicates are kept as separate modifiers.
                        Modifiers_column.Add(ChangableBooleanProperty_Modifier_Serializer.Deserialize_Static(Modifiers_column_elementRef.Buffer, Modifiers_column_elementRef.Start, Modifiers_column_elementRef.Length));
                        break;
                }
            }

            // Checked after the loop because tag 1 may appear anywhere in the buffer, including
            // after the modifiers.
            if (!BaseValue_init)
                throw new ProtoMissingRequiredFieldException(typeof(ChangableBooleanProperty), 1, "BaseValue");
        }

        /// <summary>
        /// A null or empty buffer, or a zero length, is reported as the missing required field
        /// rather than as an argument error. With a 10-byte buffer, start 4 and length 6 pass,
        /// while length 7 fails the length check because 4 + 7 &gt; 10.
        /// </summary>
        public static ChangableBooleanProperty Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(ChangableBooleanProperty), 1, "BaseValue");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var t = new ChangableBooleanProperty();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(t, reader);

            return t;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableBooleanProperty Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer goes to Deserialize_Static with length 0, so it throws the missing-field
        /// exception, not ArgumentNullException.
        /// </summary>
        public ChangableBooleanProperty Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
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
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Same layout as the boolean serializer, except that BaseValue is an int written as a ZigZag
    /// varint.
    /// </summary>
    public class ChangableEnumProperty_Serializer : IProtoSerializer<ChangableEnumProperty>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly ChangableEnumProperty_Serializer Instance = new ChangableEnumProperty_Serializer();

        public static readonly Guid MetaId_Static = new Guid("db4f8c80-8971-39e4-b60a-6152e75539df");

        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public static byte[] Serialize_Static(ChangableEnumProperty message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var serializer = new ProtoWriter();

            // ZigZag maps signed values to small unsigned ones, so 0, -1, 1 and -2 encode as 0, 1,
            // 2 and 3, and a negative value stays one byte long.
            serializer.WriteInt32( 1, message.BaseValue, ProtoFieldEncoding.ZigZagVarint );
            if (message.Modifiers != null)
                foreach (var item in message.Modifiers)
                {
                    if (item == null)
                        throw new ProtoNullValueException();
                    serializer.WriteBytes( 2, ChangableEnumProperty_Modifier_Serializer.Serialize_Static(item) );
                }

            return serializer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChangableEnumProperty)message);
        }

        public byte[] Serialize(ChangableEnumProperty message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChangableEnumProperty)message);
        }

        public static void DeserializeFields_Static(ChangableEnumProperty message, ProtoReader reader)
        {
            bool BaseValue_init = false;
            message.Modifiers = new List<ChangableEnumProperty.Modifier>();
            var Modifiers_column = message.Modifiers;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // Must use the same ZigZag encoding as the writer; reading it as a plain
                        // varint would turn -1 into 1.
                        message.BaseValue = fieldReader.ToInt32(ProtoFieldEncoding.ZigZagVarint);
                        BaseValue_init = true;
                        break;
                    case 2:
                        var Modifiers_column_elementRef = fieldReader.ToBytesRef();
                        Modifiers_column.Add(ChangableEnumProperty_Modifier_Serializer.Deserialize_Static(Modifiers_column_elementRef.Buffer, Modifiers_column_elementRef.Start, Modifiers_column_elementRef.Length));
                        break;
                }
            }

            if (!BaseValue_init)
                throw new ProtoMissingRequiredFieldException(typeof(ChangableEnumProperty), 1, "BaseValue");
        }

        public static ChangableEnumProperty Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(ChangableEnumProperty), 1, "BaseValue");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var t = new ChangableEnumProperty();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(t, reader);

            return t;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableEnumProperty Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChangableEnumProperty Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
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
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
