/*
 * Turns TreasureSpawnerTemplate objects into tagged bytes and back. The write path nests the
 * SceneElementTemplate_Serializer output under tag 127 and then writes the six spawner fields
 * under tags 1 to 6. The read path dispatches by tag and hands tag 127 to
 * SceneElementTemplate_Serializer for the same object. Once the stream ends, it requires all six
 * spawner tags. Two string fields are required here, and each must be non-null before writing; the
 * instance and interface members only forward to the static methods.
 */
using System;
using Dvm;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Serves TreasureSpawnerTemplate through the typed interface and through the object-based
    /// IProtoSerializer, whose members are implemented explicitly and so are reachable only through
    /// that interface.
    /// </summary>
    public class TreasureSpawnerTemplate_Serializer : IProtoSerializer<TreasureSpawnerTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly TreasureSpawnerTemplate_Serializer Instance = new TreasureSpawnerTemplate_Serializer();

        /// <summary>
        /// Identifier returned by MetaId; differs from the other serializers' values.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("259c2114-4b96-3da8-acf7-8c5d6fb65b02");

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
        /// Throws ArgumentNullException for a null message and ProtoMissingRequiredFieldException
        /// if TreasureTemplateId or Group is null; otherwise returns the writer's buffer.
        /// </summary>
        public static byte[] Serialize_Static(TreasureSpawnerTemplate message)
        {
            if ((message == null))
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
            // Counts and durations are uint32 with Fixed encoding; tags 1, 2 and 6 are read back
            // with the same setting, and both sides must stay matched.
            writer.WriteUInt32(1, message.MaxTreasureCount, ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(2, message.AutoSpawnDuration, ProtoFieldEncoding.Fixed);
            writer.WriteBool(3, message.BeginSpawnAll);
            // TreasureTemplateId is checked first, so when both strings are null the exception
            // names tag 4 rather than tag 5.
            if ((message.TreasureTemplateId == null))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 4, "TreasureTemplateId");
            }

            writer.WriteString(4, message.TreasureTemplateId, ProtoFieldEncoding.VariableLength);
            if ((message.Group == null))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 5, "Group");
            }

            writer.WriteString(5, message.Group, ProtoFieldEncoding.VariableLength);
            writer.WriteUInt32(6, message.RefreshInterval, ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((TreasureSpawnerTemplate)(message)));
        }

        public byte[] Serialize(TreasureSpawnerTemplate message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form; it casts and delegates, so a null object ends in
        /// ArgumentNullException and a wrong type in InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((TreasureSpawnerTemplate)(message)));
        }

        /// <summary>
        /// Populates the given message in place; tags other than 1 to 6 and 127 fall through the
        /// switch untouched, and a tag seen twice keeps its later value.
        /// </summary>
        public static void DeserializeFields_Static(TreasureSpawnerTemplate message, ProtoReader reader)
        {
            bool maxTreasureCountFieldDeserialized = false;
            bool autoSpawnDurationFieldDeserialized = false;
            bool beginSpawnAllFieldDeserialized = false;
            bool treasureTemplateIdFieldDeserialized = false;
            bool groupFieldDeserialized = false;
            bool refreshIntervalFieldDeserialized = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.MaxTreasureCount = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        maxTreasureCountFieldDeserialized = true;
                        break;
                    case 2:
                        message.AutoSpawnDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        autoSpawnDurationFieldDeserialized = true;
                        break;
                    case 3:
                        message.BeginSpawnAll = fieldReader.ToBool();
                        beginSpawnAllFieldDeserialized = true;
                        break;
                    case 4:
                        // Read with VariableLength, the same encoding WriteString uses for tag 4;
                        // Group at tag 5 follows the same pairing.
                        message.TreasureTemplateId = fieldReader.ToString(ProtoFieldEncoding.VariableLength);
                        treasureTemplateIdFieldDeserialized = true;
                        break;
                    case 5:
                        message.Group = fieldReader.ToString(ProtoFieldEncoding.VariableLength);
                        groupFieldDeserialized = true;
                        break;
                    case 6:
                        message.RefreshInterval = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        refreshIntervalFieldDeserialized = true;
                        break;
                    // SceneElementTemplate_Serializer decodes tag 127 into the same message
                    // through a sub-reader over the referenced bytes; a zero-length value is
                    // skipped, and no presence flag is kept for this tag.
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

            // Each missing tag throws after the loop; checks run from tag 1 upward, so a stream
            // lacking tags 3 and 6 reports BeginSpawnAll.
            if ((maxTreasureCountFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 1, "MaxTreasureCount");
            }

            if ((autoSpawnDurationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 2, "AutoSpawnDuration");
            }

            if ((beginSpawnAllFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 3, "BeginSpawnAll");
            }

            if ((treasureTemplateIdFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 4, "TreasureTemplateId");
            }

            if ((groupFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 5, "Group");
            }

            if ((refreshIntervalFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 6, "RefreshInterval");
            }
        }

        /// <summary>
        /// Guards the input window before any parsing: null, empty or zero-length input is treated
        /// as missing tag 1 (MaxTreasureCount), then start and length are bounds-checked.
        /// </summary>
        public static TreasureSpawnerTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (((buffer == null)
                || ((buffer.Length == 0)
                || (length == 0))))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureSpawnerTemplate), 1, "MaxTreasureCount");
            }

            if (((start < 0)
                || (start >= buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // A negative length reaches this check because only zero was caught above; start 0
            // with length -1 throws "length".
            if (((length < 0)
                || ((start + length) > buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // A new message is built on each call and returned only if every required field was
            // read.
            TreasureSpawnerTemplate message = new TreasureSpawnerTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TreasureSpawnerTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes (null, 0, 0), which throws the missing-MaxTreasureCount exception.
        /// </summary>
        public TreasureSpawnerTemplate Deserialize(byte[] buffer)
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
