/*
 * Converts three lobby match events to and from a tagged binary wire format with the ProtoSharp
 * writer and reader. Each Serialize_Static first nests the fields handled by Event_Serializer
 * under tag 127 as one length-delimited payload, then writes its own numbered fields. Reading
 * walks the tagged fields in whatever order they arrive and hands tag 127 back to
 * Event_Serializer, checking required fields only once the whole buffer is consumed. Each
 * serializer has a shared static Instance, and its instance and object-typed wrappers all route to
 * the same static Serialize_Static and Deserialize_Static pair.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.LobbyTeams;
using ProtoSharp;
using ProtoSharp.Extensions;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for the match-created event; tags 1 (R) and 5 (MatchId) are required on read, and
    /// every other tag is optional.
    /// </summary>
    public class LobbyMatchCreatedEvent_Serializer : IProtoSerializer<LobbyMatchCreatedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared stateless instance; every member forwards to static methods, so this one object
        /// can serve all callers.
        /// </summary>
        public static readonly LobbyMatchCreatedEvent_Serializer Instance = new LobbyMatchCreatedEvent_Serializer();
        /// <summary>
        /// Fixed identifier reported through IProtoMetaProvider.MetaId; it must stay constant so
        /// the message type is recognised the same way across builds.
        /// </summary>
        public static readonly Guid MetaId_Static = new System.Guid("aaffc8e2-b323-319d-b16f-c4ae5ad3dd55");
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// No inspection metadata and no referenced meta providers are supplied, so both properties
        /// return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// Writes the event fields first, then the event's own tags, and returns the finished
        /// buffer; a null message throws ArgumentNullException before anything is written.
        /// </summary>
        public static byte[] Serialize_Static(LobbyMatchCreatedEvent message)
        {
            if (message == null)
                throw new System.ArgumentNullException("message");
            var writer = new ProtoWriter();
            // The shared event fields become one nested byte payload, so the reader can feed them
            // to Event_Serializer through a separate ProtoReader.
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R is non-nullable and is always written, even at its default value, because the
            // reader rejects a buffer without tag 1.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            // A null Applications array writes nothing; a non-null array is written as one packed
            // run of fixed-width 64-bit values under tag 2.
            if (message.Applications != null)
                writer.WritePackedUInt64s(2, message.Applications, ProtoFieldEncoding.Fixed);
            if (message.HumanPlayers != null)
                foreach (var messageHumanPlayer in message.HumanPlayers)
                {
                    // A null entry inside the list cannot be encoded and aborts the whole call
                    // with ProtoNullValueException, leaving no partial result.
                    if (messageHumanPlayer == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(3, BattleRoomSnapshot_HumanPlayer_Serializer.Serialize_Static(messageHumanPlayer));
                }
            if (message.AIPlayers != null)
                foreach (var messageAIPlayer in message.AIPlayers)
                {
                    if (messageAIPlayer == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(4, BattleRoomSnapshot_AIPlayer_Serializer.Serialize_Static(messageAIPlayer));
                }
            // MatchId is always written as a fixed 64-bit value, because the reader requires tag
            // 5.
            writer.WriteUInt64(5, message.MatchId, ProtoFieldEncoding.Fixed);
            // Optional enums are omitted when null; when present they are narrowed to byte and
            // written as a varint.
            if (message.BattleGameplay.HasValue)
                writer.WriteInt32(6, (byte)message.BattleGameplay.Value, ProtoFieldEncoding.VarInt);
            if (message.BattleRoomSize.HasValue)
                writer.WriteInt32(7, (byte)message.BattleRoomSize.Value, ProtoFieldEncoding.VarInt);
            // BattleFlags is written as a full int rather than a byte, so flag bits above the low
            // eight survive.
            if (message.BattleFlags.HasValue)
                writer.WriteInt32(8, (int)message.BattleFlags.Value, ProtoFieldEncoding.VarInt);
            // A null Scene is simply left out; on read it then stays at whatever the new message
            // holds.
            if (message.Scene != null)
                writer.WriteString(9, message.Scene, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }
        /// <summary>
        /// Object-typed entry points cast directly, so passing any other type throws
        /// InvalidCastException before serialization starts.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyMatchCreatedEvent)message); }
        public byte[] Serialize(LobbyMatchCreatedEvent message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyMatchCreatedEvent)message); }
        /// <summary>
        /// Fills an existing message from the reader; tags the switch does not list are passed
        /// over, so buffers carrying unlisted tags still parse.
        /// </summary>
        public static void DeserializeFields_Static(LobbyMatchCreatedEvent message, ProtoSharp.ProtoReader reader)
        {
            bool read_R = false;
            // Repeated player entries are collected here because tags 3 and 4 may occur any number
            // of times and in any position.
            ICollection<BattleRoomSnapshot.HumanPlayer> tmp_HumanPlayers = new List<BattleRoomSnapshot.HumanPlayer>();
            ICollection<BattleRoomSnapshot.AIPlayer> tmp_AIPlayers = new List<BattleRoomSnapshot.AIPlayer>();
            bool read_MatchId = false;
            foreach (var fr in reader)
            {
                switch (fr.Tag)
                {
                    case 1:
                        message.R = (LobbyMatchCreatedEvent.Result)fr.ToInt32(ProtoFieldEncoding.VarInt);
                        read_R = true;
                        break;
                    case 2:
                        // Each tag 2 occurrence replaces Applications with a new array, so if the
                        // tag appears twice only the last run is kept.
                        message.Applications = fr.ToPackedUInt64s(ProtoFieldEncoding.Fixed).ToArray();
                        break;
                    case 3:
                        {
                            var bufref = fr.ToBytesRef();
                            // Each tag 3 occurrence holds one complete player message, decoded
                            // from its slice of the shared buffer without copying it out first.
                            tmp_HumanPlayers.Add(BattleRoomSnapshot_HumanPlayer_Serializer.Deserialize_Static(bufref.Buffer, bufref.Start, bufref.Length));
                        }
                        break;
                    case 4:
                        {
                            var bufref = fr.ToBytesRef();
                            tmp_AIPlayers.Add(BattleRoomSnapshot_AIPlayer_Serializer.Deserialize_Static(bufref.Buffer, bufref.Start, bufref.Length));
                        }
                        break;
                    case 5:
                        message.MatchId = fr.ToUInt64(ProtoFieldEncoding.Fixed);
                        read_MatchId = true;
                        break;
                    case 6:
                        // The varint is truncated to a byte before the enum cast, so a wire value
                        // of 300 arrives as 44.
                        message.BattleGameplay = (Brivabex.Protocol.Battle.BattleGameplay?)(byte)fr.ToInt32(ProtoFieldEncoding.VarInt);
                        break;
                    case 7:
                        message.BattleRoomSize = (Brivabex.Protocol.Battle.BattleRoomSize?)(byte)fr.ToInt32(ProtoFieldEncoding.VarInt);
                        break;
                    case 8:
                        message.BattleFlags = (Brivabex.Protocol.Battle.BattleFlags?)fr.ToInt32(ProtoFieldEncoding.VarInt);
                        break;
                    case 9:
                        message.Scene = fr.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    case 127:
                        {
                            var bufref = fr.ToBytesRef();
                            // An empty event payload is skipped, leaving the shared event fields
                            // at the values the new message already has.
                            if (bufref.Length > 0)
                            {
                                var newReader = new ProtoReader(bufref.Buffer, bufref.Start, bufref.Length);
                                Event_Serializer.DeserializeFields_Static(message, newReader);
                            }
                        }
                        break;
                }
            }
            // Required tags are checked only after the loop, so the message may already be partly
            // filled when this throws.
            if (!read_R)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchCreatedEvent), 1, "R");
            // With no player tags present, both lists become empty arrays rather than null.
            message.HumanPlayers = tmp_HumanPlayers.ToArray();
            message.AIPlayers = tmp_AIPlayers.ToArray();
            if (!read_MatchId)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchCreatedEvent), 5, "MatchId");
        }
        /// <summary>
        /// Validates the buffer slice before parsing; for example buffer length 10, start 4, length
        /// 7 gives 11 &gt; 10 and throws for length.
        /// </summary>
        public static LobbyMatchCreatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input cannot hold tag 1, so it is reported as missing R rather than
            // as a bad argument.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchCreatedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var newMessage = new LobbyMatchCreatedEvent();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public LobbyMatchCreatedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is routed to the static method with length 0, which then throws the
        /// missing-R exception.
        /// </summary>
        public LobbyMatchCreatedEvent Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Serializer for the match-completed event; R (tag 1) and MatchId (tag 2) are required and
    /// BattleRoomId (tag 3) is optional.
    /// </summary>
    public class LobbyMatchCompletedEvent_Serializer : IProtoSerializer<LobbyMatchCompletedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly LobbyMatchCompletedEvent_Serializer Instance = new LobbyMatchCompletedEvent_Serializer();
        public static readonly Guid MetaId_Static = new System.Guid("09974078-6888-3adf-a793-58c820bec5c8");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(LobbyMatchCompletedEvent message)
        {
            if (message == null)
                throw new System.ArgumentNullException("message");
            var writer = new ProtoWriter();
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R and MatchId are written unconditionally; BattleRoomId only when it has a value.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            writer.WriteUInt64(2, message.MatchId, ProtoFieldEncoding.Fixed);
            if (message.BattleRoomId.HasValue)
                writer.WriteUInt64(3, message.BattleRoomId.Value, ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyMatchCompletedEvent)message); }
        public byte[] Serialize(LobbyMatchCompletedEvent message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyMatchCompletedEvent)message); }
        public static void DeserializeFields_Static(LobbyMatchCompletedEvent message, ProtoSharp.ProtoReader reader)
        {
            bool read_R = false;
            bool read_MatchId = false;
            foreach (var fr in reader)
            {
                switch (fr.Tag)
                {
                    case 1:
                        message.R = (LobbyMatchCompletedEvent.Result)fr.ToInt32(ProtoFieldEncoding.VarInt);
                        read_R = true;
                        break;
                    case 2:
                        message.MatchId = fr.ToUInt64(ProtoFieldEncoding.Fixed);
                        read_MatchId = true;
                        break;
                    case 3:
                        // Reading tag 3 sets BattleRoomId; without it the property keeps the new
                        // message's value.
                        message.BattleRoomId = fr.ToUInt64(ProtoFieldEncoding.Fixed);
                        break;
                    case 127:
                        {
                            var bufref = fr.ToBytesRef();
                            if (bufref.Length > 0)
                            {
                                var newReader = new ProtoReader(bufref.Buffer, bufref.Start, bufref.Length);
                                Event_Serializer.DeserializeFields_Static(message, newReader);
                            }
                        }
                        break;
                }
            }
            // Both required tags are checked after every field has been read, R first, so a buffer
            // missing both reports R.
            if (!read_R)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchCompletedEvent), 1, "R");
            if (!read_MatchId)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchCompletedEvent), 2, "MatchId");
        }
        public static LobbyMatchCompletedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input is reported as a missing R, the first required field.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchCompletedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var newMessage = new LobbyMatchCompletedEvent();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public LobbyMatchCompletedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public LobbyMatchCompletedEvent Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Serializer for the matches-expired event; only R (tag 1) is required, and Matches (tag 2) is
    /// an optional packed list of 64-bit ids.
    /// </summary>
    public class LobbyMatchesExpiredEvent_Serializer : IProtoSerializer<LobbyMatchesExpiredEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly LobbyMatchesExpiredEvent_Serializer Instance = new LobbyMatchesExpiredEvent_Serializer();
        public static readonly Guid MetaId_Static = new System.Guid("a7391360-ac0b-341c-91a6-8c033686c75f");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(LobbyMatchesExpiredEvent message)
        {
            if (message == null)
                throw new System.ArgumentNullException("message");
            var writer = new ProtoWriter();
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            // A null Matches list is omitted on write; on read it comes back as an empty list, not
            // null.
            if (message.Matches != null)
                writer.WritePackedUInt64s(2, message.Matches, ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyMatchesExpiredEvent)message); }
        public byte[] Serialize(LobbyMatchesExpiredEvent message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyMatchesExpiredEvent)message); }
        public static void DeserializeFields_Static(LobbyMatchesExpiredEvent message, ProtoSharp.ProtoReader reader)
        {
            bool read_R = false;
            // A fresh list is assigned before reading, so earlier contents of Matches are
            // discarded even when the buffer carries no tag 2.
            message.Matches = new List<ulong>();
            ICollection<ulong> add_Matches = message.Matches;
            foreach (var fr in reader)
            {
                switch (fr.Tag)
                {
                    case 1:
                        message.R = (LobbyMatchesExpiredEvent.Result)fr.ToInt32(ProtoFieldEncoding.VarInt);
                        read_R = true;
                        break;
                    case 2:
                        // Unlike Applications in the created event, repeated tag 2 runs are
                        // appended rather than replaced; runs [1,2] and [3] yield [1,2,3].
                        foreach (var nsv in fr.ToPackedUInt64s(ProtoFieldEncoding.Fixed))
                            add_Matches.Add(nsv);
                        break;
                    case 127:
                        {
                            var bufref = fr.ToBytesRef();
                            if (bufref.Length > 0)
                            {
                                var newReader = new ProtoReader(bufref.Buffer, bufref.Start, bufref.Length);
                                Event_Serializer.DeserializeFields_Static(message, newReader);
                            }
                        }
                        break;
                }
            }
            // Only R is required; an event with no expired matches is still valid.
            if (!read_R)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchesExpiredEvent), 1, "R");
        }
        public static LobbyMatchesExpiredEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Start must point inside the buffer, and start plus length must not run past its end.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyMatchesExpiredEvent), 1, "R");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var newMessage = new LobbyMatchesExpiredEvent();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public LobbyMatchesExpiredEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public LobbyMatchesExpiredEvent Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
