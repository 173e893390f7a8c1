// Generated code. Do not modify

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 捉猫器道具表
    /// </summary>
    public class CatcherTemplate_Serializer : ProtoSharp.IProtoSerializer<CatcherTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance with no fields of its own; instance calls route to the static
        /// methods.
        /// </summary>
        public static readonly CatcherTemplate_Serializer Instance = new CatcherTemplate_Serializer();
        /// <summary>
        /// Constant identifier exposed through MetaId.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid(@"e323f2ab-45ae-32a1-96ce-ba6cf0190e8b");
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Null, like ReferenceMetaProviders_Static, so both metadata properties return null to
        /// callers.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// Output is the PickableItemTemplate part nested under tag 127, followed by tags 1 to 3;
        /// both durations use fixed four-byte encoding.
        /// </summary>
        public static byte[] Serialize_Static(CatcherTemplate message)
        {
            if (message == null) throw new System.ArgumentNullException("message");
            var writer = new ProtoSharp.ProtoWriter();
            // Only the base fields are encoded by this call; they are wrapped as bytes so the
            // reader can hand them to the base deserializer as one slice.
            writer.WriteBytes(127, PickableItemTemplate_Serializer.Serialize_Static(message));
            // The only reference-typed field is checked before writing; a null throws and the
            // writer is abandoned.
            if (message.CatcherBuffTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CatcherTemplate), 1, "CatcherBuffTemplateId");
            writer.WriteString(1, message.CatcherBuffTemplateId, ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); // encoding is overridden
            // Both unsigned durations take four bytes each, regardless of size, and are written
            // even when zero, so tags 2 and 3 are always present in the output.
            writer.WriteUInt32(2, message.CatcherBuffDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            writer.WriteUInt32(3, message.ExistenceDuration, ProtoSharp.ProtoFieldEncoding.Fixed32); // encoding is overridden
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Object entry point: null reaches the ArgumentNullException, and a non-CatcherTemplate
        /// throws InvalidCastException at the cast.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((CatcherTemplate)message);
        }

        public byte[] Serialize(CatcherTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CatcherTemplate)message);
        }

        /// <summary>
        /// Reads every field into the given message; order on the wire does not matter, unlisted
        /// tags are ignored, and a repeated tag overwrites the earlier value.
        /// </summary>
        public static void DeserializeFields_Static(CatcherTemplate message, ProtoSharp.ProtoReader reader)
        {
            // Each flag turns true once its tag is read, even if the value is zero.
            bool flag_CatcherBuffTemplateId = false;
            bool flag_CatcherBuffDuration = false;
            bool flag_ExistenceDuration = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.CatcherBuffTemplateId = field.ToString(ProtoSharp.ProtoFieldEncoding.PrefixedByVarintLength); flag_CatcherBuffTemplateId = true; break; // encoding is overridden
                    case 2: message.CatcherBuffDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_CatcherBuffDuration = true; break; // encoding is overridden
                    case 3: message.ExistenceDuration = field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed32); flag_ExistenceDuration = true; break; // encoding is overridden
                    // The base fields sit in a nested blob; a subreader over just that range fills
                    // the inherited part of this same message.
                    case 127:
                    {
                        var refValue = field.ToBytesRef();
                        // Zero-length base data is skipped, leaving the inherited fields as the
                        // constructor set them.
                        if (refValue.Length > 0)
                        {
                            var subreader = new ProtoSharp.ProtoReader(refValue.Buffer, refValue.Start, refValue.Length);
                            PickableItemTemplate_Serializer.DeserializeFields_Static(message, subreader);
                        }
                    }
                    break;
                }
            }
            // Evaluated in tag order after reading, so input with only tag 2 reports
            // CatcherBuffTemplateId rather than ExistenceDuration.
            if (!flag_CatcherBuffTemplateId) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CatcherTemplate), 1, "CatcherBuffTemplateId");
            if (!flag_CatcherBuffDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CatcherTemplate), 2, "CatcherBuffDuration");
            if (!flag_ExistenceDuration) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CatcherTemplate), 3, "ExistenceDuration");
        }
        
        /// <summary>
        /// Null, empty or zero-length input throws as a missing tag 1 before any range check, since
        /// no fields can be read from zero bytes.
        /// </summary>
        public static CatcherTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CatcherTemplate), 1, "CatcherBuffTemplateId");
            // Both bounds must hold: a negative start or one at or past the end throws, and so
            // does a length that would read past the end.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");
            var message = new CatcherTemplate();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CatcherTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null is mapped to (null, 0, 0), so it throws the missing-field exception, not
        /// ArgumentNullException.
        /// </summary>
        public CatcherTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same null handling as the public overload, through the non-generic interface.
        /// </summary>
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
