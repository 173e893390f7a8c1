/*
 * Converts an ItemFallStatusUpdatedEvent to and from a tagged binary buffer. The message has two
 * required fields: the Key string under tag 1 and the MissCount number under tag 2. It also
 * carries the base event fields, which Event_Serializer writes as a nested byte field under tag
 * 127. Serialize_Static and DeserializeFields_Static enforce the required fields on both sides, so
 * a message with a null Key cannot be written and a buffer lacking either tag cannot be read.
 * Deserialize_Static checks the buffer range before any field is read.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class ItemFallStatusUpdatedEvent_Serializer : IProtoSerializer<ItemFallStatusUpdatedEvent>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, so this single object can be shared by every caller.
        /// </summary>
        public static readonly ItemFallStatusUpdatedEvent_Serializer Instance = new ItemFallStatusUpdatedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("6ef376e9-678e-3cad-92e1-85275c882f46");

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// Readonly and null, as is ReferenceMetaProviders_Static, so both meta properties always
        /// return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(ItemFallStatusUpdatedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // The base bytes are produced before Key is checked, so a null Key throws only after
            // that work. ToBytesBuffer is never reached, so no partial buffer is returned.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            if (message.Key == null)
                throw new ProtoMissingRequiredFieldException(typeof(ItemFallStatusUpdatedEvent), 1, "Key");
            writer.WriteString(1, message.Key, ProtoFieldEncoding.LengthDelimited);
            // MissCount is a plain value that is always written, so output from this method always
            // meets the reader's tag 2 requirement.
            writer.WriteUInt32(2, message.MissCount, ProtoFieldEncoding.Variable);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ItemFallStatusUpdatedEvent)message);
        }

        public byte[] Serialize(ItemFallStatusUpdatedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // A non-null object of another type throws InvalidCastException at the cast. A null
            // object passes the cast and throws ArgumentNullException.
            return Serialize_Static((ItemFallStatusUpdatedEvent)message);
        }

        public static void DeserializeFields_Static(ItemFallStatusUpdatedEvent message, ProtoReader reader)
        {
            // There is one flag per required tag, and both are checked only after the loop, so the
            // tags may arrive in any order.
            var msg_HasField_Key = false;
            var msg_HasField_MissCount = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // A repeated tag 1 overwrites Key with the later string. Tags other than
                        // 1, 2 and 127 are ignored.
                        message.Key = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        msg_HasField_Key = true;
                        break;
                    case 2:
                        message.MissCount = field.ToUInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_MissCount = true;
                        break;
                    case 127:
                        var fieldBytes = field.ToBytesRef();
                        // A zero-length tag 127 is skipped, leaving the base event fields as
                        // constructed.
                        if (fieldBytes.Length > 0)
                        {
                            var fieldReader = new ProtoReader(fieldBytes.Buffer, fieldBytes.Start, fieldBytes.Length);
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, fieldReader);
                        }

                        break;
                }

            }

            // Key is checked before MissCount, so when both are absent the exception names Key.
            if (!msg_HasField_Key)
                throw new ProtoMissingRequiredFieldException(typeof(ItemFallStatusUpdatedEvent), 1, "Key");
            if (!msg_HasField_MissCount)
                throw new ProtoMissingRequiredFieldException(typeof(ItemFallStatusUpdatedEvent), 2, "MissCount");
        }

        public static ItemFallStatusUpdatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input is reported as a missing Key, the first required field.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(ItemFallStatusUpdatedEvent), 1, "Key");
            if (start < 0 || !(start < buffer.Length))
                throw new ArgumentOutOfRangeException("start");
            // Example: with a 6-byte buffer, start 5 and length 1 pass, while start 5 and length 2
            // give 7 > 6 and throw.
            if (length < 0 || (start + length) > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var message = new ItemFallStatusUpdatedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ItemFallStatusUpdatedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ItemFallStatusUpdatedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
