/*
 * Converts a TreasureOpenStartedEvent to and from a tagged binary buffer. Serialize_Static embeds
 * the base event bytes from Event_Serializer under tag 127. It then writes R under tag 1,
 * SlotIndex under tag 2 and, only when it is not null, TemplateId under tag 3. Deserialize_Static
 * checks the buffer range and passes a new message to DeserializeFields_Static. That method fills
 * it per tag, routes tag 127 back to Event_Serializer and requires R and SlotIndex. The remaining
 * members forward to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class TreasureOpenStartedEvent_Serializer : IProtoSerializer<TreasureOpenStartedEvent>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, so this single object is shared by every caller.
        /// </summary>
        public static readonly TreasureOpenStartedEvent_Serializer Instance = new TreasureOpenStartedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("1d804aa8-334f-3cbb-abd6-2294d5f7e1c3");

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

        public static byte[] Serialize_Static(TreasureOpenStartedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // The base event bytes are nested under tag 127 so their own tags cannot collide with
            // tags 1 to 3 here.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
            // SlotIndex is a plain value that is always written with variable encoding, so output
            // from this method always meets the reader's tag 2 requirement.
            writer.WriteUInt32(2, message.SlotIndex, ProtoFieldEncoding.Variable);
            // The cast to object makes this a plain reference test. A null TemplateId leaves tag 3
            // out, while an empty string is still written.
            if (((object)message.TemplateId) != null)
                writer.WriteString(3, message.TemplateId, ProtoFieldEncoding.LengthDelimited);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((TreasureOpenStartedEvent)message);
        }

        public byte[] Serialize(TreasureOpenStartedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((TreasureOpenStartedEvent)message);
        }

        public static void DeserializeFields_Static(TreasureOpenStartedEvent message, ProtoReader reader)
        {
            // There are two required flags, for R and SlotIndex. TemplateId has none because it is
            // optional.
            var msg_HasField_R = false;
            var msg_HasField_SlotIndex = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.R = (TreasureOpenStartedEvent.Result)field.ToInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_R = true;
                        break;
                    case 2:
                        message.SlotIndex = field.ToUInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_SlotIndex = true;
                        break;
                    case 3:
                        // When tag 3 never appears, TemplateId keeps whatever the constructor gave
                        // it. A repeated tag 3 keeps the last string.
                        message.TemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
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

            // R is checked first, so a buffer lacking both R and SlotIndex reports R.
            if (!msg_HasField_R)
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenStartedEvent), 1, "R");
            if (!msg_HasField_SlotIndex)
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenStartedEvent), 2, "SlotIndex");
        }

        public static TreasureOpenStartedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input is reported as a missing R field, the first required one.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenStartedEvent), 1, "R");
            if (start < 0 || !(start < buffer.Length))
                throw new ArgumentOutOfRangeException("start");
            // Example: with a 9-byte buffer, start 3 and length 6 pass because 3 + 6 = 9, while
            // length 7 gives 10 and throws.
            if (length < 0 || (start + length) > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var message = new TreasureOpenStartedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TreasureOpenStartedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TreasureOpenStartedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is forwarded with length 0, so it ends in the missing-R exception from
        /// Deserialize_Static.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
