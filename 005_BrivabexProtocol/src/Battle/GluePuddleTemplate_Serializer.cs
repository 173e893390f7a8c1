// Generated code. Do not modify

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 胶水池道具表
    /// </summary>
    public class GluePuddleTemplate_Serializer : ProtoSharp.IProtoSerializer<GluePuddleTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance; every instance member routes to the statics.
        /// </summary>
        public static readonly GluePuddleTemplate_Serializer Instance = new GluePuddleTemplate_Serializer();
        /// <summary>
        /// Constant identifier returned by MetaId.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid(@"454abbf5-a7e2-38f2-afaf-5dc9b56de60d");
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Null, as is ReferenceMetaProviders_Static, so both metadata properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// Writes the PickableItemTemplate part under tag 127, then two required strings and two
        /// fixed-width durations under tags 1 to 4.
        /// </summary>
        public static byte[] Serialize_Static(GluePuddleTemplate message)
        {
            if (message == null) throw new System.ArgumentNullException("message");
            var writer = new ProtoSharp.ProtoWriter();
            // Only the base fields are encoded here; they are wrapped as bytes so their tags stay
            // apart from tags 1 to 4.
            writer.WriteBytes(127, PickableItemTemplate_Serializer.Serialize_Static(message));
            // Each string is checked just before its own write: if InsideBuffTemplateId is set but
            // OutsideBuffTemplateId is null, tag 1 is already in the writer when the later check
            // throws, and that writer is discarded.
            if (message.InsideBuffTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 1, "InsideBuffTemplateId");
            writer.WriteString(1, message.InsideBuffTemplateId, ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); // encoding is overridden
            if (message.OutsideBuffTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 2, "OutsideBuffTemplateId");
            writer.WriteString(2, message.OutsideBuffTemplateId, ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); // encoding is overridden
            // Both durations take four bytes each and are written even when zero, so tags 3 and 4
            // always reach the reader.
            writer.WriteUInt32(3, message.OutsideBuffDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            writer.WriteUInt32(4, message.ExistenceDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts, then delegates; null reaches ArgumentNullException and a wrong type throws
        /// InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((GluePuddleTemplate)message);
        }

        public byte[] Serialize(GluePuddleTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((GluePuddleTemplate)message);
        }

        /// <summary>
        /// Fills the passed message in place; the wire order of fields does not matter, unlisted
        /// tags are skipped, and a repeated tag overwrites the earlier value.
        /// </summary>
        public static void DeserializeFields_Static(GluePuddleTemplate message, ProtoSharp.ProtoReader reader)
        {
            // One flag per required tag, all four of which must be seen; a zero duration or an
            // empty string still counts as seen.
            bool flag_InsideBuffTemplateId = false;
            bool flag_OutsideBuffTemplateId = false;
            bool flag_OutsideBuffDuration = false;
            bool flag_ExistenceDuration = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.InsideBuffTemplateId = field.ToString(ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); flag_InsideBuffTemplateId = true; break; // encoding is overridden
                    case 2: message.OutsideBuffTemplateId = field.ToString(ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); flag_OutsideBuffTemplateId = true; break; // encoding is overridden
                    case 3: message.OutsideBuffDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_OutsideBuffDuration = true; break; // encoding is overridden
                    case 4: message.ExistenceDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_ExistenceDuration = true; break; // encoding is overridden
                    // The base blob is read by a subreader confined to its slice, so the base
                    // deserializer fills the inherited part of this same message.
                    case 127:
                    {
                        var refValue = field.ToBytesRef();
                        // A zero-length blob is skipped, leaving the inherited fields at their
                        // constructed values.
                        if (refValue.Length > 0)
                        {
                            var subreader = new ProtoSharp.ProtoReader(refValue.Buffer, refValue.Start, refValue.Length);
                            PickableItemTemplate_Serializer.DeserializeFields_Static(message, subreader);
                        }
                    }
                    break;
                }
            }
            // Checked in tag order after the loop; input with tags 1, 3 and 4 but no tag 2 reports
            // OutsideBuffTemplateId.
            if (!flag_InsideBuffTemplateId) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 1, "InsideBuffTemplateId");
            if (!flag_OutsideBuffTemplateId) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 2, "OutsideBuffTemplateId");
            if (!flag_OutsideBuffDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 3, "OutsideBuffDuration");
            if (!flag_ExistenceDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 4, "ExistenceDuration");
        }
        
        /// <summary>
        /// Null, empty or zero-length input is reported as missing tag 1 before the range checks,
        /// so a null buffer is never dereferenced.
        /// </summary>
        public static GluePuddleTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(GluePuddleTemplate), 1, "InsideBuffTemplateId");
            // start must point inside the buffer, and start + length must not pass its end; with
            // an 8-byte buffer, start 2 and length 6 pass while length 7 throws.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");
            var message = new GluePuddleTemplate();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public GluePuddleTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), giving the missing-InsideBuffTemplateId
        /// exception instead of ArgumentNullException.
        /// </summary>
        public GluePuddleTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Mirrors the public overload for callers that only hold the non-generic interface.
        /// </summary>
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
