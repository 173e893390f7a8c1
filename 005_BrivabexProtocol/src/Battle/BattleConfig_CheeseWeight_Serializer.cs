/*
 * Converts a BattleConfig.CheeseWeight to and from a byte buffer of numbered fields: a UTF-8
 * Fallback string under 2, each Cheese entry as a nested buffer under 3 produced by
 * BattleConfig_CheeseWeight_Cheese_Serializer, and a UTF-8 Id string under 1. The static, instance
 * and interface entry points all forward to Serialize_Static or Deserialize_Static.
 * Deserialize_Static checks the buffer bounds and hands a ProtoReader to DeserializeFields_Static
 * for field decoding. Fallback and Id are required in both directions and raise
 * ProtoMissingRequiredFieldException when absent. Cheeses may be null on write, and a read that
 * succeeds sets it to an array.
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

    public class BattleConfig_CheeseWeight_Serializer :
        ProtoSharp.IProtoSerializer<BattleConfig.CheeseWeight>, ProtoSharp.IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance of a class whose fields are all static, so one object serves every
        /// caller.
        /// </summary>
        public static readonly BattleConfig_CheeseWeight_Serializer Instance =
            new BattleConfig_CheeseWeight_Serializer();

        /// <summary>
        /// Fixed identifier returned by MetaId. MetaData and ReferenceMetaProviders below both
        /// return null, so IProtoMetaProvider consumers get no extra metadata or nested providers
        /// from this class.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("7508a496-b7ca-3a97-96d1-9c0f2950d00f");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Fields are written in the order 2, 3, 1, and the reader accepts any order. A null Id is
        /// only detected after the earlier fields are written, but the exception means no bytes are
        /// returned.
        /// </summary>
        public static byte[] Serialize_Static(BattleConfig.CheeseWeight message)
        {
            if (message == null) throw new ArgumentNullException("message");
            var __writer = new ProtoWriter();

            if (message.Fallback == null) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight), 2, @"Fallback");
            __writer.WriteString(2, message.Fallback, ProtoFieldEncoding.Utf8);
            if (message.Cheeses != null)
            {
                // Each Cheese is serialized on its own and stored as a separate bytes field under
                // tag 3. A single null element aborts the whole call.
                foreach (var __value in message.Cheeses)
                {
                    if (__value == null) throw new ProtoNullValueException();
                    __writer.WriteBytes(3, global::Brivabex.Protocol.Battle.BattleConfig_CheeseWeight_Cheese_Serializer.Serialize_Static(__value));
                }
            }

            if (message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight), 1, @"Id");
            __writer.WriteString(1, message.Id, ProtoFieldEncoding.Utf8);
            return __writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleConfig.CheeseWeight)message);
        }

        public byte[] Serialize(BattleConfig.CheeseWeight message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleConfig.CheeseWeight)message);
        }

        /// <summary>
        /// Fields are read in whatever order they arrive, and tags other than 1, 2 and 3 fall
        /// through the switch unread. A repeated Fallback or Id overwrites the earlier value. Each
        /// tag 3 field appends one Cheese in input order.
        /// </summary>
        public static void DeserializeFields_Static(BattleConfig.CheeseWeight message, ProtoReader reader)
        {
            bool Fallback__found = false;
            ICollection<BattleConfig.CheeseWeight.Cheese> Cheeses__temp = new List<BattleConfig.CheeseWeight.Cheese>();
            bool Id__found = false;
            
            foreach (var field in reader)
            {
                int tag = (int)field.Tag;
                switch(tag)
                {
                    case 2:
                        {
                            message.Fallback = field.ToString(ProtoFieldEncoding.Utf8);
                            Fallback__found = true;
                            break;
                        }
                    case 3:
                        {
                            var __value = field.ToBytesRef();
                            Cheeses__temp.Add(global::Brivabex.Protocol.Battle.BattleConfig_CheeseWeight_Cheese_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length));
                            break;
                        }
                    case 1:
                        {
                            message.Id = field.ToString(ProtoFieldEncoding.Utf8);
                            Id__found = true;
                            break;
                        }
                }
            }
            
            // The Fallback check runs first, so input missing both required strings reports
            // Fallback. Cheeses is assigned only once that check passes, and an empty list becomes
            // a zero-length array rather than null.
            if (!Fallback__found) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight), 2, @"Fallback");
            message.Cheeses = Cheeses__temp.ToArray();
            if (!Id__found) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight), 1, @"Id");
        }

        /// <summary>
        /// A null or empty buffer, or a zero length, cannot hold the required Fallback field, so it
        /// is reported as missing before the range checks run. Otherwise start must index into the
        /// buffer and start + length must not pass its end. For example, with a 10-byte buffer and
        /// start 4, length 6 is accepted and length 7 throws.
        /// </summary>
        public static BattleConfig.CheeseWeight Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight), 2, @"Fallback");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new BattleConfig.CheeseWeight();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleConfig.CheeseWeight Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer goes through the null/zero case of Deserialize_Static, so it fails the
        /// same way an empty one does.
        /// </summary>
        public BattleConfig.CheeseWeight Deserialize(byte[] buffer)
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
