/*
 * Encodes and decodes PickableItemReleasingSnapshot. Its base part is handled by
 * PickableItemPickedSnapshot_Serializer and carried as a nested blob under tag 127, and StopTime
 * is an optional value under tag 1. StopTime is written only when it has a value. Reading sets it
 * only if tag 1 arrives, and no field is required, so even empty input produces a message. All
 * typed and object-based overloads route to the static serialize and deserialize methods, and
 * Instance holds no state.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;

namespace Brivabex.Protocol.Battle
{
    public class PickableItemReleasingSnapshot_Serializer : IProtoSerializer<PickableItemReleasingSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared, stateless instance used wherever an object implementing the serializer
        /// interfaces is needed.
        /// </summary>
        public static readonly PickableItemReleasingSnapshot_Serializer Instance = new PickableItemReleasingSnapshot_Serializer();
        /// <summary>
        /// Constant identifier exposed by MetaId, while metadata and reference providers are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("8f0f3a3c-4b79-3f34-ba10-e5656128ee16");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(PickableItemReleasingSnapshot message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();

            // Base-level fields travel as one length-delimited blob, so their tags live in a
            // separate numbering from tag 1.
            writer.WriteBytes(127, global::Brivabex.Protocol.Battle.PickableItemPickedSnapshot_Serializer.Serialize_Static(message));
            // An absent StopTime writes nothing, and on reading, the property stays as constructed
            // because tag 1 never appears.
            if (message.StopTime.HasValue)
            {
                writer.WriteUInt32(1, message.StopTime.Value, ProtoFieldEncoding.FixedNumFromIntType);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A wrong runtime type throws InvalidCastException, and null reaches the
            // ArgumentNullException check.
            return Serialize_Static((PickableItemReleasingSnapshot)message);
        }

        public byte[] Serialize(PickableItemReleasingSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((PickableItemReleasingSnapshot)message);
        }

        public static void DeserializeFields_Static(PickableItemReleasingSnapshot message, ProtoReader reader)
        {
            // There is no presence tracking because nothing here is required. A buffer holding
            // only tag 127 is complete.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // A repeated tag 1 overwrites the earlier value, and the decoding encoding
                        // must stay in step with the one used when writing.
                        message.StopTime = fieldReader.ToUInt32(ProtoFieldEncoding.FixedNumFromIntType);
                        break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();

                            // An empty base blob is skipped, so the base fields keep their
                            // constructed values.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader baseReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                // Fills the base-level fields directly on this message, so one
                                // instance ends up holding both levels.
                                global::Brivabex.Protocol.Battle.PickableItemPickedSnapshot_Serializer.DeserializeFields_Static(message, baseReader);
                            }
                        }
                        break;
                }
            }
        }

        public static PickableItemReleasingSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Unlike the snapshots with a required field, empty input yields a blank message. A
            // null buffer returns here even with a non-zero length such as (null, 0, 5).
            if ((buffer == null || buffer.Length == 0) ||
                length == 0)
            {
                return new PickableItemReleasingSnapshot();
            }

            // Only reached with a non-empty buffer and non-zero length; start must index an
            // existing byte.
            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }

            // For example, on an 8-byte buffer, start 5 with length 3 is accepted and length 4
            // throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            PickableItemReleasingSnapshot message = new PickableItemReleasingSnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PickableItemReleasingSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PickableItemReleasingSnapshot Deserialize(byte[] buffer)
        {
            // Null is passed on as a zero-length call, which returns an empty message instead of
            // throwing.
            if (buffer == null)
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
            if (buffer == null)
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
