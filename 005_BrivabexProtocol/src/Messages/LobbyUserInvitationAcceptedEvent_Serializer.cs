/*
 * Encodes a lobby user-invitation-accepted event to bytes and decodes it back using ProtoSharp.
 * Serialize_Static nests the base event fields under tag 127 through Event_Serializer. It then
 * always writes R and MemberUserId, and writes LeaderUserId and ChatRoomId only when they hold a
 * value. DeserializeFields_Static assigns whatever tags arrive to the message and afterwards
 * requires R and MemberUserId, while the two nullable ids stay optional. Deserialize_Static checks
 * the buffer range and creates the message, and the remaining methods forward to these statics.
 */
using System;
using ProtoSharp;
using Dvm;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
    public class LobbyUserInvitationAcceptedEvent_Serializer : IProtoSerializer<LobbyUserInvitationAcceptedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// One shared instance serves every caller, since the class keeps no instance state.
        /// </summary>
        public static readonly LobbyUserInvitationAcceptedEvent_Serializer Instance = new LobbyUserInvitationAcceptedEvent_Serializer();
        
        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        public static readonly System.Guid MetaId_Static = new System.Guid("a9d0b1e3-f5a9-380d-bdcb-18e5d12995f7");
        public static readonly byte[] MetaData_Static = 
            null;
                
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
        
        /// <summary>
        /// Always emits tags 127, 1 and 2, and adds 3 and 4 only when those values are set. An
        /// event with a leader but no chat room produces 127, 1, 2 and 3.
        /// </summary>
        public static byte[] Serialize_Static(LobbyUserInvitationAcceptedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter target = new ProtoWriter();
            target.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            target.WriteInt32(1, (Int32)message.R, (ProtoFieldEncoding)1);
            target.WriteUInt64(2, message.MemberUserId, (ProtoFieldEncoding)2);
            // Absence is carried by leaving the tag out, and on read the property is simply not
            // assigned when its tag is missing.
            if (message.LeaderUserId.HasValue) 
            {
                target.WriteUInt64(3, message.LeaderUserId.Value, (ProtoFieldEncoding)2);
            }
            if (message.ChatRoomId.HasValue) 
            {
                target.WriteUInt64(4, message.ChatRoomId.Value, (ProtoFieldEncoding)2);
            }
            
            return target.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyUserInvitationAcceptedEvent)message);
        }

        public byte[] Serialize(LobbyUserInvitationAcceptedEvent message)
        {
            return Serialize_Static(message);
        }
        
        /// <summary>
        /// A wrong runtime type throws InvalidCastException at the cast, and null goes on to the
        /// ArgumentNullException check.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyUserInvitationAcceptedEvent)message);
        }
        
        /// <summary>
        /// Only tags 1 and 2 get flags, because tags 3 and 4 are optional and nothing is checked
        /// for them after the loop.
        /// </summary>
        public static void DeserializeFields_Static(LobbyUserInvitationAcceptedEvent message, ProtoReader reader)
        {
            bool _msgField_1_found = false;
            bool _msgField_2_found = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (LobbyUserInvitationAcceptedEvent.Result)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        _msgField_1_found = true;
                        continue;
                    case 2:
                        message.MemberUserId = fieldReader.ToUInt64((ProtoFieldEncoding)2);
                        _msgField_2_found = true;
                        continue;
                    case 3:
                        // The decoded ulong is assigned to the nullable property, so tag 3 being
                        // present is enough to give it a value, even a value of 0.
                        message.LeaderUserId = fieldReader.ToUInt64((ProtoFieldEncoding)2);
                        continue;
                    case 4:
                        // As with tag 3, any tag-4 entry gives the property a value, and a later
                        // duplicate replaces the earlier one.
                        message.ChatRoomId = fieldReader.ToUInt64((ProtoFieldEncoding)2);
                        continue;
                    case 127:
                    {
                        ProtoBufferRef messageBufferRef = fieldReader.ToBytesRef();
                        // Sub-message was empty. Do not attempt deserialization, so that fields of the actual message type will be initialized with default values.
                        if (messageBufferRef.Length > 0) 
                        {
                            // The base event fields decode into the same object through
                            // Event_Serializer.
                            ProtoReader messageReader = new ProtoReader(messageBufferRef.Buffer, messageBufferRef.Start, messageBufferRef.Length);
                            Event_Serializer.DeserializeFields_Static(message, messageReader);
                        }
                        continue;
                    }
                }
            }
            
            // A buffer missing R gets an error naming R, even when MemberUserId is missing too.
            if (!_msgField_1_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAcceptedEvent), 1, "R");
            if (!_msgField_2_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAcceptedEvent), 2, "MemberUserId");
        }
        
        /// <summary>
        /// Null, an empty buffer or a zero length fails as a missing R. A start at or past the end,
        /// a negative length or a range that runs past the buffer throws
        /// ArgumentOutOfRangeException. With a 20-byte buffer, start 19 and length 1 pass, while
        /// start 20 fails on start.
        /// </summary>
        public static LobbyUserInvitationAcceptedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAcceptedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            var message = new LobbyUserInvitationAcceptedEvent();
            // The reader covers only the given slice, so bytes outside start to start+length are
            // never parsed.
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyUserInvitationAcceptedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null follows the zero-length path and throws the missing-R exception instead of an
        /// argument error.
        /// </summary>
        public LobbyUserInvitationAcceptedEvent Deserialize(byte[] buffer)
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
        /// This matches the typed single-argument overload, returned as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
