/*
 * Serializes an ObjectStorageStatusUpdatedEvent to tagged ProtoSharp fields and restores it from
 * them. The output holds the inherited event blob under tag 127, the required result code, storage
 * type and object id under tags 1 to 3, and an optional status under tag 4. Decoding creates a new
 * message and fills it field by field. It sends tag 127 through Event_Serializer and throws if any
 * required tag was never seen.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using ProtoSharp;


    public class ObjectStorageStatusUpdatedEvent_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid(0xc3c04aa3, 0xb9bb, 0x3dfb, 0x81, 0x82, 0xed, 0x92, 0x5b, 0x30, 0x6c, 0xc5);

        /// <summary>
        /// The unique id of this message structure.
        /// </summary>
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        /// <summary>
        /// Null, so no referenced meta providers are reported for this message.
        /// </summary>
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        public static Byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter writer = new ProtoWriter();

            // Whatever Event_Serializer returns for this message becomes the payload of tag 127,
            // and an empty payload is skipped on read.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (Int32)message.R, ProtoFieldEncoding.Variable);
            writer.WriteInt32(2, (Byte)message.ObjectType, ProtoFieldEncoding.Variable);
            // ObjectId is always written with FixedSigned, matching the read at tag 3.
            writer.WriteUInt64(3, message.ObjectId, ProtoFieldEncoding.FixedSigned);
            // Status is nullable; only a set value is written, so a missing tag 4 on read leaves
            // Status as the new message holds it.
            if (message.Status != null)
            {
                // The status value is written with FixedSigned, and negative values are allowed.
                writer.WriteInt32(4, message.Status.Value, ProtoFieldEncoding.FixedSigned);
            }

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) => Serialize_Static((ObjectStorageStatusUpdatedEvent)message);
        public byte[] Serialize(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent message) => Serialize_Static(message);
        byte[] IProtoSerializer.Serialize(object message) => Serialize_Static((ObjectStorageStatusUpdatedEvent)message);

        /// <summary>
        /// Three flags cover tags 1 to 3, so a stream with only tags 127 and 4 still fails.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent message, ProtoReader reader)
        {
            bool is_R_Found = false;
            bool is_ObjectType_Found = false;
            bool is_ObjectId_Found = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        is_R_Found = true;
                        break;
                    case 2:
                        // Only the low byte of the decoded integer survives the cast to
                        // ObjectStorageType: 511 becomes 255.
                        message.ObjectType = (ObjectStorageType)((Byte)fieldReader.ToInt32(ProtoFieldEncoding.Variable));
                        is_ObjectType_Found = true;
                        break;
                    case 3:
                        message.ObjectId = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSigned);
                        is_ObjectId_Found = true;
                        break;
                    case 4:
                        // Assigning the decoded int sets Status to a value, so a present tag 4 is
                        // never read back as null.
                        message.Status = fieldReader.ToInt32(ProtoFieldEncoding.FixedSigned);
                        break;
                    case 127:
                        {
                            global::ProtoSharp.ProtoBufferRef buffer = fieldReader.ToBytesRef();
                            // The nested reader is created only for a non-empty tag 127, which
                            // spares Event_Serializer an empty range.
                            if (buffer.Length > 0)
                            {
                                ProtoReader buffer_reader = new ProtoReader(buffer.Buffer, buffer.Start, buffer.Length);

                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, buffer_reader);
                            }
                        }
                        break;
                }
            }

            // A repeated tag is accepted, since each flag is only ever set to true, but the last
            // value read is kept.
            if (!is_R_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent), 1, "R");
            if (!is_ObjectType_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent), 2, "ObjectType");
            if (!is_ObjectId_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent), 3, "ObjectId");
        }
        public static Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent Deserialize_Static(Byte[] buffer, int start, int length)
        {
            // Empty input is reported as a missing R, the first required field, and not as an
            // invalid argument.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent), 1, "R");
            // start must lie within the array, so start -1, or start equal to the array length,
            // throws.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // start + length must not pass the end: on 12 bytes, start 10 with length 3 gives 13
            // and throws.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent message = new global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        public global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        /// <summary>
        /// The whole array is decoded; null is turned into the missing-R exception by
        /// Deserialize_Static.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ObjectStorageStatusUpdatedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Interface form of the ranged decode; the typed message is returned boxed as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
