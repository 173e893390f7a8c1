/*
 * Holds a cheese spawnable area's polygon radius and spawn-search retry count on top of the
 * SceneElementTemplate fields, and converts them to and from bytes. The base part travels as a
 * nested blob in field 127, Radius as float field 1 and GetSpawnPositionRetryCount as fixed-width
 * uint field 2. Deserialize_Static validates the buffer range, builds an empty object and hands it
 * to DeserializeFields_Static, which fills both the base fields and its own fields on that one
 * object. The instance and interface methods are thin wrappers over these statics.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 奶酪可出生区域
    /// </summary>
    public class CheeseSpawnableAreaTemplate : SceneElementTemplate
    {
        public CheeseSpawnableAreaTemplate()
        {
        }

        /// <summary>
        /// 多边形半径
        /// </summary>
        public float Radius { get; set; }

        /// <summary>
        /// 获取出生点时搜索次数
        /// </summary>
        public uint GetSpawnPositionRetryCount { get; set; }
    }

    /// <summary>
    /// Holds no instance state; Instance is a shared ready-made object, and every member forwards
    /// to a static method or field.
    /// </summary>
    public class CheeseSpawnableAreaTemplate_Serializer : IProtoSerializer<CheeseSpawnableAreaTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public Guid MetaId => MetaId_Static;

        public byte[] MetaData => MetaData_Static;

        public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        public static byte[] Serialize_Static(CheeseSpawnableAreaTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer_ = new ProtoWriter();
            byte[] subBuffer;
            // The base fields are serialized first and wrapped under tag 127, which keeps their
            // tags apart from fields 1 and 2.
            subBuffer = SceneElementTemplate_Serializer.Serialize_Static(message);
            writer_.WriteBytes(127, subBuffer);
            writer_.WriteFloat(1, message.Radius);
            // FixedInt writes the uint at a fixed width instead of as a varint, and the read at
            // tag 2 uses the same encoding.
            writer_.WriteUInt32(2, message.GetSpawnPositionRetryCount, ProtoFieldEncoding.FixedInt);
            return writer_.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A null message survives the cast and then meets the ArgumentNullException; a wrong
            // type throws InvalidCastException.
            return Serialize_Static((CheeseSpawnableAreaTemplate)message);
        }

        public byte[] Serialize(CheeseSpawnableAreaTemplate message)
        {
            return CheeseSpawnableAreaTemplate_Serializer.Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return CheeseSpawnableAreaTemplate_Serializer.Serialize_Static((CheeseSpawnableAreaTemplate)message);
        }

        /// <summary>
        /// Both fields are required, a later duplicate tag overwrites the earlier value, and
        /// unknown tags are ignored. For example, input that has only tag 1 and tag 127 sets Radius
        /// and the base fields, then throws for GetSpawnPositionRetryCount.
        /// </summary>
        public static void DeserializeFields_Static(CheeseSpawnableAreaTemplate message, ProtoReader reader)
        {
            bool Radius_found = false;
            bool GetSpawnPositionRetryCount_found = false;
            foreach (ProtoFieldReader fld in reader)
            {
                switch (fld.Tag)
                {
                    case 1:
                        {
                            message.Radius = fld.ToFloat();
                            Radius_found = true;
                        }
                        break;
                    case 2:
                        {
                            message.GetSpawnPositionRetryCount = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
                            GetSpawnPositionRetryCount_found = true;
                        }
                        break;
                    // An empty base blob is skipped, which leaves the base fields as they were.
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

            if (!Radius_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawnableAreaTemplate), 1, "Radius");
            if (!GetSpawnPositionRetryCount_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawnableAreaTemplate), 2, "GetSpawnPositionRetryCount");
        }

        /// <summary>
        /// Null, empty or zero-length input throws the missing-Radius exception before any range
        /// check, so start and length are checked only when there is data. start must lie inside
        /// the buffer, and start + length must not run past its end.
        /// </summary>
        public static CheeseSpawnableAreaTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawnableAreaTemplate), 1, "Radius");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            CheeseSpawnableAreaTemplate message = new CheeseSpawnableAreaTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            CheeseSpawnableAreaTemplate_Serializer.DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return CheeseSpawnableAreaTemplate_Serializer.Deserialize_Static(buffer, start, length);
        }

        public CheeseSpawnableAreaTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return CheeseSpawnableAreaTemplate_Serializer.Deserialize_Static(buffer, start, length);
        }

        public CheeseSpawnableAreaTemplate Deserialize(byte[] buffer)
        {
            // Null is sent on as (null, 0, 0), so it fails with the same missing-field exception
            // as an empty buffer.
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return CheeseSpawnableAreaTemplate_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return CheeseSpawnableAreaTemplate_Serializer.Deserialize_Static(null, 0, 0);
            else
                return CheeseSpawnableAreaTemplate_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }

        public static readonly CheeseSpawnableAreaTemplate_Serializer Instance = new CheeseSpawnableAreaTemplate_Serializer();
        /// <summary>
        /// A fixed identifier exposed through MetaId; MetaData and ReferenceMetaProviders are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("453f8ece-b848-3cb5-9d74-6113c71754e4");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
