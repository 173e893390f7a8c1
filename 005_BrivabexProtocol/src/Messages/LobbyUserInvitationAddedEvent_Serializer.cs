/*
 * Serializes a lobby user-invitation-added event to bytes and reads it back using ProtoSharp.
 * Serialize_Static first embeds the base event fields under tag 127 via Event_Serializer. It then
 * writes R, MemberUserId, the two battle preference enums and PositionOrder under tags 1 and 3 to
 * 6. DeserializeFields_Static assigns each tag as it arrives and, after the loop, requires all
 * five of this event's own fields. Deserialize_Static does the range checks and creates the
 * message, and the other entry points only forward to these statics.
 */
using System;
using ProtoSharp;
using Dvm;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
    public class LobbyUserInvitationAddedEvent_Serializer : IProtoSerializer<LobbyUserInvitationAddedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// A single shared instance is enough, since there are no instance fields.
        /// </summary>
        public static readonly LobbyUserInvitationAddedEvent_Serializer Instance = new LobbyUserInvitationAddedEvent_Serializer();
        
        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// A constant identifier returned by MetaId; the value is the same for every instance and
        /// call.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("f567449f-e2ae-3539-bf33-2dcfc3f945a2");
        public static readonly byte[] MetaData_Static = 
            null;
                
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
        
        /// <summary>
        /// Every field is written, so a successful call always emits tags 127, 1, 3, 4, 5 and 6 in
        /// that order. Tag 2 is never written.
        /// </summary>
        public static byte[] Serialize_Static(LobbyUserInvitationAddedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter target = new ProtoWriter();
            target.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            target.WriteInt32(1, (Int32)message.R, (ProtoFieldEncoding)1);
            target.WriteUInt64(3, message.MemberUserId, (ProtoFieldEncoding)2);
            // Both preference enums travel as their integer values and are cast back to the
            // Lobbies enum types on read. C# lets a number with no named member cast without
            // error.
            target.WriteInt32(4, (Int32)message.BattleTeamPref, (ProtoFieldEncoding)1);
            target.WriteInt32(5, (Int32)message.BattleCharacterPref, (ProtoFieldEncoding)1);
            // PositionOrder is unsigned and uses the same encoding argument as the enum fields,
            // and the reader must pass the same one.
            target.WriteUInt32(6, message.PositionOrder, (ProtoFieldEncoding)1);
            
            return target.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyUserInvitationAddedEvent)message);
        }

        public byte[] Serialize(LobbyUserInvitationAddedEvent message)
        {
            return Serialize_Static(message);
        }
        
        /// <summary>
        /// An object of another type throws InvalidCastException at the cast.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyUserInvitationAddedEvent)message);
        }
        
        /// <summary>
        /// There is one flag per required field. The loop sets them as the tags appear, in any
        /// order, and the checks run only after the whole buffer has been read.
        /// </summary>
        public static void DeserializeFields_Static(LobbyUserInvitationAddedEvent message, ProtoReader reader)
        {
            bool _msgField_1_found = false;
            bool _msgField_3_found = false;
            bool _msgField_4_found = false;
            bool _msgField_5_found = false;
            bool _msgField_6_found = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (LobbyUserInvitationAddedEvent.Result)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        _msgField_1_found = true;
                        continue;
                    case 3:
                        message.MemberUserId = fieldReader.ToUInt64((ProtoFieldEncoding)2);
                        _msgField_3_found = true;
                        continue;
                    case 4:
                        // The cast is applied directly to the decoded integer, and when tag 4
                        // repeats the last entry wins.
                        message.BattleTeamPref = (Brivabex.Protocol.Lobbies.BattleTeamPref)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        _msgField_4_found = true;
                        continue;
                    case 5:
                        message.BattleCharacterPref = (Brivabex.Protocol.Lobbies.BattleCharacterPref)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        _msgField_5_found = true;
                        continue;
                    case 6:
                        // The value is read back as unsigned, the same type that Serialize_Static
                        // wrote.
                        message.PositionOrder = fieldReader.ToUInt32((ProtoFieldEncoding)1);
                        _msgField_6_found = true;
                        continue;
                    case 127:
                    {
                        // The base event fields decode into this same object, so one message
                        // carries both parts.
                        ProtoBufferRef messageBufferRef = fieldReader.ToBytesRef();
                        // Sub-message was empty. Do not attempt deserialization, so that fields of the actual message type will be initialized with default values.
                        if (messageBufferRef.Length > 0) 
                        {
                            ProtoReader messageReader = new ProtoReader(messageBufferRef.Buffer, messageBufferRef.Start, messageBufferRef.Length);
                            Event_Serializer.DeserializeFields_Static(message, messageReader);
                        }
                        continue;
                    }
                }
            }
            
            // The checks run in the order 1, 3, 4, 5, 6, so the exception names the lowest-tag
            // field that is absent. A buffer holding only R and MemberUserId reports
            // BattleTeamPref.
            if (!_msgField_1_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAddedEvent), 1, "R");
            if (!_msgField_3_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAddedEvent), 3, "MemberUserId");
            if (!_msgField_4_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAddedEvent), 4, "BattleTeamPref");
            if (!_msgField_5_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAddedEvent), 5, "BattleCharacterPref");
            if (!_msgField_6_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAddedEvent), 6, "PositionOrder");
        }
        
        /// <summary>
        /// The empty-input test runs first, so the start check, which reads buffer.Length, never
        /// sees null. A null or empty input is therefore reported as a missing R.
        /// </summary>
        public static LobbyUserInvitationAddedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationAddedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // With a 12-byte buffer, start 2 and length 10 reach exactly 12 and pass, while length
            // 11 throws for length.
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            var message = new LobbyUserInvitationAddedEvent();
            // The reader is limited to the validated slice of the caller's buffer.
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyUserInvitationAddedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null becomes a zero-length call and so throws the missing-R exception.
        /// </summary>
        public LobbyUserInvitationAddedEvent Deserialize(byte[] buffer)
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
        /// The untyped interface form, which behaves the same as the typed overload.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
