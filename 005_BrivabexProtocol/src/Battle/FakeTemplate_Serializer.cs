// Generated code. Do not modify

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 假扮道具表
    /// </summary>
    public class FakeTemplate_Serializer : ProtoSharp.IProtoSerializer<FakeTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared stateless instance; its members forward to the static methods.
        /// </summary>
        public static readonly FakeTemplate_Serializer Instance = new FakeTemplate_Serializer();
        /// <summary>
        /// Constant identifier that MetaId returns.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid(@"aaa99c3c-e343-36c0-98be-b60203e334e7");
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Null metadata, and null ReferenceMetaProviders_Static, are what the matching properties
        /// return.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// This type has no tag 1: its scalar fields use tags 2 to 4 and a repeated string list
        /// uses tag 5, after the base blob under tag 127.
        /// </summary>
        public static byte[] Serialize_Static(FakeTemplate message)
        {
            if (message == null) throw new System.ArgumentNullException("message");
            var writer = new ProtoSharp.ProtoWriter();
            // The base fields travel as one nested blob, decoded by
            // PickableItemTemplate_Serializer when tag 127 is read back.
            writer.WriteBytes(127, PickableItemTemplate_Serializer.Serialize_Static(message));
            // FakeDuration is stored in four fixed bytes and, like both radius values, is written
            // even when zero.
            writer.WriteUInt32(2, message.FakeDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            writer.WriteFloat(3, message.FakeQueryRadius);
            writer.WriteFloat(4, message.FakeAbortRadius);
            // A null list writes nothing; otherwise each entry becomes its own tag 5 field in list
            // order, so three entries produce three tag 5 fields.
            if (message.CanBeInterruptedBuffs != null)
            {
                foreach (var __item in message.CanBeInterruptedBuffs)
                {
                    writer.WriteString(5, __item, ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); // encoding is overridden
                }
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts, then delegates; null gives ArgumentNullException and a wrong type gives
        /// InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((FakeTemplate)message);
        }

        public byte[] Serialize(FakeTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((FakeTemplate)message);
        }

        /// <summary>
        /// Fills the message in place; fields may come in any order, unknown tags are ignored, and
        /// a repeated scalar tag keeps its last value.
        /// </summary>
        public static void DeserializeFields_Static(FakeTemplate message, ProtoSharp.ProtoReader reader)
        {
            // Flags cover only the three required scalars; the tag 5 list has no flag, since zero
            // entries is valid.
            bool flag_FakeDuration = false;
            bool flag_FakeQueryRadius = false;
            bool flag_FakeAbortRadius = false;
            // Collects repeated tag 5 entries in the order they arrive before they are stored on
            // the message.
            var __list_CanBeInterruptedBuffs = new System.Collections.Generic.List<string>();
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 2: message.FakeDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_FakeDuration = true; break; // encoding is overridden
                    case 3: message.FakeQueryRadius = field.ToFloat(); flag_FakeQueryRadius = true; break;
                    case 4: message.FakeAbortRadius = field.ToFloat(); flag_FakeAbortRadius = true; break;
                    case 5: __list_CanBeInterruptedBuffs.Add(field.ToString(ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength)); break; // encoding is overridden
                    // The nested base blob is read by a subreader over just its slice, filling the
                    // inherited fields of this same message.
                    case 127:
                    {
                        var refValue = field.ToBytesRef();
                        // An empty blob is skipped; a missing tag 127 means the base deserializer
                        // is never called.
                        if (refValue.Length > 0)
                        {
                            var subreader = new ProtoSharp.ProtoReader(refValue.Buffer, refValue.Start, refValue.Length);
                            PickableItemTemplate_Serializer.DeserializeFields_Static(message, subreader);
                        }
                    }
                    break;
                }
            }
            // Checked in tag order, so input that has only tag 4 reports FakeDuration.
            if (!flag_FakeDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FakeTemplate), 2, "FakeDuration");
            if (!flag_FakeQueryRadius) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FakeTemplate), 3, "FakeQueryRadius");
            if (!flag_FakeAbortRadius) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FakeTemplate), 4, "FakeAbortRadius");
            // Assigned only after the required checks pass; with no tag 5 fields the result is an
            // empty array, so a list that was null when sent comes back empty, not null.
            message.CanBeInterruptedBuffs = __list_CanBeInterruptedBuffs.ToArray();
        }
        
        /// <summary>
        /// Empty input is reported as missing tag 2, the lowest required tag here, before start and
        /// length are range-checked.
        /// </summary>
        public static FakeTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FakeTemplate), 2, "FakeDuration");
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");
            var message = new FakeTemplate();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public FakeTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer becomes (null, 0, 0) and throws the missing-FakeDuration exception.
        /// </summary>
        public FakeTemplate Deserialize(byte[] buffer)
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
