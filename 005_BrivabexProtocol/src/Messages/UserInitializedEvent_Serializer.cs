/*
 * Converts a UserInitializedEvent to and from a tagged binary buffer. Besides the base event
 * fields, which Event_Serializer writes into a nested byte field under tag 127, the message
 * carries one field: the required R result under tag 1. Serialize_Static writes both tags in that
 * order. DeserializeFields_Static fills a message built by Deserialize_Static, feeds tag 127 back
 * to Event_Serializer and throws if tag 1 never appeared. The instance and object-typed members
 * only forward to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class UserInitializedEvent_Serializer : IProtoSerializer<UserInitializedEvent>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, so one shared object serves every caller.
        /// </summary>
        public static readonly UserInitializedEvent_Serializer Instance = new UserInitializedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("cb7bfab1-b208-394f-8d6f-0c22c5275926");

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// Readonly and null, like ReferenceMetaProviders_Static, so both meta properties always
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

        public static byte[] Serialize_Static(UserInitializedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is a plain enum value, so it is always written and always satisfies the reader's
            // required check.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((UserInitializedEvent)message);
        }

        public byte[] Serialize(UserInitializedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // A non-null argument of another type fails the cast with InvalidCastException. A null
            // argument reaches the ArgumentNullException check.
            return Serialize_Static((UserInitializedEvent)message);
        }

        public static void DeserializeFields_Static(UserInitializedEvent message, ProtoReader reader)
        {
            var msg_HasField_R = false;
            foreach (var field in reader)
            {
                // Any tag other than 1 and 127 matches no case and is ignored, so extra fields in
                // the buffer cause no error.
                switch (field.Tag)
                {
                    case 1:
                        // The enum cast accepts any int, including numbers with no named member.
                        message.R = (UserInitializedEvent.Result)field.ToInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_R = true;
                        break;
                    case 127:
                        var fieldBytes = field.ToBytesRef();
                        // A zero-length nested field is skipped, and the base event fields stay as
                        // constructed.
                        if (fieldBytes.Length > 0)
                        {
                            var fieldReader = new ProtoReader(fieldBytes.Buffer, fieldBytes.Start, fieldBytes.Length);
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, fieldReader);
                        }

                        break;
                }

            }

            if (!msg_HasField_R)
                throw new ProtoMissingRequiredFieldException(typeof(UserInitializedEvent), 1, "R");
        }

        public static UserInitializedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input is reported as a missing R field.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(UserInitializedEvent), 1, "R");
            // Example: with an 8-byte buffer, start 8 throws here, since the last valid start is
            // 7.
            if (start < 0 || !(start < buffer.Length))
                throw new ArgumentOutOfRangeException("start");
            // The slice must end within the buffer, so start 6 with length 3 on an 8-byte buffer
            // gives 9 > 8 and throws.
            if (length < 0 || (start + length) > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var message = new UserInitializedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UserInitializedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UserInitializedEvent Deserialize(byte[] buffer)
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
        /// A null buffer becomes a zero-length call, so it fails with the missing-R exception
        /// rather than ArgumentNullException.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
