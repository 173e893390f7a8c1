/*
 * Reads and writes a UserInvitationWithdrewEvent, made of a required result code R at tag 1, a
 * required 64-bit UserId at tag 2, and the inherited event fields nested under tag 127.
 * Serialize_Static writes the nested block with Event_Serializer and then both tags.
 * Deserialize_Static checks the buffer slice and passes a new message to DeserializeFields_Static,
 * which sets each tag it finds and throws if tag 1 or tag 2 is absent. All instance and interface
 * members forward to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using ProtoSharp.Converters;
using FastBuff;
using System.Runtime.InteropServices;
using Guid = System.Guid;

namespace Brivabex.Protocol.Messages
{
    public class UserInvitationWithdrewEvent_Serializer : IProtoSerializer<UserInvitationWithdrewEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance whose members simply call the static methods, so one instance can serve
        /// every caller.
        /// </summary>
        public static readonly UserInvitationWithdrewEvent_Serializer Instance = new UserInvitationWithdrewEvent_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("b4d6eda2-386f-37ec-809a-0856ef3a4b5a");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Returns the encoded bytes or throws ArgumentNullException for a null message; R and
        /// UserId have no presence checks and are written for every message.
        /// </summary>
        public static byte[] Serialize_Static(UserInvitationWithdrewEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            // UserId is written with FIXED encoding, and the reader decodes tag 2 with FIXED as
            // well; the two sides have to match.
            writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.FIXED);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((UserInvitationWithdrewEvent)message); }

        public byte[] Serialize(UserInvitationWithdrewEvent message) { return Serialize_Static(message); }
        /// <summary>
        /// The object is cast before encoding, so an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((UserInvitationWithdrewEvent)message); }

        /// <summary>
        /// Assigns tags 1, 2 and 127 onto the given message and then checks the two required tags.
        /// A repeated tag overwrites the earlier value, and unknown tags have no case and leave the
        /// message unchanged.
        /// </summary>
        public static void DeserializeFields_Static(UserInvitationWithdrewEvent message, ProtoReader reader)
        {
            bool has_R = false;
            // UserId has its own flag because a value of zero is a valid decoded value and so
            // cannot show that tag 2 was absent.
            bool has_UserId = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1: message.R = (UserInvitationWithdrewEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.VarInt); has_R = true; break;
                    case 2: message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.FIXED); has_UserId = true; break;
                    // The nested event block is read by Event_Serializer into this same message;
                    // an empty block is skipped.
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);

                            }
                        }
                        break;
                }
            }
            // R is checked before UserId, so input missing both reports tag 1.
            if (!has_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserInvitationWithdrewEvent), 1, "R");
            }
            if (!has_UserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserInvitationWithdrewEvent), 2, "UserId");
            }
        }

        public static UserInvitationWithdrewEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is rejected with the missing-R exception before the slice bounds are
            // checked.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(UserInvitationWithdrewEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice end is bounded by the array: a 12-byte buffer with start 3 accepts length
            // 9 but throws for length 10.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            UserInvitationWithdrewEvent message = new UserInvitationWithdrewEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }

        public UserInvitationWithdrewEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is mapped to (null, 0, 0) and therefore raises the missing-R exception.
        /// </summary>
        public UserInvitationWithdrewEvent Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
