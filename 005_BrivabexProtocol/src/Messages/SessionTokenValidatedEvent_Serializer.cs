/*
 * Converts a SessionTokenValidatedEvent to and from a tagged binary buffer. Serialize_Static
 * writes the base event bytes from Event_Serializer as a nested field under tag 127, then the
 * required R result under tag 1 and, when present, TotalOnlineTime under tag 2. Deserialize_Static
 * checks the range, creates a message and lets DeserializeFields_Static fill it, with tag 127
 * handed back to Event_Serializer. The interface members and object-typed helpers only forward to
 * these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class SessionTokenValidatedEvent_Serializer : IProtoSerializer<SessionTokenValidatedEvent>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, so one shared object serves every caller.
        /// </summary>
        public static readonly SessionTokenValidatedEvent_Serializer Instance = new SessionTokenValidatedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("7d43d849-a014-3395-873c-1fafd015de02");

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

        public static byte[] Serialize_Static(SessionTokenValidatedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // Tag 127 is written before tag 1, but the reader switches on each tag, so it accepts
            // them in any order.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
            // TotalOnlineTime is optional and written with fixed-length encoding. The reader reads
            // tag 2 with the same encoding and leaves the property as constructed when the tag is
            // missing.
            if (message.TotalOnlineTime != null)
                writer.WriteInt64(2, message.TotalOnlineTime.Value, ProtoFieldEncoding.FixedLength);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SessionTokenValidatedEvent)message);
        }

        public byte[] Serialize(SessionTokenValidatedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SessionTokenValidatedEvent)message);
        }

        public static void DeserializeFields_Static(SessionTokenValidatedEvent message, ProtoReader reader)
        {
            // Only R is required. Its flag is checked once after the loop, so an R that comes
            // after tag 127 still counts.
            var msg_HasField_R = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The enum cast does not check the number, so values outside the named
                        // results are kept unchanged.
                        message.R = (SessionTokenValidatedEvent.Result)field.ToInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_R = true;
                        break;
                    case 2:
                        message.TotalOnlineTime = field.ToInt64(ProtoFieldEncoding.FixedLength);
                        break;
                    case 127:
                        var fieldBytes = field.ToBytesRef();
                        // An empty nested field is skipped, and the base event fields keep their
                        // constructed values.
                        if (fieldBytes.Length > 0)
                        {
                            var fieldReader = new ProtoReader(fieldBytes.Buffer, fieldBytes.Start, fieldBytes.Length);
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, fieldReader);
                        }

                        break;
                }

            }

            if (!msg_HasField_R)
                throw new ProtoMissingRequiredFieldException(typeof(SessionTokenValidatedEvent), 1, "R");
        }

        public static SessionTokenValidatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input is reported as a missing R field, not as an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(SessionTokenValidatedEvent), 1, "R");
            if (start < 0 || !(start < buffer.Length))
                throw new ArgumentOutOfRangeException("start");
            // Example: with a 5-byte buffer, start 0 and length 5 pass, while start 1 and length 5
            // give 6 > 5 and throw here.
            if (length < 0 || (start + length) > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var message = new SessionTokenValidatedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SessionTokenValidatedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SessionTokenValidatedEvent Deserialize(byte[] buffer)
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
        /// The null path reuses the empty-input check in Deserialize_Static, so a null buffer
        /// yields the missing-R exception rather than ArgumentNullException.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
