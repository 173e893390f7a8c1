/*
 * Converts a lobby team-member-prefs-changed event to and from a byte buffer using ProtoSharp's
 * ProtoWriter and ProtoReader. Serialize_Static writes the base event fields as a nested tag-127
 * blob through Event_Serializer. It then writes R under tag 1 and each changed team slot as its
 * own tag-2 blob through the slot serializer. Deserialize_Static checks the buffer range, creates
 * an empty message and hands it to DeserializeFields_Static, which fills it in whatever order the
 * tags arrive and throws if R never appeared. The other public and interface entry points forward
 * to these two static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using Dvm;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
    public class LobbyTeamMemberPrefsChangedEvent_Serializer : IProtoSerializer<LobbyTeamMemberPrefsChangedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// One shared instance is enough because the class has no instance fields and all the work
        /// happens in static methods.
        /// </summary>
        public static readonly LobbyTeamMemberPrefsChangedEvent_Serializer Instance = new LobbyTeamMemberPrefsChangedEvent_Serializer();
        
        public System.Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// MetaData_Static is initialised to null, so this property returns null.
        /// </summary>
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        
        /// <summary>
        /// A constant identifier exposed through MetaId; every call returns the same value.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("c4701895-ebe5-313e-97b2-c715af1631cb");
        public static readonly byte[] MetaData_Static = 
            null;
                
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
        
        /// <summary>
        /// Writes tag 127 first, then tag 1, then one tag-2 entry per slot, and the reader accepts
        /// these tags in any order. A null message throws ArgumentNullException before anything is
        /// written.
        /// </summary>
        public static byte[] Serialize_Static(LobbyTeamMemberPrefsChangedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter target = new ProtoWriter();
            // The base Event part is serialized on its own and embedded as bytes, so
            // DeserializeFields_Static can unpack it back into the same object.
            target.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R is written as its integer value, and the reader must pass the same encoding
            // argument when it casts the value back.
            target.WriteInt32(1, (Int32)message.R, (ProtoFieldEncoding)1);
            // A null list writes no tag-2 entries, so after a round trip it reads back as an empty
            // list, not null.
            if (message.ChangedTeamSlots != null) 
            {
                foreach(LobbyTeamSnapshot.TeamSlot item in message.ChangedTeamSlots) 
                {
                    // A null slot aborts the whole call with ProtoNullValueException, and no bytes
                    // are returned, including those for slots already written.
                    if (item == null)
                        throw new ProtoNullValueException();
                    // Each slot becomes a separate tag-2 bytes field, so three slots give three
                    // tag-2 entries that read back in the same order.
                    target.WriteBytes(2, LobbyTeamSnapshot_TeamSlot_Serializer.Serialize_Static(item));
                }
            }
            
            return target.ToBytesBuffer();
        }
        
        /// <summary>
        /// This is the untyped entry point. A message of another type throws InvalidCastException
        /// at the cast, and null reaches the ArgumentNullException check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamMemberPrefsChangedEvent)message);
        }

        public byte[] Serialize(LobbyTeamMemberPrefsChangedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamMemberPrefsChangedEvent)message);
        }
        
        /// <summary>
        /// Fills an existing message object. Tag 1 overwrites on repeat, tag 2 appends, and tags
        /// with no case fall out of the switch and are skipped by the loop.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamMemberPrefsChangedEvent message, ProtoReader reader)
        {
            bool _msgField_1_found = false;
            // NOTE: LINQ Select is not used here for performance and debugging reasons.
            message.ChangedTeamSlots = new List<LobbyTeamSnapshot.TeamSlot>();
            // The list was just replaced, so any slots already on the message are dropped, and a
            // buffer with no tag 2 leaves an empty list.
            ICollection<LobbyTeamSnapshot.TeamSlot> __collectionField_2 = message.ChangedTeamSlots;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (LobbyTeamMemberPrefsChangedEvent.Result)fieldReader.ToInt32((ProtoFieldEncoding)1);
                        // The flag lets the check after the loop tell a missing R from an R that
                        // decoded to zero.
                        _msgField_1_found = true;
                        continue;
                    case 2:
                        ProtoBufferRef __arrayItemRef_2 = fieldReader.ToBytesRef();
                        // The slot is decoded straight from the shared buffer, using the start and
                        // length held by the reference.
                        __collectionField_2.Add(LobbyTeamSnapshot_TeamSlot_Serializer.Deserialize_Static(__arrayItemRef_2.Buffer, __arrayItemRef_2.Start, __arrayItemRef_2.Length));
                        continue;
                    case 127:
                    {
                        // The base fields are read into this same object, because Event_Serializer
                        // accepts this message as its own type.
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
            
            // Only R is required, so a buffer that holds only tag 127 or tag 2 entries still
            // throws.
            if (!_msgField_1_found)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberPrefsChangedEvent), 1, "R");
        }
        
        /// <summary>
        /// An empty or missing buffer is reported as a missing R rather than as an argument error.
        /// Otherwise start must lie inside the buffer and start+length must not pass its end. With
        /// a 10-byte buffer and start 4, length 7 gives 11 and throws for length, while length 6 is
        /// accepted.
        /// </summary>
        public static LobbyTeamMemberPrefsChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberPrefsChangedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start+length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            var message = new LobbyTeamMemberPrefsChangedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamMemberPrefsChangedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer goes down the zero-length path and so throws the missing-R exception; any
        /// other buffer is read in full.
        /// </summary>
        public LobbyTeamMemberPrefsChangedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// The explicit interface versions call the same static methods, so typed and untyped
        /// callers get the same results and exceptions.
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
