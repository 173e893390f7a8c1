/*
 * Converts a LobbySnapshot.Application record to and from ProtoSharp bytes. The record holds two
 * unsigned 64-bit ids, a repeated list of LobbySnapshot.User entries and two signed 64-bit time
 * values. The ids go under tags 1 and 2 and the times under tags 4 and 5, all with fixed encoding,
 * while each user is embedded under tag 3 through LobbySnapshot_User_Serializer.
 * DeserializeFields_Static collects users into a list while it scans and checks that all four
 * scalar fields were present once the stream ends.
 */
#pragma warning disable 1591
using System.Linq;

namespace Brivabex.Protocol.Messages
{
    public class LobbySnapshot_Application_Serializer : ProtoSharp.IProtoSerializer<LobbySnapshot.Application>, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// A shared instance. Every member reads only static readonly fields.
        /// </summary>
        public static readonly LobbySnapshot_Application_Serializer Instance = new LobbySnapshot_Application_Serializer();
        
        /// <summary>
        /// A fixed identifier returned by MetaId. MetaData and ReferenceMetaProviders are null.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("4144792c-d120-3c51-a0ec-e7f520ef4745");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbySnapshot.Application message)
        {
            if (message == null) { throw new System.ArgumentNullException("message"); }

            var writer = new ProtoSharp.ProtoWriter();
            // The four scalar fields are value types and are written on every call, even when
            // zero, so a stream from this method always carries tags 1, 2, 4 and 5.
            writer.WriteUInt64(1, message.Id, ProtoSharp.ProtoFieldEncoding.Fixed);
            writer.WriteUInt64(2, message.UserId, ProtoSharp.ProtoFieldEncoding.Fixed);
            // Users is optional on the wire. A null list writes no tag 3 entries and is read back
            // as an empty array.
            if (message.Users != null)
            {
                foreach (var value in message.Users)
                {
                    // One null user aborts the whole write.
                    if (value == null) { throw new ProtoSharp.ProtoNullValueException(); }
                    writer.WriteBytes(3, LobbySnapshot_User_Serializer.Serialize_Static(value));
                }
            }
            // The times use the signed 64-bit writer, so negative values are kept.
            writer.WriteInt64(4, message.CreateTime, ProtoSharp.ProtoFieldEncoding.Fixed);
            writer.WriteInt64(5, message.RenewalTime, ProtoSharp.ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Throws InvalidCastException for an argument of another type. A null passes the cast and
        /// is rejected by Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbySnapshot.Application)message);
        }
        
        public byte[] Serialize(LobbySnapshot.Application message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbySnapshot.Application)message);
        }

        public static void DeserializeFields_Static(LobbySnapshot.Application message, ProtoSharp.ProtoReader reader)
        {
            var hasIdField = false;
            var hasUserIdField = false;
            // Tag 3 may repeat, so users collect here in stream order and are copied into the
            // message after the loop.
            var usersCollection = new System.Collections.Generic.List<LobbySnapshot.User>();
            var hasCreateTimeField = false;
            var hasRenewalTimeField = false;

            foreach (var fieldReader in reader)
            {
                // Tags other than 1 to 5 match no case and are skipped.
                switch (fieldReader.Tag)
                {
                    case 1:
                        // If tag 1 appears more than once, the last value wins. The same applies
                        // to tags 2, 4 and 5.
                        message.Id = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.Fixed);
                        hasIdField = true;
                        break;

                    case 2:
                        message.UserId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.Fixed);
                        hasUserIdField = true;
                        break;

                    case 3:
                    {
                        var valueRef = fieldReader.ToBytesRef();
                        // Each user is deserialized from the reader's buffer by offset and length.
                        usersCollection.Add(LobbySnapshot_User_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length));
                        break;
                    }

                    case 4:
                        message.CreateTime = fieldReader.ToInt64(ProtoSharp.ProtoFieldEncoding.Fixed);
                        hasCreateTimeField = true;
                        break;

                    case 5:
                        message.RenewalTime = fieldReader.ToInt64(ProtoSharp.ProtoFieldEncoding.Fixed);
                        hasRenewalTimeField = true;
                        break;
                }
            }

            // Id and UserId are checked before Users is assigned. When either is missing, a
            // message supplied by the caller keeps its previous Users. CreateTime and RenewalTime
            // are checked after the assignment.
            if (!hasIdField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Application), 1, "Id"); }
            if (!hasUserIdField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Application), 2, "UserId"); }

            message.Users = usersCollection.ToArray();
            if (!hasCreateTimeField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Application), 4, "CreateTime"); }
            if (!hasRenewalTimeField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Application), 5, "RenewalTime"); }
        }
        
        public static LobbySnapshot.Application Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input is reported as a missing Id, the first required tag, rather than as
            // an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Application), 1, "Id"); }
            if (start < 0 || start >= buffer.Length) { throw new System.ArgumentOutOfRangeException("start"); }
            // start must index into buffer and start + length must not pass its end. For a 16-byte
            // buffer, start 8 with length 8 is accepted, while length 9 throws.
            if (length < 0 || start + length > buffer.Length) { throw new System.ArgumentOutOfRangeException("length"); }
            
            var message = new LobbySnapshot.Application();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public LobbySnapshot.Application Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbySnapshot.Application Deserialize(byte[] buffer)
        {
            // A null buffer is sent on with start and length 0, so the missing-Id exception is
            // raised instead of a NullReferenceException.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
#pragma warning restore 1591
