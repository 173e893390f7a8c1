/*
 * Converts a notification queue snapshot to and from tagged protobuf-style bytes. Serialize_Static
 * writes the base snapshot fields as a nested blob under tag 127, then the maximum sequence as
 * fixed64 under tag 2, then each notification as a nested message under tag 1. Deserialize_Static
 * checks the buffer bounds and passes a ProtoReader to DeserializeFields_Static. That method
 * merges tag 127 back into the same object through the base snapshot serializer. Every instance
 * and interface member forwards to these static methods, and each call builds its own writer or
 * reader, so Instance keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;


namespace Brivabex.Protocol.Messages {
public class NotificationQueueSnapshot_Serializer : IProtoSerializer<NotificationQueueSnapshot>, IProtoSerializer, IProtoMetaProvider {
    /// <summary>
    /// Shared object for callers that need the serializer interfaces; it only forwards to the
    /// static methods.
    /// </summary>
    public static readonly NotificationQueueSnapshot_Serializer Instance = new NotificationQueueSnapshot_Serializer();
    
    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("56b99309-68c6-3e45-8b32-3bcc6eff7d21");
    
    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;
    
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    /// <summary>
    /// Tag 127 is written first, so the base snapshot bytes come before this type's own fields. A
    /// null Notifications collection writes no tag 1 entries, but a null element inside it throws
    /// ProtoNullValueException.
    /// </summary>
    public static byte[] Serialize_Static(NotificationQueueSnapshot message) {
        if (message == null) {
            throw new ArgumentNullException("message");
        }
        var writer = new ProtoWriter();
        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Snapshot_Serializer.Serialize_Static(message));
        writer.WriteUInt64(2, message.MaxNotificationSequence, ProtoFieldEncoding.FIXED64);
        if (message.Notifications != null) {
            foreach (var item in message.Notifications) {
                if (item == null) {
                    throw new ProtoNullValueException();
                }
                writer.WriteBytes(1, NotificationQueueSnapshot_Notification_Serializer.Serialize_Static(item));
            }
        }
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(object message) =>
        Serialize_Static((NotificationQueueSnapshot)message);
    
    public byte[] Serialize(NotificationQueueSnapshot message) =>
        Serialize_Static(message);
    
    /// <summary>
    /// A non-null object of another type fails this cast with InvalidCastException. A null passes
    /// the cast and reaches the ArgumentNullException check.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message) =>
        Serialize_Static((NotificationQueueSnapshot)message);
    
    public static void DeserializeFields_Static(NotificationQueueSnapshot message, ProtoReader reader) {
        var hasMaxNotificationSequence = false;
        // The list is attached before reading starts, so a payload with no tag 1 fields still
        // yields an empty list, not null.
        message.Notifications = new List<NotificationQueueSnapshot.Notification>();
        var __deserializedNotifications = message.Notifications;
        foreach (var field in reader) {
            switch (field.Tag) {
                case 2: {
                    // If tag 2 appears more than once, the last value read wins.
                    message.MaxNotificationSequence = field.ToUInt64(ProtoFieldEncoding.FIXED64);
                    hasMaxNotificationSequence = true;
                    break;
                }
                case 1: {
                    var bytesRef = field.ToBytesRef();
                    __deserializedNotifications.Add(NotificationQueueSnapshot_Notification_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                    break;
                }
                case 127: {
                    var bytesRef = field.ToBytesRef();
                    // A zero-length base blob is skipped. Otherwise its fields are read into this
                    // same message object, not into a separate one.
                    if (bytesRef.Length > 0) {
                        var _reader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        Brivabex.Protocol.EventSourcing.Snapshot_Serializer.DeserializeFields_Static(message, _reader);
                    }
                    break;
                }
            }
        }
        if (!hasMaxNotificationSequence) {
            throw new ProtoMissingRequiredFieldException(typeof (NotificationQueueSnapshot), 2, "MaxNotificationSequence");
        }
    }
    
    public static NotificationQueueSnapshot Deserialize_Static(byte[] buffer, int start, int length) {
        // Null or empty input cannot contain the required tag 2, so it is reported as that field
        // missing rather than as an argument error.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new ProtoMissingRequiredFieldException(typeof (NotificationQueueSnapshot), 2, "MaxNotificationSequence");
        }
        if (start < 0 || start >= buffer.Length) {
            throw new ArgumentOutOfRangeException("start");
        }
        // Example: with a 10-byte buffer and start 4, length 6 ends exactly at 10 and passes,
        // while length 7 reaches 11 and throws.
        if (length < 0 || start + length > buffer.Length) {
            throw new ArgumentOutOfRangeException("length");
        }
        var message = new NotificationQueueSnapshot();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        return message;
    }
    
    public static object DeserializeObject_Static(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public NotificationQueueSnapshot Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    /// <summary>
    /// A null buffer is sent into the empty-input case, so it ends in
    /// ProtoMissingRequiredFieldException rather than ArgumentNullException.
    /// </summary>
    public NotificationQueueSnapshot Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
    
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    object IProtoSerializer.Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
}

}
