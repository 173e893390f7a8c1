/*
 * Carries a cheese lamp's four float settings on top of the SceneElementTemplate fields and
 * converts them to and from bytes. Serialize_Static first serializes the base part with
 * SceneElementTemplate_Serializer and embeds the result as field 127, then writes TriggerSize,
 * SpawnOffsetX, SpawnOffsetY and SpawnRadius as fields 1 to 4. Decoding reverses this:
 * Deserialize_Static checks the buffer range and creates an empty object, then
 * DeserializeFields_Static fills both the base fields (through a sub-reader over field 127) and
 * the four floats on that same object. The instance and interface methods only forward to these
 * static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// All four floats are required on the wire, so a decoded message that lacks any of them throws
    /// instead of keeping the default 0.
    /// </summary>
    public class CheeseLampTemplate : SceneElementTemplate
    {
        public CheeseLampTemplate()
        {
        }

        /// <summary>
        /// 触发尺寸。玩家离开时会触发
        /// </summary>
        public float TriggerSize { get; set; }

        /// <summary>
        /// 出生点偏移，朝向右边
        /// </summary>
        public float SpawnOffsetX { get; set; }

        /// <summary>
        /// 出生点偏移，朝向左边
        /// </summary>
        public float SpawnOffsetY { get; set; }

        public float SpawnRadius { get; set; }
    }

    /// <summary>
    /// Holds no instance state; Instance and every interface member forward to the static methods
    /// and fields of this class.
    /// </summary>
    public class CheeseLampTemplate_Serializer : IProtoSerializer<CheeseLampTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// These three properties return the static fields at the end of the class, so MetaData and
        /// ReferenceMetaProviders come back null.
        /// </summary>
        public Guid MetaId => MetaId_Static;

        public byte[] MetaData => MetaData_Static;

        public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        public static byte[] Serialize_Static(CheeseLampTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer_ = new ProtoWriter();
            byte[] subBuffer;
            // The base part goes first as one nested byte blob under tag 127, and its own tags are
            // read only inside a sub-reader, so they cannot clash with fields 1 to 4.
            subBuffer = SceneElementTemplate_Serializer.Serialize_Static(message);
            writer_.WriteBytes(127, subBuffer);
            // A float has no unset state, so all four fields are always written, even when they
            // are 0.
            writer_.WriteFloat(1, message.TriggerSize);
            writer_.WriteFloat(2, message.SpawnOffsetX);
            writer_.WriteFloat(3, message.SpawnOffsetY);
            writer_.WriteFloat(4, message.SpawnRadius);
            return writer_.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A null message passes the cast and then hits the ArgumentNullException in
            // Serialize_Static; an object of another type throws InvalidCastException here.
            return Serialize_Static((CheeseLampTemplate)message);
        }

        public byte[] Serialize(CheeseLampTemplate message)
        {
            return CheeseLampTemplate_Serializer.Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return CheeseLampTemplate_Serializer.Serialize_Static((CheeseLampTemplate)message);
        }

        /// <summary>
        /// Reads fields in whatever order they arrive. A repeated tag overwrites the earlier value,
        /// and unknown tags fall to default and are skipped. The _found flags track only the four
        /// floats, and the checks after the loop throw for the first missing one in tag order.
        /// </summary>
        public static void DeserializeFields_Static(CheeseLampTemplate message, ProtoReader reader)
        {
            bool TriggerSize_found = false;
            bool SpawnOffsetX_found = false;
            bool SpawnOffsetY_found = false;
            bool SpawnRadius_found = false;
            foreach (ProtoFieldReader fld in reader)
            {
                switch (fld.Tag)
                {
                    case 1:
                        {
                            message.TriggerSize = fld.ToFloat();
                            TriggerSize_found = true;
                        }
                        break;
                    case 2:
                        {
                            message.SpawnOffsetX = fld.ToFloat();
                            SpawnOffsetX_found = true;
                        }
                        break;
                    case 3:
                        {
                            message.SpawnOffsetY = fld.ToFloat();
                            SpawnOffsetY_found = true;
                        }
                        break;
                    case 4:
                        {
                            message.SpawnRadius = fld.ToFloat();
                            SpawnRadius_found = true;
                        }
                        break;
                    // Tag 127 holds the base class bytes; an empty blob is skipped, so the base
                    // fields keep whatever values they already had.
                    case 127:
                        ProtoBufferRef buffer_;
                        ProtoReader subReader_;

                        buffer_ = fld.ToBytesRef();
                        if (buffer_.Length > 0)
                        {
                            subReader_ = new ProtoReader(buffer_.Buffer, buffer_.Start, buffer_.Length);
                            SceneElementTemplate_Serializer.DeserializeFields_Static(message, subReader_);
                        }

                        break;
                    default:
                        break;
                }
            }

            if (!TriggerSize_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseLampTemplate), 1, "TriggerSize");
            if (!SpawnOffsetX_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseLampTemplate), 2, "SpawnOffsetX");
            if (!SpawnOffsetY_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseLampTemplate), 3, "SpawnOffsetY");
            if (!SpawnRadius_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseLampTemplate), 4, "SpawnRadius");
        }

        /// <summary>
        /// Null, empty or zero-length input is reported as a missing field 1 before any range
        /// check. For example, a 10-byte buffer with start 8 and length 3 gives 8 + 3 = 11 &gt; 10
        /// and throws for length, while start 10 throws for start.
        /// </summary>
        public static CheeseLampTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseLampTemplate), 1, "TriggerSize");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            CheeseLampTemplate message = new CheeseLampTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            CheeseLampTemplate_Serializer.DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return CheeseLampTemplate_Serializer.Deserialize_Static(buffer, start, length);
        }

        public CheeseLampTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return CheeseLampTemplate_Serializer.Deserialize_Static(buffer, start, length);
        }

        public CheeseLampTemplate Deserialize(byte[] buffer)
        {
            // A null buffer is passed on as (null, 0, 0), so it ends in the same missing-field
            // exception as an empty one.
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return CheeseLampTemplate_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return CheeseLampTemplate_Serializer.Deserialize_Static(null, 0, 0);
            else
                return CheeseLampTemplate_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }

        public static readonly CheeseLampTemplate_Serializer Instance = new CheeseLampTemplate_Serializer();
        /// <summary>
        /// A fixed identifier returned through MetaId; it is the only metadata this class supplies.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("9302db66-0ebf-3fc4-9a99-f135a16e115c");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
