/*
 * Holds a cheese spawner's weight template id, spawn energy, spawn duration and optional cheese
 * count on top of the SceneElementTemplate fields, and converts them to and from bytes.
 * Serialize_Static writes the base part as a nested blob in field 127, then the id as field 1, the
 * two uints as fixed-width fields 2 and 3, and the count as zigzag field 4 only when it has a
 * value. Deserialize_Static checks the buffer range and lets DeserializeFields_Static fill base
 * and own fields on one new object. Fields 1 to 3 are required, while field 4 may be absent and
 * then stays null.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 奶酪柜1
    /// </summary>
    public class CheeseSpawner2Template : SceneElementTemplate
    {
        public CheeseSpawner2Template()
        {
        }

        public string CheeseWeightTemplateId { get; set; }

        public uint SpawnEnergy { get; set; }

        public uint SpawnDuration { get; set; }

        /// <summary>
        /// Nullable, so that "not set" differs from 0: a null count is not written, and a missing
        /// field 4 leaves it null after decoding.
        /// </summary>
        public int? SpawnCheeseCount { get; set; }
    }

    /// <summary>
    /// Holds no instance state; Instance and the interface members forward to the static methods.
    /// </summary>
    public class CheeseSpawner2Template_Serializer : IProtoSerializer<CheeseSpawner2Template>, IProtoSerializer, IProtoMetaProvider
    {
        public Guid MetaId => MetaId_Static;

        public byte[] MetaData => MetaData_Static;

        public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        public static byte[] Serialize_Static(CheeseSpawner2Template message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer_ = new ProtoWriter();
            byte[] subBuffer;
            subBuffer = SceneElementTemplate_Serializer.Serialize_Static(message);
            writer_.WriteBytes(127, subBuffer);
            // The required string is checked only after the base blob has been written, so a null
            // id still throws and the partly filled writer is dropped.
            if (message.CheeseWeightTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawner2Template), 1, "CheeseWeightTemplateId");
            writer_.WriteString(1, message.CheeseWeightTemplateId, ProtoFieldEncoding.LengthDelimited);
            // Both uints use FixedInt, which matches the reads at tags 2 and 3.
            writer_.WriteUInt32(2, message.SpawnEnergy, ProtoFieldEncoding.FixedInt);
            writer_.WriteUInt32(3, message.SpawnDuration, ProtoFieldEncoding.FixedInt);
            // ZigZag maps signed values so that small negatives stay short, for example -1 is
            // stored as 1 and 1 as 2; it matches the ZigZag read at tag 4.
            if (message.SpawnCheeseCount != null)
                writer_.WriteInt32(4, message.SpawnCheeseCount.Value, ProtoFieldEncoding.ZigZag);
            return writer_.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A null message survives the cast and then meets the ArgumentNullException; a wrong
            // type throws InvalidCastException.
            return Serialize_Static((CheeseSpawner2Template)message);
        }

        public byte[] Serialize(CheeseSpawner2Template message)
        {
            return CheeseSpawner2Template_Serializer.Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return CheeseSpawner2Template_Serializer.Serialize_Static((CheeseSpawner2Template)message);
        }

        /// <summary>
        /// Only the three non-nullable fields have _found flags. Tag 4 sets SpawnCheeseCount
        /// without a flag, so its absence is not an error. Repeated tags overwrite, unknown tags
        /// are ignored, and the checks after the loop report the lowest missing tag first.
        /// </summary>
        public static void DeserializeFields_Static(CheeseSpawner2Template message, ProtoReader reader)
        {
            bool CheeseWeightTemplateId_found = false;
            bool SpawnEnergy_found = false;
            bool SpawnDuration_found = false;
            foreach (ProtoFieldReader fld in reader)
            {
                switch (fld.Tag)
                {
                    case 1:
                        {
                            message.CheeseWeightTemplateId = fld.ToString(ProtoFieldEncoding.LengthDelimited);
                            CheeseWeightTemplateId_found = true;
                        }
                        break;
                    case 2:
                        {
                            message.SpawnEnergy = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
                            SpawnEnergy_found = true;
                        }
                        break;
                    case 3:
                        {
                            message.SpawnDuration = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
                            SpawnDuration_found = true;
                        }
                        break;
                    case 4:
                        {
                            // Assigning the int gives the nullable a value, so any tag 4 that is
                            // present makes SpawnCheeseCount non-null, even when it decodes to 0.
                            message.SpawnCheeseCount = fld.ToInt32(ProtoFieldEncoding.ZigZag);
                        }
                        break;
                    case 127:
                        ProtoBufferRef buffer_;
                        ProtoReader subReader_;

                        buffer_ = fld.ToBytesRef();
                        // An empty base blob is skipped, and the base fields are left as they
                        // were.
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

            if (!CheeseWeightTemplateId_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawner2Template), 1, "CheeseWeightTemplateId");
            if (!SpawnEnergy_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawner2Template), 2, "SpawnEnergy");
            if (!SpawnDuration_found)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawner2Template), 3, "SpawnDuration");
        }

        /// <summary>
        /// Null or empty input reports field 1 as missing before the range checks run. For example,
        /// a 4-byte buffer with start 2 and length 3 gives 2 + 3 = 5 &gt; 4 and throws for length.
        /// </summary>
        public static CheeseSpawner2Template Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(CheeseSpawner2Template), 1, "CheeseWeightTemplateId");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            CheeseSpawner2Template message = new CheeseSpawner2Template();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            CheeseSpawner2Template_Serializer.DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return CheeseSpawner2Template_Serializer.Deserialize_Static(buffer, start, length);
        }

        public CheeseSpawner2Template Deserialize(byte[] buffer, int start, int length)
        {
            return CheeseSpawner2Template_Serializer.Deserialize_Static(buffer, start, length);
        }

        public CheeseSpawner2Template Deserialize(byte[] buffer)
        {
            // Null is sent on as (null, 0, 0), so it fails with the missing-field exception for
            // field 1.
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return CheeseSpawner2Template_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return CheeseSpawner2Template_Serializer.Deserialize_Static(null, 0, 0);
            else
                return CheeseSpawner2Template_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }

        public static readonly CheeseSpawner2Template_Serializer Instance = new CheeseSpawner2Template_Serializer();
        /// <summary>
        /// A fixed identifier exposed through MetaId; the other two metadata fields are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("1c591ecc-bc86-30ec-9310-ed58e733cbce");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
