/*
 * Reads and writes EnergyCookieHoldingSnapshot in the tagged binary format. The outgoing buffer
 * carries a nested blob under tag 127, produced by PickableItemUsedSnapshot_Serializer, followed
 * by the required StopTime under tag 1. Decoding loops over the incoming fields, lets that same
 * base serializer fill its part of the object from the tag-127 blob, and insists that tag 1 was
 * present. All overloads, typed or object-based, end in the two static methods, and the singleton
 * Instance carries no state.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;

namespace Brivabex.Protocol.Battle
{
    public class EnergyCookieHoldingSnapshot_Serializer : IProtoSerializer<EnergyCookieHoldingSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless singleton, because the instance members only delegate to the static methods.
        /// </summary>
        public static readonly EnergyCookieHoldingSnapshot_Serializer Instance = new EnergyCookieHoldingSnapshot_Serializer();
        /// <summary>
        /// Constant identifier exposed through MetaId, while the metadata bytes and referenced
        /// providers are left null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("c4d748da-9110-3004-a6e7-13d621b12574");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(EnergyCookieHoldingSnapshot message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();

            // Writes the base part first as an opaque byte field. The reader does not rely on this
            // order, since it switches on each tag as it comes.
            writer.WriteBytes(127, global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot_Serializer.Serialize_Static(message));
            // Written unconditionally, which guarantees tag 1 exists for the required-field check
            // on the read side.
            writer.WriteUInt32(1, message.StopTime, ProtoFieldEncoding.FixedNumFromIntType);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // The cast throws InvalidCastException for a foreign type, and a null reference falls
            // through to the ArgumentNullException in Serialize_Static.
            return Serialize_Static((EnergyCookieHoldingSnapshot)message);
        }

        public byte[] Serialize(EnergyCookieHoldingSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((EnergyCookieHoldingSnapshot)message);
        }

        public static void DeserializeFields_Static(EnergyCookieHoldingSnapshot message, ProtoReader reader)
        {
            // Presence flag for tag 1. The value alone cannot show whether the field was sent,
            // since zero is valid.
            bool _StopTime = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                // No default branch exists, so unrecognised tags are ignored. A second tag 1
                // replaces the first value.
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.StopTime = fieldReader.ToUInt32(ProtoFieldEncoding.FixedNumFromIntType);
                        _StopTime = true;
                        break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();

                            // An empty nested blob is not parsed, and the base fields keep their
                            // constructed values.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader baseReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                // The base serializer writes straight into this message object, so
                                // its fields and the StopTime set here end up on one instance.
                                global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot_Serializer.DeserializeFields_Static(message, baseReader);
                            }
                        }
                        break;
                }
            }

            if (!_StopTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EnergyCookieHoldingSnapshot), 1, "StopTime");
            }
        }

        public static EnergyCookieHoldingSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, throws the missing-StopTime exception
            // before start and length are validated.
            if ((buffer == null || buffer.Length == 0) ||
                length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EnergyCookieHoldingSnapshot), 1, "StopTime");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }

            // Rejects a negative length and any slice that runs past the end; for example, start 8
            // with length 3 on a 10-byte array fails.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            EnergyCookieHoldingSnapshot message = new EnergyCookieHoldingSnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public EnergyCookieHoldingSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public EnergyCookieHoldingSnapshot Deserialize(byte[] buffer)
        {
            // A null argument is turned into a zero-length call, so it raises the missing-field
            // error instead of a NullReferenceException.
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
