/*
 * Converts a CatcherWaitingSnapshot to and from a tagged binary buffer. Writing nests the fields
 * that PickableItemUsedSnapshot_Serializer handles as one byte blob under tag 127, then adds
 * StopTime under tag 1. Reading walks the fields in whatever order they arrive and hands the
 * tag-127 blob back to that serializer to fill the same object. It fails if StopTime never
 * appeared. Every public and interface entry point funnels into Serialize_Static or
 * Deserialize_Static, and the static Instance holds no state between calls.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;

namespace Brivabex.Protocol.Battle
{
    public class CatcherWaitingSnapshot_Serializer : IProtoSerializer<CatcherWaitingSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// One shared instance serves all callers, because every member just forwards to static
        /// methods.
        /// </summary>
        public static readonly CatcherWaitingSnapshot_Serializer Instance = new CatcherWaitingSnapshot_Serializer();
        /// <summary>
        /// Fixed identifier reported through MetaId, while MetaData and ReferenceMetaProviders stay
        /// null for this type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("b9180d6d-7bb1-3104-9e89-2414fed93230");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(CatcherWaitingSnapshot message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();

            // The base-level fields are serialized separately and wrapped as a single
            // length-delimited field, so their own tag numbers cannot collide with tag 1 here.
            writer.WriteBytes(127, global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot_Serializer.Serialize_Static(message));
            // DeserializeFields_Static decodes tag 1 with the same encoding, so the two sides must
            // change together or StopTime will not round-trip.
            writer.WriteUInt32(1, message.StopTime, ProtoFieldEncoding.FixedNumFromIntType);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A null object casts to null and then hits the ArgumentNullException, while an object
            // of another type throws InvalidCastException at the cast.
            return Serialize_Static((CatcherWaitingSnapshot)message);
        }

        public byte[] Serialize(CatcherWaitingSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CatcherWaitingSnapshot)message);
        }

        public static void DeserializeFields_Static(CatcherWaitingSnapshot message, ProtoReader reader)
        {
            // Records whether tag 1 was seen, because a StopTime of zero is a legal value and
            // cannot signal absence.
            bool _StopTime = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                // Tags not listed here fall through and are skipped, and a repeated tag 1 simply
                // overwrites the earlier value.
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.StopTime = fieldReader.ToUInt32(ProtoFieldEncoding.FixedNumFromIntType);
                        _StopTime = true;
                        break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();

                            // A zero-length base blob is skipped, leaving the base fields as the
                            // constructor set them.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader baseReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot_Serializer.DeserializeFields_Static(message, baseReader);
                            }
                        }
                        break;
                }
            }

            if (!_StopTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CatcherWaitingSnapshot), 1, "StopTime");
            }
        }

        public static CatcherWaitingSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input reports the missing required StopTime rather than returning a blank
            // message. This test runs before the range checks, so length 0 with any start lands
            // here.
            if ((buffer == null || buffer.Length == 0) ||
                length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CatcherWaitingSnapshot), 1, "StopTime");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }

            // For example, with a 10-byte buffer, start 4 and length 6 end exactly at byte 10 and
            // pass, but length 7 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            CatcherWaitingSnapshot message = new CatcherWaitingSnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CatcherWaitingSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CatcherWaitingSnapshot Deserialize(byte[] buffer)
        {
            // A null array is routed through the zero-length path and so gets the same
            // missing-field exception as an empty array.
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
