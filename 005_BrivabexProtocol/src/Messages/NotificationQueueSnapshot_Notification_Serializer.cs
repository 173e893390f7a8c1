/*
 * Converts a NotificationQueueSnapshot.Notification to and from bytes. The notification carries a
 * sequence number, a nested message and a creation time as required fields. The nested Message is
 * not encoded here. Serialize_Static hands it to BasicMessageSerializer and stores the result as a
 * byte field. On read, DeserializeFields_Static passes that field's byte range back to
 * BasicMessageSerializer. All Deserialize overloads meet in Deserialize_Static, which validates
 * the range, creates an empty notification and fills it. The class holds no per-instance state.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using ProtoSharp.Extensions;
    using Dvm;
    public class NotificationQueueSnapshot_Notification_Serializer : IProtoSerializer<NotificationQueueSnapshot.Notification>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared object whose members all forward to the static methods.
        /// </summary>
        public static readonly NotificationQueueSnapshot_Notification_Serializer Instance = new NotificationQueueSnapshot_Notification_Serializer();
        public static readonly Guid MetaId_Static = new Guid("13e74cd1-b490-3917-a231-f283ddf2a182");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        /// <summary>
        /// Initialised to null, as is ReferenceMetaProviders_Static, and never reassigned, so the
        /// IProtoMetaProvider properties always return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        public static byte[] Serialize_Static(NotificationQueueSnapshot.Notification message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            writer.WriteUInt64(1, message.Sequence, ProtoFieldEncoding.FixedSize);
            // A null Message throws before any nested bytes are produced. The writer already
            // holding tag 1 is simply abandoned, so no partial buffer is returned.
            if (message.Message == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(NotificationQueueSnapshot.Notification), 2, "Message");
            }
            // Field 2 holds the complete byte output of BasicMessageSerializer. Case 2 in
            // DeserializeFields_Static must use the same serializer to read it back.
            writer.WriteBytes(2, BasicMessageSerializer.Instance.Serialize(message.Message));
            writer.WriteInt64(3, message.CreateTime, ProtoFieldEncoding.FixedSize);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((NotificationQueueSnapshot.Notification)message);
        }
        public byte[] Serialize(NotificationQueueSnapshot.Notification message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// Another type throws InvalidCastException here. A null passes the cast and gets
        /// ArgumentNullException from Serialize_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NotificationQueueSnapshot.Notification)message);
        }
        public static void DeserializeFields_Static(NotificationQueueSnapshot.Notification message, ProtoReader reader)
        {
            var missingSequence = true;
            var missingMessage = true;
            var missingCreateTime = true;
            // Fields are matched by tag in any order. Unknown tags are ignored, and a repeated tag
            // overwrites the earlier value, including the nested message.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1 :
                        message.Sequence = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSize) ;
                        missingSequence = false;
                        break;
                    case 2 :
                        // The field is read as a buffer/start/length triple. That range of the
                        // outer buffer is what BasicMessageSerializer decodes.
                        var reference_Message = fieldReader.ToBytesRef();
                        message.Message = BasicMessageSerializer.Instance.Deserialize(reference_Message.Buffer, reference_Message.Start, reference_Message.Length);
                        missingMessage = false;
                        break;
                    case 3 :
                        message.CreateTime = fieldReader.ToInt64(ProtoFieldEncoding.FixedSize) ;
                        missingCreateTime = false;
                        break;
                }
            }
            // The checks run in tag order, so a buffer missing both Sequence and Message reports
            // Sequence.
            if (missingSequence)
            {
                throw new ProtoMissingRequiredFieldException(typeof(NotificationQueueSnapshot.Notification), 1, "Sequence");
            }
            if (missingMessage)
            {
                throw new ProtoMissingRequiredFieldException(typeof(NotificationQueueSnapshot.Notification), 2, "Message");
            }
            if (missingCreateTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(NotificationQueueSnapshot.Notification), 3, "CreateTime");
            }
        }
        public static NotificationQueueSnapshot.Notification Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Nothing to read is reported as a missing Sequence, the same exception as for a
            // buffer without tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(NotificationQueueSnapshot.Notification), 1, "Sequence");
            }
            if (start < 0 ||start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Example: for a 20-byte buffer, start 8 and length 12 ends at 20 and passes. Length
            // 13 would end at 21 and throws for length.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new NotificationQueueSnapshot.Notification();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public NotificationQueueSnapshot.Notification Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public NotificationQueueSnapshot.Notification Deserialize(byte[] buffer)
        {
            // A null buffer is turned into (null, 0, 0), giving the missing-field exception
            // without touching buffer.Length.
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
