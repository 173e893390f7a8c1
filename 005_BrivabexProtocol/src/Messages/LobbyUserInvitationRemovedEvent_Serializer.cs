/*
 * Converts a lobby user-invitation-removed event to bytes and back using ProtoSharp.
 * Serialize_Static packs the base event fields into a tag-127 blob via Event_Serializer, then
 * appends R under tag 1 and MemberUserId under tag 3. Deserialize_Static checks the requested
 * slice, creates the message and has DeserializeFields_Static fill it. That fill step throws if R
 * or MemberUserId never appeared. The remaining typed, untyped and interface methods all forward
 * to these statics.
 */
using System;
using ProtoSharp;
using Dvm;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
    public class LobbyUserInvitationRemovedEvent_Serializer : IProtoSerializer<LobbyUserInvitationRemovedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// One shared instance is enough because the class holds no instance state.
        /// </summary>
        public static readonly LobbyUserInvitationRemovedEvent_Serializer Instance = new LobbyUserInvitationRemovedEvent_Serializer();
        
        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// A constant identifier returned by MetaId for this message type.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("248a3291-cc08-3c1e-bcb0-228dbdfd1d19");
        /// <summary>
        /// Initialised to null, so MetaData returns null, and ReferenceMetaProviders below does the
        /// same.
        /// </summary>
        public static readonly byte[] MetaData_Static = 
            null;
                
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
        
        /// <summary>
        /// The output order is tag 127, tag 1, tag 3, but the reader does not depend on this order.
        /// </summary>
        public static byte[] Serialize_Static(LobbyUserInvitationRemovedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter target = new ProtoWriter();
            // Event_Serializer produces the base fields as a standalone buffer, which is wrapped
            // here as one bytes field.
            target.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R is stored as its integer value and cast back to the nested Result type when read.
            target.WriteInt32(1, (Int32)message.R, (ProtoFieldEncoding)1);
            target.WriteUInt64(3, message.MemberUserId, (ProtoFieldEncoding)2);
            
            return target.ToBytesBuffer();
        }
        
        /// <summary>
        /// A wrong runtime type throws InvalidCastException before any writing starts.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyUserInvitationRemovedEvent)message);
        }

        public byte[] Serialize(LobbyUserInvitationRemovedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyUserInvitationRemovedEvent)message);
        }
        
        /// <summary>
        /// Fields are matched by tag. Unknown tags, 2 included, are ignored, and a repeated tag
        /// overwrites the earlier value. Both flags must be set by the end of the buffer or the
        /// call throws.
        /// </summary>
        public static void DeserializeFields_Static(LobbyUserInvitationRemovedEvent message, ProtoReader reader)
        {
            bool _msgField_1_found = false;
            bool _msgField_3_found = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (LobbyUserInvitationRemovedEvent.Result)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        _msgField_1_found = true;
                        continue;
                    case 3:
                        message.MemberUserId = fieldReader.ToUInt64((ProtoFieldEncoding)2);
                        _msgField_3_found = true;
                        continue;
                    case 127:
                    {
                        ProtoBufferRef messageBufferRef = fieldReader.ToBytesRef();
                        // Sub-message was empty. Do not attempt deserialization, so that fields of the actual message type will be initialized with default values.
                        if (messageBufferRef.Length > 0) 
                        {
                            // Reading into the same object lets one message hold both the base
                            // event data and this event's fields.
                            ProtoReader messageReader = new ProtoReader(messageBufferRef.Buffer, messageBufferRef.Start, messageBufferRef.Length);
                            Event_Serializer.DeserializeFields_Static(message, messageReader);
                        }
                        continue;
                    }
                }
            }
            
            // R is checked first, so it is the field named when both required fields are missing.
            if (!_msgField_1_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationRemovedEvent), 1, "R");
            if (!_msgField_3_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationRemovedEvent), 3, "MemberUserId");
        }
        
        /// <summary>
        /// A 5-byte buffer with start 2 and length 3 reaches the parser. Start 2 with length 4 runs
        /// past the end and throws for length. A length of 0 on any buffer throws the missing-R
        /// exception before the range checks run.
        /// </summary>
        public static LobbyUserInvitationRemovedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUserInvitationRemovedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            var message = new LobbyUserInvitationRemovedEvent();
            // The reader is confined to the validated slice.
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyUserInvitationRemovedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null is turned into a zero-length call, giving the missing-R exception rather than an
        /// argument error.
        /// </summary>
        public LobbyUserInvitationRemovedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// The explicit interface forms call the same statics as the typed methods and share their
        /// exceptions.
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
