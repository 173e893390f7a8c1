// Generated code. Do not modify

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 泡泡道具表
    /// </summary>
    public class BubbleTemplate_Serializer : ProtoSharp.IProtoSerializer<BubbleTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance; every instance member delegates to the statics.
        /// </summary>
        public static readonly BubbleTemplate_Serializer Instance = new BubbleTemplate_Serializer();
        /// <summary>
        /// Constant identifier returned through the MetaId property.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid(@"90609fbd-2c16-32b6-86a8-e1866e203ebc");
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Null here and in ReferenceMetaProviders_Static, so both metadata properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// Encodes the base part under tag 127 first, then tags 1 to 3 of this type, the same
        /// layout DeserializeFields_Static reads back.
        /// </summary>
        public static byte[] Serialize_Static(BubbleTemplate message)
        {
            if (message == null) throw new System.ArgumentNullException("message");
            var writer = new ProtoSharp.ProtoWriter();
            // Here the base part is encoded by SkillItemTemplate_Serializer, and case 127 on the
            // reading side must decode it with that same serializer.
            writer.WriteBytes(127, SkillItemTemplate_Serializer.Serialize_Static(message));
            // A null id throws before anything is returned; the partly filled writer is dropped.
            if (message.BubbleFloatBuffTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(BubbleTemplate), 1, "BubbleFloatBuffTemplateId");
            writer.WriteString(1, message.BubbleFloatBuffTemplateId, ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); // encoding is overridden
            // Stored in four fixed bytes even for a small value such as 5; case 2 reads it back
            // with Fixed32.
            writer.WriteUInt32(2, message.BubbleFloatBuffDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            // FlySpeed is written even when 0, which keeps the tag 3 check on the reading side
            // satisfied.
            writer.WriteFloat(3, message.FlySpeed);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts, then delegates; null ends in ArgumentNullException and a wrong type in
        /// InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BubbleTemplate)message);
        }

        public byte[] Serialize(BubbleTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BubbleTemplate)message);
        }

        /// <summary>
        /// Populates the passed message in place; unknown tags fall through the switch untouched,
        /// and a duplicate tag keeps the last value read.
        /// </summary>
        public static void DeserializeFields_Static(BubbleTemplate message, ProtoSharp.ProtoReader reader)
        {
            // Presence flags, one per required tag; what counts is that the tag appeared, not its
            // value.
            bool flag_BubbleFloatBuffTemplateId = false;
            bool flag_BubbleFloatBuffDuration = false;
            bool flag_FlySpeed = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.BubbleFloatBuffTemplateId = field.ToString(ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); flag_BubbleFloatBuffTemplateId = true; break; // encoding is overridden
                    case 2: message.BubbleFloatBuffDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_BubbleFloatBuffDuration = true; break; // encoding is overridden
                    case 3: message.FlySpeed = field.ToFloat(); flag_FlySpeed = true; break;
                    // The base slice is read by a subreader limited to that blob, so base tags
                    // never mix with tags 1 to 3 of this level.
                    case 127:
                    {
                        var refValue = field.ToBytesRef();
                        // A zero-length blob leaves the SkillItemTemplate fields as constructed.
                        if (refValue.Length > 0)
                        {
                            var subreader = new ProtoSharp.ProtoReader(refValue.Buffer, refValue.Start, refValue.Length);
                            SkillItemTemplate_Serializer.DeserializeFields_Static(message, subreader);
                        }
                    }
                    break;
                }
            }
            // Runs after the loop in tag order, so with tags 1 and 3 present but 2 absent the
            // exception names BubbleFloatBuffDuration.
            if (!flag_BubbleFloatBuffTemplateId) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(BubbleTemplate), 1, "BubbleFloatBuffTemplateId");
            if (!flag_BubbleFloatBuffDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(BubbleTemplate), 2, "BubbleFloatBuffDuration");
            if (!flag_FlySpeed) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(BubbleTemplate), 3, "FlySpeed");
        }
        
        /// <summary>
        /// Empty or zero-length input is reported as a missing tag 1, the first required field,
        /// before start and length are range-checked.
        /// </summary>
        public static BubbleTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(BubbleTemplate), 1, "BubbleFloatBuffTemplateId");
            // start must index an existing byte, and start + length must not run past the end of
            // the buffer.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");
            var message = new BubbleTemplate();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BubbleTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer becomes (null, 0, 0) and fails on the first check of Deserialize_Static.
        /// </summary>
        public BubbleTemplate Deserialize(byte[] buffer)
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
