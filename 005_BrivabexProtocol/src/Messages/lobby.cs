/*
 * Converts two lobby event messages to and from ProtoSharp's tag-numbered binary format. Both
 * messages are also serialized as Event. Serialization writes that Event part first, as a nested
 * byte block under tag 127 built by Event_Serializer, and then the message's own fields.
 * Deserialization sends a non-empty tag 127 block back through Event_Serializer into the same
 * object. Each class routes its instance, interface and object-typed methods into Serialize_Static
 * and Deserialize_Static, which checks the buffer range before DeserializeFields_Static walks the
 * fields and enforces the required ones at the end.
 */
using ProtoSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using _alias0_ = Brivabex.Protocol.EventSourcing;
using Inspection = ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for LobbyApplicationRemovedEvent; R (tag 1) and ApplicationId (tag 2) are both
    /// required.
    /// </summary>
    public class LobbyApplicationRemovedEvent_Serializer : IProtoSerializer<LobbyApplicationRemovedEvent>, IProtoSerializer, Inspection.IProtoMetaProvider
    {
        public static readonly LobbyApplicationRemovedEvent_Serializer Instance = new LobbyApplicationRemovedEvent_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0xc18e20fb,0xda8f,0x3d5e,0x80,0x3b,0x0b,0x29,0xd8,0xf1,0xc3,0xe2);
        public static readonly byte[] MetaData_Static = null;
        public static readonly Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        /// <summary>
        /// The Event block under tag 127 comes first, then R as the int value of its enum and
        /// ApplicationId as an unsigned 64-bit value; a null message is rejected before writing.
        /// </summary>
        public static byte[] Serialize_Static(LobbyApplicationRemovedEvent message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            var writer = new ProtoWriter();
            writer.WriteBytes(127, _alias0_.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.AsInt);
            writer.WriteUInt64(2, message.ApplicationId, ProtoFieldEncoding.AsUInt);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyApplicationRemovedEvent)message);
        }
        public byte[] Serialize(LobbyApplicationRemovedEvent message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyApplicationRemovedEvent)message);
        }
        /// <summary>
        /// Fields may come in any order and unknown tags are ignored. A repeated tag 1 or 2 keeps
        /// the last value, and the two flags record presence, because 0 is a valid value for either
        /// field.
        /// </summary>
        public static void DeserializeFields_Static(LobbyApplicationRemovedEvent message, ProtoReader reader)
        {
            var __F1 = false;
            var __F2 = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.R = (LobbyApplicationRemovedEvent.Result)field.ToInt32(ProtoFieldEncoding.AsInt);
                        __F1 = true;
                        break;
                    case 2:
                        message.ApplicationId = field.ToUInt64(ProtoFieldEncoding.AsUInt);
                        __F2 = true;
                        break;
                    case 127:
                        var _ref127 = field.ToBytesRef();
                        // A zero-length Event block is skipped, leaving the Event fields at their
                        // defaults; otherwise the Event serializer reads its own slice and writes
                        // into this message.
                        if (_ref127.Length > 0)
                        {
                            var _r127 = new ProtoReader(_ref127.Buffer, _ref127.Start, _ref127.Length);
                            _alias0_.Event_Serializer.DeserializeFields_Static(message, _r127);
                        }
                        break;
                }
            }
            // The checks run after the loop in tag order, so a message missing both fields reports
            // R.
            if (!__F1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationRemovedEvent), 1, "R");
            }
            if (!__F2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationRemovedEvent), 2, "ApplicationId");
            }
        }
        /// <summary>
        /// Null, empty or zero-length input is reported as missing R. For the rest, start must fall
        /// inside the buffer and start + length must not pass its end.
        /// </summary>
        public static LobbyApplicationRemovedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationRemovedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException(nameof(length));
            var message = new LobbyApplicationRemovedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public LobbyApplicationRemovedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null array is forwarded as (null, 0, 0) and so ends in the missing-R exception.
        /// </summary>
        public LobbyApplicationRemovedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Serializer for LobbyApplicationsExpiredEvent. Only R (tag 1) is required; Applications is an
    /// optional packed list of unsigned 64-bit ids under tag 2.
    /// </summary>
    public class LobbyApplicationsExpiredEvent_Serializer : IProtoSerializer<LobbyApplicationsExpiredEvent>, IProtoSerializer, Inspection.IProtoMetaProvider
    {
        public static readonly LobbyApplicationsExpiredEvent_Serializer Instance = new LobbyApplicationsExpiredEvent_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0x5aee72ca,0xb969,0x3c47,0x8a,0x22,0xd5,0xc5,0x79,0x17,0xb2,0x42);
        public static readonly byte[] MetaData_Static = null;
        public static readonly Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        public static byte[] Serialize_Static(LobbyApplicationsExpiredEvent message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            var writer = new ProtoWriter();
            writer.WriteBytes(127, _alias0_.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.AsInt);
            // A null list writes no tag 2, and reading that buffer back gives an empty list rather
            // than null.
            if (message.Applications != null)
                writer.WritePackedUInt64s(2, message.Applications, ProtoFieldEncoding.AsUInt);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyApplicationsExpiredEvent)message);
        }
        public byte[] Serialize(LobbyApplicationsExpiredEvent message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyApplicationsExpiredEvent)message);
        }
        public static void DeserializeFields_Static(LobbyApplicationsExpiredEvent message, ProtoReader reader)
        {
            var __F1 = false;
            // Applications is replaced with a fresh list before reading, so any list already on
            // the message is discarded and an absent tag 2 leaves it empty.
            message.Applications = new List<ulong>();
            var __F2_ = (ICollection<ulong>)message.Applications;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.R = (LobbyApplicationsExpiredEvent.Result)field.ToInt32(ProtoFieldEncoding.AsInt);
                        __F1 = true;
                        break;
                    case 2:
                        // Several tag 2 entries are appended in order rather than replacing one
                        // another: packed entries holding 3 ids and then 2 ids give a list of 5.
                        foreach (var _item in field.ToPackedUInt64s(ProtoFieldEncoding.AsUInt))
                        {
                            __F2_.Add(_item);
                        }
                        break;
                    case 127:
                        var _ref127 = field.ToBytesRef();
                        if (_ref127.Length > 0)
                        {
                            var _r127 = new ProtoReader(_ref127.Buffer, _ref127.Start, _ref127.Length);
                            _alias0_.Event_Serializer.DeserializeFields_Static(message, _r127);
                        }
                        break;
                }
            }
            // Applications has no presence flag, so an event with no expired ids is still valid.
            if (!__F1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationsExpiredEvent), 1, "R");
            }
        }
        /// <summary>
        /// Same input checks as LobbyApplicationRemovedEvent_Serializer; empty input is reported as
        /// missing R.
        /// </summary>
        public static LobbyApplicationsExpiredEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationsExpiredEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException(nameof(length));
            var message = new LobbyApplicationsExpiredEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public LobbyApplicationsExpiredEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null array is forwarded as (null, 0, 0) and ends in the missing-R exception rather
        /// than an ArgumentNullException.
        /// </summary>
        public LobbyApplicationsExpiredEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
