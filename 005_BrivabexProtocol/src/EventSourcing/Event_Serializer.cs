/*
 * Converts an Event's three identity fields to and from ProtoSharp wire bytes. Serialize_Static
 * writes EntityId, Sequence and Timestamp under tags 1 to 3. Deserialize_Static checks the buffer
 * range, creates an empty Event and passes a ProtoReader over that range to
 * DeserializeFields_Static, which fills the fields and requires that all three appeared. The
 * instance and interface members only forward to these static methods, so the class holds no state
 * of its own.
 */
using ProtoSharp;
using System;



namespace Brivabex.Protocol.EventSourcing
{
    public class Event_Serializer : IProtoSerializer<Event>
    {
        /// <summary>
        /// Shared instance; every call goes to static methods, so one object can serve all callers.
        /// </summary>
        public static readonly Event_Serializer Instance = new Event_Serializer();

        #region IProtoMetaProvider Members

        /// <summary>
        /// Fixed identifier returned by MetaId; MetaData and ReferenceMetaProviders return null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("0f1b1e55-59fe-334e-8946-5ef159b856fe");
        public static readonly byte[] MetaData_Static = null;
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return Event_Serializer.MetaId_Static; } }
        public byte[] MetaData { get { return Event_Serializer.MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return Event_Serializer.ReferenceMetaProviders_Static; } }

        #endregion


        #region IProtoSerializer Members

        #region Generated IProtoSerializer<> Methods

        #region Implementation for Event

        public static byte[] Serialize_Static(Event message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter messageWriter = new ProtoWriter();


            // All three fields use Fixed64, so each is written at full width whatever its value.
            // The encodings passed to ToUInt64 and ToInt64 in DeserializeFields_Static must match
            // these, or reads will misparse.
            messageWriter.WriteUInt64(1, message.EntityId, ProtoFieldEncoding.Fixed64);
            messageWriter.WriteUInt64(2, message.Sequence, ProtoFieldEncoding.Fixed64);
            messageWriter.WriteInt64(3, message.Timestamp, ProtoFieldEncoding.Fixed64);


            return messageWriter.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((Event)message);
        }

        public byte[] Serialize(Event message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((Event)message);
        }


        public static void DeserializeFields_Static(Event message, ProtoReader reader)
        {
            // Seen flags are checked only after the loop, so fields may arrive in any order.
            // Unknown tags match no case and are skipped. A repeated tag overwrites the earlier
            // value.
            bool wasReq_EntityId = false;
            bool wasReq_Sequence = false;
            bool wasReq_Timestamp = false;


            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.EntityId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                        wasReq_EntityId = true;
                        break;

                    case 2:
                        message.Sequence = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                        wasReq_Sequence = true;
                        break;

                    case 3:
                        message.Timestamp = fieldReader.ToInt64(ProtoFieldEncoding.Fixed64);
                        wasReq_Timestamp = true;
                        break;

                }
            }

            // Checks run in tag order, so when several fields are absent, only the lowest tag is
            // reported.
            if (!wasReq_EntityId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Event), 1, "EntityId");
            }

            if (!wasReq_Sequence)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Event), 2, "Sequence");
            }

            if (!wasReq_Timestamp)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Event), 3, "Timestamp");
            }

        }

        public static Event Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, raises the same missing-EntityId exception
            // as input that lacks tag 1, not an argument exception.
            if (!(buffer != null && buffer.Length != 0) || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Event), 1, "EntityId");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: a 10-byte buffer with start 4 and length 7 gives 11 > 10, so it throws for
            // "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }


            Event message = new Event();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public Event Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer follows the same path as empty input, so it raises the missing-EntityId
        /// exception rather than a null reference error.
        /// </summary>
        public Event Deserialize(byte[] buffer)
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

        #endregion



        #endregion

        #endregion

    }
}
