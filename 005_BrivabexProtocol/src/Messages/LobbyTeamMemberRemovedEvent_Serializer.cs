/*
 * Turns a lobby team-member-removed event into a byte buffer and back using ProtoSharp.
 * Serialize_Static embeds the base event fields as a tag-127 blob via Event_Serializer, then
 * writes R under tag 1 and MemberUserId under tag 3. Deserialize_Static validates the requested
 * range, builds a new message and lets DeserializeFields_Static fill it. That fill step throws
 * unless both R and MemberUserId were present. All the instance and interface methods route to
 * these two statics.
 */
using System;
using ProtoSharp;
using Dvm;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
    public class LobbyTeamMemberRemovedEvent_Serializer : IProtoSerializer<LobbyTeamMemberRemovedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// A single shared instance is enough because the class has no per-instance state.
        /// </summary>
        public static readonly LobbyTeamMemberRemovedEvent_Serializer Instance = new LobbyTeamMemberRemovedEvent_Serializer();
        
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Both backing fields below are initialised to null, so MetaData and
        /// ReferenceMetaProviders return null.
        /// </summary>
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        public static readonly System.Guid MetaId_Static = new System.Guid("99b0c15f-ff0a-320f-a0de-4a66e7efce42");
        public static readonly byte[] MetaData_Static = 
            null;
                
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
        
        /// <summary>
        /// Writes the base part first and then this event's two fields. Neither field is optional,
        /// so every successful call emits tags 127, 1 and 3.
        /// </summary>
        public static byte[] Serialize_Static(LobbyTeamMemberRemovedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter target = new ProtoWriter();
            target.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            target.WriteInt32(1, (Int32)message.R, (ProtoFieldEncoding)1);
            // This message has no tag 2. MemberUserId sits at tag 3 and must be read back with the
            // same encoding argument.
            target.WriteUInt64(3, message.MemberUserId, (ProtoFieldEncoding)2);
            
            return target.ToBytesBuffer();
        }
        
        /// <summary>
        /// Passing an object of another type throws InvalidCastException at the cast, before any
        /// bytes are written.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamMemberRemovedEvent)message);
        }

        public byte[] Serialize(LobbyTeamMemberRemovedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamMemberRemovedEvent)message);
        }
        
        /// <summary>
        /// Each flag records that a required tag was seen at least once, and a zero value still
        /// counts as present. Tags without a case, 2 included, are passed over by the loop, and a
        /// repeated tag overwrites the earlier value.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamMemberRemovedEvent message, ProtoReader reader)
        {
            bool _msgField_1_found = false;
            bool _msgField_3_found = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (LobbyTeamMemberRemovedEvent.Result)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        _msgField_1_found = true;
                        continue;
                    case 3:
                        message.MemberUserId = fieldReader.ToUInt64((ProtoFieldEncoding)2);
                        _msgField_3_found = true;
                        continue;
                    case 127:
                    {
                        // The nested bytes decode into this same message, so the base event fields
                        // and this event's fields end up on one object.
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
            
            // The checks run in tag order, so when both fields are absent the exception names R.
            if (!_msgField_1_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberRemovedEvent), 1, "R");
            if (!_msgField_3_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberRemovedEvent), 3, "MemberUserId");
        }
        
        /// <summary>
        /// The guards run before any parsing. Null, an empty array or a zero length becomes a
        /// missing-R error, and only then are start and length bounds-checked; that order keeps
        /// null away from buffer.Length.
        /// </summary>
        public static LobbyTeamMemberRemovedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberRemovedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // With an 8-byte buffer, start 5 and length 3 end exactly at 8 and pass, while length
            // 4 gives 9 and throws.
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            var message = new LobbyTeamMemberRemovedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamMemberRemovedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null is forwarded as a zero-length call, so it ends in the same missing-R exception as
        /// an empty array.
        /// </summary>
        public LobbyTeamMemberRemovedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Returns the typed result as object, with the same behaviour and exceptions as the typed
        /// overload.
        /// </summary>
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
