// Generated code. Do not modify

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// An item that adds a buff.
    /// </summary>
    public class AddBuffItemTemplate_Serializer : ProtoSharp.IProtoSerializer<AddBuffItemTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object; it holds no state,
        /// because every instance member forwards to the static methods.
        /// </summary>
        public static readonly AddBuffItemTemplate_Serializer Instance = new AddBuffItemTemplate_Serializer();
        /// <summary>
        /// Fixed identifier that MetaId returns; every instance reports the same value.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid(@"9fddb019-3b8b-3b07-a9db-9479dc8a3a45");
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Left null, as is ReferenceMetaProviders_Static, so both metadata properties give callers
        /// null rather than an empty array.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// Writes the inherited fields first as one length-delimited blob under tag 127, then this
        /// type's own tags 1 to 3; DeserializeFields_Static takes apart the same layout.
        /// </summary>
        public static byte[] Serialize_Static(AddBuffItemTemplate message)
        {
            if (message == null) throw new System.ArgumentNullException("message");
            var writer = new ProtoSharp.ProtoWriter();
            // The message is passed as its base type, so PickableItemTemplate_Serializer encodes
            // only the base fields; nesting them under tag 127 keeps base tags apart from tags 1
            // to 3 of this level.
            writer.WriteBytes(127, PickableItemTemplate_Serializer.Serialize_Static(message));
            // The null check comes before the write; a throw here abandons the local writer, so no
            // partial buffer is returned.
            if (message.BuffTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AddBuffItemTemplate), 1, "BuffTemplateId");
            writer.WriteString(1, message.BuffTemplateId, ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); // encoding is overridden
            // Fixed32 always takes four bytes, whatever the value; case 2 on the reading side must
            // use the same encoding to get the value back.
            writer.WriteUInt32(2, message.BuffDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            // Value types are written unconditionally, so AutoUse goes out even when false and the
            // reader's required check on tag 3 is met.
            writer.WriteBool(3, message.AutoUse);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A null argument casts to null and ends in the ArgumentNullException; an object of
        /// another type throws InvalidCastException at the cast.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((AddBuffItemTemplate)message);
        }

        public byte[] Serialize(AddBuffItemTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AddBuffItemTemplate)message);
        }

        /// <summary>
        /// Fills the given message in place rather than creating one; fields may arrive in any
        /// order, tags not listed are passed over, and a repeated tag overwrites the earlier value.
        /// </summary>
        public static void DeserializeFields_Static(AddBuffItemTemplate message, ProtoSharp.ProtoReader reader)
        {
            // One flag per required tag records whether it was seen; a zero or false value on the
            // wire still counts as present.
            bool flag_BuffTemplateId = false;
            bool flag_BuffDuration = false;
            bool flag_AutoUse = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.BuffTemplateId = field.ToString(ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); flag_BuffTemplateId = true; break; // encoding is overridden
                    case 2: message.BuffDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_BuffDuration = true; break; // encoding is overridden
                    case 3: message.AutoUse = field.ToBool(); flag_AutoUse = true; break;
                    // Tag 127 carries the base-class fields; a subreader confined to that slice
                    // lets the base deserializer fill this same message object.
                    case 127:
                    {
                        var refValue = field.ToBytesRef();
                        // An empty blob is skipped and the base fields keep their constructed
                        // values; if tag 127 never appears, the base deserializer is not called at
                        // all.
                        if (refValue.Length > 0)
                        {
                            var subreader = new ProtoSharp.ProtoReader(refValue.Buffer, refValue.Start, refValue.Length);
                            PickableItemTemplate_Serializer.DeserializeFields_Static(message, subreader);
                        }
                    }
                    break;
                }
            }
            // Checked in tag order after all input is read, so the exception names the lowest
            // missing tag; input holding only tag 3 reports BuffTemplateId.
            if (!flag_BuffTemplateId) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AddBuffItemTemplate), 1, "BuffTemplateId");
            if (!flag_BuffDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AddBuffItemTemplate), 2, "BuffDuration");
            if (!flag_AutoUse) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AddBuffItemTemplate), 3, "AutoUse");
        }
        
        /// <summary>
        /// Empty input is reported as missing tag 1, since zero bytes cannot hold the required
        /// BuffTemplateId; this runs before the range checks, so a null buffer never reaches
        /// buffer.Length.
        /// </summary>
        public static AddBuffItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AddBuffItemTemplate), 1, "BuffTemplateId");
            // With a 10-byte buffer, start 4 and length 6 pass (4 + 6 = 10) while length 7 throws;
            // start 10 throws on this line.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");
            var message = new AddBuffItemTemplate();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AddBuffItemTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), so it surfaces as the missing-BuffTemplateId
        /// exception, not ArgumentNullException.
        /// </summary>
        public AddBuffItemTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
