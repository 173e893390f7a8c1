/*
 * Converts a NotificationsFetchedEvent to and from protocol-buffer bytes. The writer emits the
 * base event fields, produced by Event_Serializer, under tag 127. It then always writes the result
 * code (tag 1) and the start sequence (tag 2), writes one tag-3 entry per notification, and writes
 * the three lobby status events (tags 11 to 13) only when they are set. The reader tracks the two
 * required tags in a bitmask and collects notifications in a local list. After the required checks
 * pass, that list is stored on the message as an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class NotificationsFetchedEvent_Serializer : IProtoSerializer<NotificationsFetchedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; every instance member delegates to a static method, so it carries no
        /// per-call state.
        /// </summary>
        public static readonly NotificationsFetchedEvent_Serializer Instance = new NotificationsFetchedEvent_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("4079fc21-1294-3fcd-8510-7663758db0a3");
        
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Null, so the MetaData and ReferenceMetaProviders properties report nothing for this
        /// message.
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
        public static byte[] Serialize_Static(NotificationsFetchedEvent message)
        {
            // The object-typed Serialize overloads also arrive here with a null reference, because
            // the cast does not reject null.
            if(message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // Base fields come first as one nested blob. R and StartNotificationSequence follow
            // unconditionally, even when they hold default values, so any output of this method
            // passes the reader's required-field check.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // Field Brivabex::NotificationsFetchedEvent._R
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.UnsignedInt32);
            // Field Brivabex::NotificationsFetchedEvent._StartNotificationSequence
            writer.WriteUInt64(2, message.StartNotificationSequence, ProtoFieldEncoding.Optimal64);
            // Field Brivabex::NotificationsFetchedEvent._Notifications
            if (message.Notifications != null)
            {
                // A null Notifications collection writes nothing for tag 3. Each element becomes a
                // separate tag-3 entry, so the reader rebuilds the sequence in stream order.
                foreach (var value in message.Notifications)
                {
                    // A null element aborts the whole call with ProtoNullValueException, and
                    // nothing is returned.
                    if(value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(3, NotificationQueueSnapshot_Notification_Serializer.Serialize_Static(value));
                }
            }
            // Field Brivabex::NotificationsFetchedEvent.LobbyApplicationStatusChanged
            if (message.LobbyApplicationStatusChanged != null)
            {
                // Tags 11 to 13 are optional nested events. On read, a missing tag leaves its
                // property as the new message holds it.
                writer.WriteBytes(11, LobbyApplicationStatusChangedEvent_Serializer.Serialize_Static(message.LobbyApplicationStatusChanged));
            }
            // Field Brivabex::NotificationsFetchedEvent.LobbyBattleStatusChanged
            if (message.LobbyBattleStatusChanged != null)
            {
                writer.WriteBytes(12, LobbyBattleStatusChangedEvent_Serializer.Serialize_Static(message.LobbyBattleStatusChanged));
            }
            // Field Brivabex::NotificationsFetchedEvent.LobbyTeamStatusChanged
            if (message.LobbyTeamStatusChanged != null)
            {
                writer.WriteBytes(13, LobbyTeamStatusChangedEvent_Serializer.Serialize_Static(message.LobbyTeamStatusChanged));
            }
            // Returns the accumulated bytes; the field order is base blob, 1, 2, repeated 3, then
            // 11 to 13.
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            // A wrongly typed argument fails here with InvalidCastException.
            return Serialize_Static((NotificationsFetchedEvent)message);
        }
        
        public byte[] Serialize(NotificationsFetchedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NotificationsFetchedEvent)message);
        }
        
        public static void DeserializeFields_Static(NotificationsFetchedEvent message, ProtoReader reader)
        {
            // Bit 0 tracks tag 1 (R) and bit 1 tracks tag 2 (StartNotificationSequence), so the
            // mask starts at 3.
            int __required_values = (1 << 0) | (1 << 1);
            // Field Brivabex::NotificationsFetchedEvent._Notifications
            ICollection<NotificationQueueSnapshot.Notification> __collection_Notifications = new List<NotificationQueueSnapshot.Notification>();
            // Notifications are gathered in the local list declared above, not on the message, and
            // are assigned only after the loop and the required checks.
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                // Field Brivabex::NotificationsFetchedEvent._R
                case 1:
                    // The value is read as an unsigned varint and cast to the Result enum. C#
                    // casts do not check membership, so a number with no named member still
                    // becomes that enum value.
                    message.R = (NotificationsFetchedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.UnsignedInt32);
                    __required_values = __required_values & ~(1 << 0);
                    break;
                // Field Brivabex::NotificationsFetchedEvent._StartNotificationSequence
                case 2:
                    // Optimal64 is used both here and in Serialize_Static; if one side's encoding
                    // changes, the other must change with it.
                    message.StartNotificationSequence = fieldReader.ToUInt64(ProtoFieldEncoding.Optimal64);
                    __required_values = __required_values & ~(1 << 1);
                    break;
                // Field Brivabex::NotificationsFetchedEvent._Notifications
                case 3:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // Each tag-3 entry is one notification. An exception from its serializer
                    // propagates out and ends the whole read.
                    var __value_Notifications = NotificationQueueSnapshot_Notification_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    __collection_Notifications.Add(__value_Notifications);
                    break;
                }
                // Field Brivabex::NotificationsFetchedEvent.LobbyApplicationStatusChanged
                case 11:
                    {
                        ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                        // If tag 11, 12 or 13 repeats, the last occurrence replaces the earlier
                        // ones.
                        message.LobbyApplicationStatusChanged = LobbyApplicationStatusChangedEvent_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    }
                    break;
                // Field Brivabex::NotificationsFetchedEvent.LobbyBattleStatusChanged
                case 12:
                    {
                        ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                        message.LobbyBattleStatusChanged = LobbyBattleStatusChangedEvent_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    }
                    break;
                // Field Brivabex::NotificationsFetchedEvent.LobbyTeamStatusChanged
                case 13:
                    {
                        ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                        message.LobbyTeamStatusChanged = LobbyTeamStatusChangedEvent_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    }
                    break;
                case 127:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // An empty base blob is skipped, so the base fields keep their initial values.
                    if(fieldBytesRef.Length > 0)
                    {
                        ProtoReader nestedReader = new ProtoReader(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                        // The nested reader covers only the blob's bytes, so Event_Serializer sees
                        // just the base fields while writing into this same message.
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, nestedReader);
                    }
                    break;
                }
                }
            }
            // Example: a stream with tags 1 and 3 clears only bit 0, which leaves 2; the second
            // check fires and names StartNotificationSequence. If both tags are missing, R is
            // reported first.
            if(__required_values != 0)
            {
                if((__required_values & (1 << 0)) != 0)
                    throw new ProtoMissingRequiredFieldException(typeof(NotificationsFetchedEvent), 1, "R");
                if((__required_values & (1 << 1)) != 0)
                    throw new ProtoMissingRequiredFieldException(typeof(NotificationsFetchedEvent), 2, "StartNotificationSequence");
            }
            // Reached only when both required tags were seen. With no tag-3 entries, the message
            // gets an empty array, never null.
            message.Notifications = __collection_Notifications.ToArray();
        }
        
        public static NotificationsFetchedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input is reported as missing R, the first required field, before any
            // range check runs.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(NotificationsFetchedEvent), 1, "R");;
            }
            // Example: with a 10-byte buffer, start 10 throws for start, and start 2 with length 9
            // throws for length because 2 + 9 exceeds 10.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if(length < 0 || (start + length) > buffer.Length) throw new ArgumentOutOfRangeException("length");
            NotificationsFetchedEvent message = new NotificationsFetchedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public NotificationsFetchedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public NotificationsFetchedEvent Deserialize(byte[] buffer)
        {
            // A null buffer is routed to the empty-input path and so raises the missing-R error.
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
