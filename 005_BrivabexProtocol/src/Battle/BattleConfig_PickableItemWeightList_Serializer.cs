/*
 * Converts a BattleConfig.PickableItemWeightList, whose only field is a sequence of
 * PickableItemWeight entries, to and from a byte buffer. Each entry travels as a nested buffer
 * under field 1, written and parsed by BattleConfig_PickableItemWeight_Serializer. The static,
 * instance and interface entry points all end in Serialize_Static or Deserialize_Static. No field
 * is required, so empty input yields a new list object instead of an exception.
 */
#pragma warning disable 1591

namespace Brivabex.Protocol.Battle
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ProtoSharp;
    using ProtoSharp.Extensions;
    using ProtoSharp.Inspection;

    public class BattleConfig_PickableItemWeightList_Serializer :
        ProtoSharp.IProtoSerializer<BattleConfig.PickableItemWeightList>, ProtoSharp.IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance; all the work happens in static methods, so it carries no state.
        /// </summary>
        public static readonly BattleConfig_PickableItemWeightList_Serializer Instance =
            new BattleConfig_PickableItemWeightList_Serializer();

        /// <summary>
        /// Identifier returned by MetaId. The metadata bytes and reference providers are both null
        /// for this type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("f2faf1c9-5055-3408-adb7-11404ea9aa32");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// A null PickableItemWeights writes no fields at all. A null element inside it throws
        /// ProtoNullValueException rather than being skipped.
        /// </summary>
        public static byte[] Serialize_Static(BattleConfig.PickableItemWeightList message)
        {
            if (message == null) throw new ArgumentNullException("message");
            var __writer = new ProtoWriter();
            if (message.PickableItemWeights != null)
            {
                foreach (var __value in message.PickableItemWeights)
                {
                    if (__value == null) throw new ProtoNullValueException();
                    __writer.WriteBytes(1, global::Brivabex.Protocol.Battle.BattleConfig_PickableItemWeight_Serializer.Serialize_Static(__value));
                }
            }
            return __writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleConfig.PickableItemWeightList)message);
        }

        public byte[] Serialize(BattleConfig.PickableItemWeightList message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleConfig.PickableItemWeightList)message);
        }

        /// <summary>
        /// Each tag 1 field adds one entry in arrival order, and other tags are ignored. The
        /// property is replaced by an array even when no entry was found, so after this call it is
        /// not null.
        /// </summary>
        public static void DeserializeFields_Static(BattleConfig.PickableItemWeightList message, ProtoReader reader)
        {
            ICollection<BattleConfig.PickableItemWeight> PickableItemWeights__temp = new List<BattleConfig.PickableItemWeight>();
            
            foreach (var field in reader)
            {
                int tag = (int)field.Tag;
                switch(tag)
                {
                    case 1:
                        {
                            var __value = field.ToBytesRef();
                            PickableItemWeights__temp.Add(global::Brivabex.Protocol.Battle.BattleConfig_PickableItemWeight_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length));
                            break;
                        }
                }
            }
            
            message.PickableItemWeights = PickableItemWeights__temp.ToArray();
        }

        public static BattleConfig.PickableItemWeightList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Unlike the serializers with required fields, a null or empty buffer or a zero length
            // is accepted here. It returns a fresh object without calling
            // DeserializeFields_Static, so PickableItemWeights keeps whatever the constructor
            // gives it instead of being set to an empty array.
            if (buffer == null || buffer.Length == 0 || length == 0) return new BattleConfig.PickableItemWeightList();
            // start must index into the buffer and start + length must stay within it. For
            // example, with an 8-byte buffer and start 2, length 6 passes and length 7 throws for
            // length.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new BattleConfig.PickableItemWeightList();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleConfig.PickableItemWeightList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleConfig.PickableItemWeightList Deserialize(byte[] buffer)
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
