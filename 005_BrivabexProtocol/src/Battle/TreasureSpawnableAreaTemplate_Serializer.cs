/*
 * Encodes and decodes TreasureSpawnableAreaTemplate in the same two-level layout as the
 * neighbouring template serializers. The fields owned by SceneElementTemplate_Serializer travel as
 * a byte field under tag 127, followed by the area's own six fields under tags 1 to 6.
 * Serialize_Static writes, DeserializeFields_Static reads, and every other member forwards to one
 * of them or to Deserialize_Static. All six area fields are required on read, and Group must be
 * non-null on write.
 */
using System;
using Dvm;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class TreasureSpawnableAreaTemplate_Serializer : IProtoSerializer<TreasureSpawnableAreaTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance; the class has no instance fields, so sharing it between callers
        /// carries no state.
        /// </summary>
        public static readonly TreasureSpawnableAreaTemplate_Serializer Instance = new TreasureSpawnableAreaTemplate_Serializer();

        /// <summary>
        /// Fixed identifier returned by MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("ae7fa749-710d-30e3-a831-c4abae00d7f8");

        /// <summary>
        /// Null, as is ReferenceMetaProviders_Static, so the matching properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = default(byte[]);

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = default(IProtoMetaProvider[]);

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Writes tag 127 first and then tags 1 to 6 in order; reading does not depend on this
        /// order because it dispatches on tag.
        /// </summary>
        public static byte[] Serialize_Static(TreasureSpawnableAreaTemplate message)
        {
            if ((message == null))
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
            writer.WriteFloat(1, message.Radius);
            // Both counts are uint32 in Fixed encoding, matching the
            // ToUInt32(ProtoFieldEncoding.Fixed) calls for tags 2 and 3 in
            // DeserializeFields_Static.
            writer.WriteUInt32(2, message.GetSpawnPositionRetryCount, ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(3, message.MaxTreasureSpawnCount, ProtoFieldEncoding.Fixed);
            writer.WriteFloat(4, message.BlockLayerOffset);
            // A null Group throws before tag 5 is written, so TreasureRadius at tag 6 is never
            // reached.
            if ((message.Group == null))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 5, "Group");
            }

            writer.WriteString(5, message.Group, ProtoFieldEncoding.VariableLength);
            writer.WriteFloat(6, message.TreasureRadius);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casting null yields null, which hits the ArgumentNullException; an object of another
        /// type throws InvalidCastException at the cast.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((TreasureSpawnableAreaTemplate)(message)));
        }

        public byte[] Serialize(TreasureSpawnableAreaTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((TreasureSpawnableAreaTemplate)(message)));
        }

        /// <summary>
        /// Assigns each recognised tag onto the given message and marks it seen; unrecognised tags
        /// are ignored, and a repeated tag keeps the last value.
        /// </summary>
        public static void DeserializeFields_Static(TreasureSpawnableAreaTemplate message, ProtoReader reader)
        {
            bool radiusFieldDeserialized = false;
            bool getSpawnPositionRetryCountFieldDeserialized = false;
            bool maxTreasureSpawnCountFieldDeserialized = false;
            bool blockLayerOffsetFieldDeserialized = false;
            bool groupFieldDeserialized = false;
            bool treasureRadiusFieldDeserialized = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Radius = fieldReader.ToFloat();
                        radiusFieldDeserialized = true;
                        break;
                    case 2:
                        message.GetSpawnPositionRetryCount = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        getSpawnPositionRetryCountFieldDeserialized = true;
                        break;
                    case 3:
                        message.MaxTreasureSpawnCount = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        maxTreasureSpawnCountFieldDeserialized = true;
                        break;
                    case 4:
                        message.BlockLayerOffset = fieldReader.ToFloat();
                        blockLayerOffsetFieldDeserialized = true;
                        break;
                    case 5:
                        message.Group = fieldReader.ToString(ProtoFieldEncoding.VariableLength);
                        groupFieldDeserialized = true;
                        break;
                    case 6:
                        message.TreasureRadius = fieldReader.ToFloat();
                        treasureRadiusFieldDeserialized = true;
                        break;
                    // SceneElementTemplate_Serializer decodes the base fields under tag 127 into
                    // this same object, through a sub-reader bounded to the referenced bytes; an
                    // empty reference is skipped.
                    case 127:
                        ProtoBufferRef treasureBufferRef1 = fieldReader.ToBytesRef();
                        if ((treasureBufferRef1.Length > 0))
                        {
                            ProtoReader subReader = new ProtoReader(treasureBufferRef1.Buffer, treasureBufferRef1.Start, treasureBufferRef1.Length);
                            SceneElementTemplate_Serializer.DeserializeFields_Static(message, subReader);
                        }

                        break;
                }
            }

            // Presence is checked only after the loop, in tag order; a stream holding tags 1, 3,
            // 4, 5 and 6 throws for tag 2, GetSpawnPositionRetryCount. Tag 127 has no check, so it
            // may be absent.
            if ((radiusFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 1, "Radius");
            }

            if ((getSpawnPositionRetryCountFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 2, "GetSpawnPositionRetryCount");
            }

            if ((maxTreasureSpawnCountFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 3, "MaxTreasureSpawnCount");
            }

            if ((blockLayerOffsetFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 4, "BlockLayerOffset");
            }

            if ((groupFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 5, "Group");
            }

            if ((treasureRadiusFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 6, "TreasureRadius");
            }
        }

        /// <summary>
        /// Rejects null, empty or zero-length input as missing tag 1 (Radius), then checks bounds
        /// before building the message.
        /// </summary>
        public static TreasureSpawnableAreaTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (((buffer == null)
                || ((buffer.Length == 0)
                || (length == 0))))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnableAreaTemplate), 1, "Radius");
            }

            // Valid start runs from 0 to buffer.Length - 1; a 4-byte buffer accepts start 3 but
            // not 4.
            if (((start < 0)
                || (start >= buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // start + length may equal buffer.Length but not exceed it: on 4 bytes, start 3 with
            // length 1 is accepted and length 2 is not.
            if (((length < 0)
                || ((start + length) > buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("length");
            }

            TreasureSpawnableAreaTemplate message = new TreasureSpawnableAreaTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TreasureSpawnableAreaTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is forwarded as (null, 0, 0), so it fails with the same missing-Radius exception as
        /// an empty array.
        /// </summary>
        public TreasureSpawnableAreaTemplate Deserialize(byte[] buffer)
        {
            if ((buffer == null))
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if ((buffer == null))
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
