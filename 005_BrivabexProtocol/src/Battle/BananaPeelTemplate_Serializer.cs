/*
 * Converts BananaPeelTemplate messages to and from the ProtoSharp wire format, in which all eight
 * of its own fields (tags 1–8) are required. Serialize_Static first nests the bytes that
 * ThrowableItemTemplate_Serializer produces for the same message under tag 127, then writes tags
 * 1–8 in order. DeserializeFields_Static walks the reader and routes each tag into a property. It
 * hands tag 127's payload back to ThrowableItemTemplate_Serializer to fill the same object, and
 * afterwards throws for the lowest-numbered required tag it never saw. The instance and
 * object-typed members only forward to these static methods.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;
using ProtoSharp.Inspection;

#endregion

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Holds no state of its own; Instance is a shared object for callers that need an
    /// IProtoSerializer or IProtoMetaProvider reference rather than the static methods.
    /// </summary>
    public class BananaPeelTemplate_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Battle.BananaPeelTemplate>, global::ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Battle.BananaPeelTemplate_Serializer Instance = new global::Brivabex.Protocol.Battle.BananaPeelTemplate_Serializer();
        public global::System.Guid MetaId => MetaId_Static;
        /// <summary>
        /// MetaId and MetaData return these static fields, so every instance reports the same
        /// identifier; the metadata and referenced providers are left null for this type.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("46c6119e-1896-30e4-a507-a4d8491c45a8");
        public byte[] MetaData => MetaData_Static;
        public new static readonly byte[] MetaData_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        public new static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        /// <summary>
        /// Throws before writing anything when message is null. Value-typed fields are always
        /// written, so a zero duration still appears on the wire. Only the two string ids can be
        /// missing, and each is checked just before its own write, so earlier fields may already be
        /// in the writer when the exception aborts the call and the partial output is dropped.
        /// </summary>
        public static global::System.Byte[] Serialize_Static(global::Brivabex.Protocol.Battle.BananaPeelTemplate message)
        {
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter __writer = new global::ProtoSharp.ProtoWriter();
            // The same message object is serialized by ThrowableItemTemplate_Serializer and the
            // result is stored as one length-delimited field; case 127 in the reader reverses this
            // by reading that payload back into the same object.
            __writer.WriteBytes(127, global::Brivabex.Protocol.Battle.ThrowableItemTemplate_Serializer.Serialize_Static(message));
            // The unsigned durations use Variant encoding, under which small values such as 30 fit
            // in one byte; the floats at tags 2–4 go through WriteFloat with no encoding argument.
            __writer.WriteUInt32(1, message.SkateDuration, global::ProtoSharp.ProtoFieldEncoding.Variant);
            __writer.WriteFloat(2, message.SkateDistance);
            __writer.WriteFloat(3, message.MinSkateAngle);
            __writer.WriteFloat(4, message.MaxSkateAngle);
            // A null id counts as a missing required field rather than being written as empty; an
            // empty string passes this check and is written.
            if (message.StunBuffTemplateId == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 5, "StunBuffTemplateId");
            }
            __writer.WriteString(5, message.StunBuffTemplateId, global::ProtoSharp.ProtoFieldEncoding.LengthDelimited);
            __writer.WriteUInt32(6, message.StunBuffDuration, global::ProtoSharp.ProtoFieldEncoding.Variant);
            if (message.SkateBuffTemplateId == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 7, "SkateBuffTemplateId");
            }
            __writer.WriteString(7, message.SkateBuffTemplateId, global::ProtoSharp.ProtoFieldEncoding.LengthDelimited);
            __writer.WriteUInt32(8, message.ExistenceDuration, global::ProtoSharp.ProtoFieldEncoding.Variant);
            return __writer.ToBytesBuffer();
        }
        /// <summary>
        /// Object-typed entry for callers that only know the type at run time. A message of another
        /// type fails the cast with InvalidCastException, while a null reference passes the cast
        /// and reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Battle.BananaPeelTemplate)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Battle.BananaPeelTemplate message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// Same cast behaviour as SerializeObject_Static, reachable only through an
        /// IProtoSerializer reference.
        /// </summary>
        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Battle.BananaPeelTemplate)message);
        }

        /// <summary>
        /// Fills an existing message rather than creating one, which lets case 127 share the object
        /// being built. Each flag starts true and is cleared when its tag is read. Fields may
        /// arrive in any order, a repeated tag overwrites the earlier value, and tags with no case
        /// are skipped without error.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Battle.BananaPeelTemplate message, global::ProtoSharp.ProtoReader reader)
        {
            bool hasRequiredMissing_SkateDuration = true;
            bool hasRequiredMissing_SkateDistance = true;
            bool hasRequiredMissing_MinSkateAngle = true;
            bool hasRequiredMissing_MaxSkateAngle = true;
            bool hasRequiredMissing_StunBuffTemplateId = true;
            bool hasRequiredMissing_StunBuffDuration = true;
            bool hasRequiredMissing_SkateBuffTemplateId = true;
            bool hasRequiredMissing_ExistenceDuration = true;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        {
                            var __value = field.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                            message.SkateDuration = __value;
                            hasRequiredMissing_SkateDuration = false;
                        }
                        break;
                    case 2:
                        {
                            var __value = field.ToFloat();
                            message.SkateDistance = __value;
                            hasRequiredMissing_SkateDistance = false;
                        }
                        break;
                    case 3:
                        {
                            var __value = field.ToFloat();
                            message.MinSkateAngle = __value;
                            hasRequiredMissing_MinSkateAngle = false;
                        }
                        break;
                    case 4:
                        {
                            var __value = field.ToFloat();
                            message.MaxSkateAngle = __value;
                            hasRequiredMissing_MaxSkateAngle = false;
                        }
                        break;
                    case 5:
                        {
                            var __value = field.ToString(global::ProtoSharp.ProtoFieldEncoding.LengthDelimited);
                            message.StunBuffTemplateId = __value;
                            hasRequiredMissing_StunBuffTemplateId = false;
                        }
                        break;
                    case 6:
                        {
                            var __value = field.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                            message.StunBuffDuration = __value;
                            hasRequiredMissing_StunBuffDuration = false;
                        }
                        break;
                    case 7:
                        {
                            var __value = field.ToString(global::ProtoSharp.ProtoFieldEncoding.LengthDelimited);
                            message.SkateBuffTemplateId = __value;
                            hasRequiredMissing_SkateBuffTemplateId = false;
                        }
                        break;
                    case 8:
                        {
                            var __value = field.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                            message.ExistenceDuration = __value;
                            hasRequiredMissing_ExistenceDuration = false;
                        }
                        break;
                    // The nested payload is read into this same message, so the base reader's
                    // assignments land on the object being built; a zero-length payload is skipped
                    // instead of being given a reader.
                    case 127:
                        {
                            var __value = field.ToBytesRef();
                            if (__value.Length > 0)
                            {
                                global::ProtoSharp.ProtoReader __valueReader = new global::ProtoSharp.ProtoReader(__value.Buffer, __value.Start, __value.Length);
                                global::Brivabex.Protocol.Battle.ThrowableItemTemplate_Serializer.DeserializeFields_Static(message, __valueReader);
                            }
                        }
                        break;
                }
            }
            // The checks run in tag order after the whole input is read, so the exception names
            // the lowest missing tag. For example, input holding only tags 1 and 3 passes the loop
            // and then throws here for tag 2, SkateDistance. Tag 127 has no flag, so its absence
            // is not an error.
            if (hasRequiredMissing_SkateDuration)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 1, "SkateDuration");
            }
            if (hasRequiredMissing_SkateDistance)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 2, "SkateDistance");
            }
            if (hasRequiredMissing_MinSkateAngle)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 3, "MinSkateAngle");
            }
            if (hasRequiredMissing_MaxSkateAngle)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 4, "MaxSkateAngle");
            }
            if (hasRequiredMissing_StunBuffTemplateId)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 5, "StunBuffTemplateId");
            }
            if (hasRequiredMissing_StunBuffDuration)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 6, "StunBuffDuration");
            }
            if (hasRequiredMissing_SkateBuffTemplateId)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 7, "SkateBuffTemplateId");
            }
            if (hasRequiredMissing_ExistenceDuration)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 8, "ExistenceDuration");
            }
        }
        
        /// <summary>
        /// A null or empty buffer, or a zero length, cannot carry any required field, so it is
        /// reported as missing tag 1 before the range checks run. Otherwise start must lie inside
        /// the buffer and start+length must not pass its end. With a 10-byte buffer, start 4 and
        /// length 6 is accepted, but length 7 (ending at 11) throws for length.
        /// </summary>
        public static global::Brivabex.Protocol.Battle.BananaPeelTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Battle.BananaPeelTemplate), 1, "SkateDuration");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            // A fresh message is built on each call and is returned only after
            // DeserializeFields_Static has confirmed every required tag.
            global::Brivabex.Protocol.Battle.BananaPeelTemplate message = new global::Brivabex.Protocol.Battle.BananaPeelTemplate();
            global::ProtoSharp.ProtoReader __reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, __reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Battle.BananaPeelTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null buffer goes through Deserialize_Static with length 0, so it ends in the same
        /// missing-field exception as an empty array rather than in a NullReferenceException.
        /// </summary>
        public global::Brivabex.Protocol.Battle.BananaPeelTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
