/*
 * Converts five message types between objects and a tagged binary encoding, one serializer class
 * per type, each with the same shape. Serialize_Static checks required reference fields and writes
 * each field under its numeric tag. Deserialize_Static validates the buffer slice and hands a
 * ProtoReader to DeserializeFields_Static, which fills a new message field by field and then
 * throws for the lowest-numbered required tag that never appeared. Nested values (rankings and
 * lobby identifiers, notification entries, a Dvm message and the base event part) travel as
 * length-delimited bytes produced and read back by other serializers. The instance members and
 * object-typed overloads only forward to the statics, so the shared Instance, either interface and
 * the statics give identical results.
 */
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Rankings;
using Dvm;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Encodes NotifyNewFinalRankings as two required fields: tag 1 carries the RankingsUid as
    /// nested bytes and tag 2 carries Rank as a variant-encoded unsigned integer.
    /// </summary>
    public class NotifyNewFinalRankings_Serializer : IProtoSerializer<NotifyNewFinalRankings>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer or IProtoMetaProvider object;
        /// the class has no instance fields, so every member on it reads only the static fields
        /// below.
        /// </summary>
        public static readonly NotifyNewFinalRankings_Serializer Instance = new NotifyNewFinalRankings_Serializer();

        /// <summary>
        /// Returns MetaId_Static, so every instance reports the same constant Guid.
        /// </summary>
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// Returns MetaData_Static, which this class initialises to null.
        /// </summary>
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        /// <summary>
        /// Returns ReferenceMetaProviders_Static, which this class initialises to null.
        /// </summary>
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        #region NotifyNewFinalRankings: static

        /// <summary>
        /// Constant identifier reported through MetaId; anything that looks this type up by its
        /// Guid depends on the exact value.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("5895a31e-02fd-3be4-a573-7d2c21a918a3");

        /// <summary>
        /// Both statics are left null, so MetaData and ReferenceMetaProviders return null for this
        /// type.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


        /// <summary>
        /// Writes tag 1 and then tag 2, so a successful result is never empty. A null message
        /// throws ArgumentNullException, and a null RankingsUid throws
        /// ProtoMissingRequiredFieldException before any bytes are returned.
        /// </summary>
        public static byte[] Serialize_Static(NotifyNewFinalRankings message)
        {
            //
            // Argument checking.
            if (message == null)
                throw new ArgumentNullException("message");

            //
            // Create writer.
            ProtoWriter writer = new ProtoWriter();

            //
            // Serialize fields.

            // Tag field #1 RankingsUid RankingsUid.
            if (message.RankingsUid == null)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyNewFinalRankings), 1, "RankingsUid");

            // RankingsUid is serialized by its own serializer and embedded as a byte field; the
            // read side reverses this through RankingsUid_Serializer.Deserialize_Static on the
            // same slice.
            writer.WriteBytes(1, Brivabex.Protocol.Rankings.RankingsUid_Serializer.Serialize_Static(message.RankingsUid));

            // Tag field #2 uint Rank.
            writer.WriteUInt32(2, message.Rank, ProtoFieldEncoding.Variant);

            // Return serialized message.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Fills an existing message from whatever slice the reader covers. Fields may arrive in
        /// any order. A tag that appears twice overwrites the earlier value, so the last occurrence
        /// wins.
        /// </summary>
        public static void DeserializeFields_Static(NotifyNewFinalRankings message, ProtoReader reader)
        {
            // Tracking required fields
            bool flag_1 = false;
            // One flag per required tag, set when that tag is seen, so missing fields can be
            // reported once the whole input has been read.
            bool flag_2 = false;

            //
            // Deserialize fields (as they come).
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // RankingsUid RankingsUid.
                        {
                            // ToBytesRef yields the field's buffer, start and length, and that
                            // slice is passed on to the nested deserializer.
                            var bytesRef = field.ToBytesRef();
                            message.RankingsUid = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);

                            flag_1 = true;
                            break;
                        }

                    case 2: // uint Rank.
                        {
                            // Rank must be read with the same Variant encoding it was written
                            // with; reading it with another encoding would misinterpret the stored
                            // bytes.
                            message.Rank = field.ToUInt32(ProtoFieldEncoding.Variant);

                            flag_2 = true;
                            break;
                        }

                    // Unknown tags are skipped, so input carrying extra fields still decodes into
                    // the known ones.
                    default:
                        {
                            // no-op.
                            break;
                        }
                }
            }

            //
            // Verify required fields have been deserialized.
            if (flag_1 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyNewFinalRankings), 1, "RankingsUid");

            // Checks run in tag order, so when both fields are absent the exception names tag 1,
            // RankingsUid.
            if (flag_2 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyNewFinalRankings), 2, "Rank");
        }

        /// <summary>
        /// Validates the slice and then decodes into a new message. A null or empty buffer, or a
        /// zero length, is reported as a missing RankingsUid rather than as an argument error,
        /// since any output of Serialize_Static holds at least tag 1.
        /// </summary>
        public static NotifyNewFinalRankings Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Validation.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyNewFinalRankings), 1, "RankingsUid");
            // start must index inside the buffer: with a 10-byte buffer, start 0 through 9 passes
            // and start 10 throws.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // The slice must end within the buffer: with a 10-byte buffer and start 4, a length of
            // up to 6 passes and a length of 7 throws.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            // Create message.
            var message = new NotifyNewFinalRankings();

            // Create reader.
            ProtoReader reader = new ProtoReader(buffer, start, length);

            // Deserialize message fields.
            DeserializeFields_Static(message, reader);

            //
            // Return message.
            return message;
        }
        #endregion
        #region NotifyNewFinalRankings: object

        /// <summary>
        /// Object-typed entry point. A non-null argument of another type throws
        /// InvalidCastException at the cast, while null passes the cast and then fails in
        /// Serialize_Static with ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((NotifyNewFinalRankings)message);
        }

        /// <summary>
        /// Generic interface member; forwards to Serialize_Static unchanged.
        /// </summary>
        public byte[] Serialize(NotifyNewFinalRankings message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit non-generic interface member; it casts the same way, and fails the same way, as
        /// SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NotifyNewFinalRankings)message);
        }

        /// <summary>
        /// Returns the decoded message typed as object; all validation comes from
        /// Deserialize_Static.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Generic slice overload; same rules as Deserialize_Static.
        /// </summary>
        public NotifyNewFinalRankings Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Whole-buffer overload. A null buffer is routed as (null, 0, 0), so it fails with the
        /// same missing-field exception as an empty buffer instead of reading buffer.Length on
        /// null.
        /// </summary>
        public NotifyNewFinalRankings Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Non-generic counterpart of the slice overload.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Non-generic counterpart of the whole-buffer overload, with the same null routing.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
    }

    /// <summary>
    /// Encodes NotifyBattleRoomStatusChange as nine required fields: an enum result, a nested
    /// LobbyUid, three fixed-width 64-bit identifiers, three strings and a 16-bit port.
    /// </summary>
    public class NotifyBattleRoomStatusChange_Serializer : IProtoSerializer<NotifyBattleRoomStatusChange>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; like the first serializer, it has no instance fields of its own.
        /// </summary>
        public static readonly NotifyBattleRoomStatusChange_Serializer Instance = new NotifyBattleRoomStatusChange_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        #region NotifyBattleRoomStatusChange: static

        /// <summary>
        /// Constant identifier returned by MetaId for this message type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("c423578f-985b-339f-9bf2-d7c8df0c0a36");

        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


        /// <summary>
        /// Null checks for LobbyUid, LoginToken, SceneName and ServerAddress run only when each
        /// field is reached, after earlier tags were already written. The writer is a local, so a
        /// throw discards the partial output and the caller receives nothing.
        /// </summary>
        public static byte[] Serialize_Static(NotifyBattleRoomStatusChange message)
        {
            //
            // Argument checking.
            if (message == null)
                throw new ArgumentNullException("message");

            //
            // Create writer.
            ProtoWriter writer = new ProtoWriter();

            //
            // Serialize fields.

            // Tag field #1 Brivabex.Protocol.Messages.NotifyBattleRoomStatusChange.Result R.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);

            // Tag field #2 LobbyUid LobbyUid.
            if (message.LobbyUid == null)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 2, "LobbyUid");

            // LobbyUid is embedded as nested bytes from LobbyUid_Serializer; the tag-2 case reads
            // it back through the matching Deserialize_Static.
            writer.WriteBytes(2, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));

            // Tag field #3 ulong ApplicationId.
            writer.WriteUInt64(3, message.ApplicationId, ProtoFieldEncoding.Fixed64);

            // Tag field #4 ulong BattleRoomId.
            writer.WriteUInt64(4, message.BattleRoomId, ProtoFieldEncoding.Fixed64);

            // Tag field #5 ulong ChatRoomId.
            writer.WriteUInt64(5, message.ChatRoomId, ProtoFieldEncoding.Fixed64);

            // Tag field #6 string LoginToken.
            if (message.LoginToken == null)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 6, "LoginToken");

            // Strings are length-prefixed. Only null is rejected, so an empty string passes the
            // check and is written as an empty field.
            writer.WriteString(6, message.LoginToken, ProtoFieldEncoding.LengthPrefixed);

            // Tag field #7 string SceneName.
            if (message.SceneName == null)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 7, "SceneName");

            writer.WriteString(7, message.SceneName, ProtoFieldEncoding.LengthPrefixed);

            // Tag field #8 string ServerAddress.
            if (message.ServerAddress == null)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 8, "ServerAddress");

            writer.WriteString(8, message.ServerAddress, ProtoFieldEncoding.LengthPrefixed);

            // Tag field #9 ushort ServerPort.
            writer.WriteInt32(9, (int)message.ServerPort, ProtoFieldEncoding.Variant);

            // Return serialized message.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Same decoding pattern as the other serializers: any field order, last duplicate wins,
        /// unknown tags are skipped, and all nine tags must be present.
        /// </summary>
        public static void DeserializeFields_Static(NotifyBattleRoomStatusChange message, ProtoReader reader)
        {
            // Tracking required fields
            bool flag_1 = false;
            // Nine flags, one per tag, since every field of this message is required.
            bool flag_2 = false;
            bool flag_3 = false;
            bool flag_4 = false;
            bool flag_5 = false;
            bool flag_6 = false;
            bool flag_7 = false;
            bool flag_8 = false;
            bool flag_9 = false;

            //
            // Deserialize fields (as they come).
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // Brivabex.Protocol.Messages.NotifyBattleRoomStatusChange.Result R.
                        {
                            // R is read as a plain int and cast to the enum without a range check,
                            // so a number with no named member still ends up in R as that number.
                            message.R = (NotifyBattleRoomStatusChange.Result)field.ToInt32(ProtoFieldEncoding.Variant);

                            flag_1 = true;
                            break;
                        }

                    case 2: // LobbyUid LobbyUid.
                        {
                            var bytesRef = field.ToBytesRef();
                            // Decodes the nested LobbyUid from the field's slice.
                            message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);

                            flag_2 = true;
                            break;
                        }

                    case 3: // ulong ApplicationId.
                        {
                            // ApplicationId, BattleRoomId and ChatRoomId all use Fixed64 on both
                            // sides. The encoding chosen here must stay the same as in
                            // Serialize_Static.
                            message.ApplicationId = field.ToUInt64(ProtoFieldEncoding.Fixed64);

                            flag_3 = true;
                            break;
                        }

                    case 4: // ulong BattleRoomId.
                        {
                            message.BattleRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed64);

                            flag_4 = true;
                            break;
                        }

                    case 5: // ulong ChatRoomId.
                        {
                            message.ChatRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed64);

                            flag_5 = true;
                            break;
                        }

                    case 6: // string LoginToken.
                        {
                            // LoginToken, SceneName and ServerAddress are each read back with the
                            // LengthPrefixed encoding used to write them.
                            message.LoginToken = field.ToString(ProtoFieldEncoding.LengthPrefixed);

                            flag_6 = true;
                            break;
                        }

                    case 7: // string SceneName.
                        {
                            message.SceneName = field.ToString(ProtoFieldEncoding.LengthPrefixed);

                            flag_7 = true;
                            break;
                        }

                    case 8: // string ServerAddress.
                        {
                            message.ServerAddress = field.ToString(ProtoFieldEncoding.LengthPrefixed);

                            flag_8 = true;
                            break;
                        }

                    case 9: // ushort ServerPort.
                        {
                            // ServerPort was written as its int value with variant encoding and is
                            // cast back to UInt16. Values produced by Serialize_Static are always
                            // 0 to 65535 and round-trip unchanged; for example, 7777 written comes
                            // back as 7777.
                            message.ServerPort = (UInt16)field.ToInt32(ProtoFieldEncoding.Variant);

                            flag_9 = true;
                            break;
                        }

                    default:
                        {
                            // no-op.
                            break;
                        }
                }
            }

            //
            // Verify required fields have been deserialized.
            if (flag_1 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 1, "R");

            // Checks run in tag order, so the exception names the lowest missing tag; if only tags
            // 4 and 8 are missing, it reports BattleRoomId.
            if (flag_2 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 2, "LobbyUid");

            if (flag_3 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 3, "ApplicationId");

            if (flag_4 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 4, "BattleRoomId");

            if (flag_5 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 5, "ChatRoomId");

            if (flag_6 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 6, "LoginToken");

            if (flag_7 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 7, "SceneName");

            if (flag_8 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 8, "ServerAddress");

            if (flag_9 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 9, "ServerPort");
        }

        /// <summary>
        /// Empty input is reported as missing R, tag 1, because Serialize_Static always writes it
        /// first.
        /// </summary>
        public static NotifyBattleRoomStatusChange Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Validation.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(NotifyBattleRoomStatusChange), 1, "R");
            // Same start and length range rules as
            // NotifyNewFinalRankings_Serializer.Deserialize_Static.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            // Create message.
            var message = new NotifyBattleRoomStatusChange();

            // Create reader.
            ProtoReader reader = new ProtoReader(buffer, start, length);

            // Deserialize message fields.
            DeserializeFields_Static(message, reader);

            //
            // Return message.
            return message;
        }
        #endregion
        #region NotifyBattleRoomStatusChange: object

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((NotifyBattleRoomStatusChange)message);
        }

        public byte[] Serialize(NotifyBattleRoomStatusChange message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NotifyBattleRoomStatusChange)message);
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public NotifyBattleRoomStatusChange Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer goes through (null, 0, 0) and fails as a missing R.
        /// </summary>
        public NotifyBattleRoomStatusChange Deserialize(byte[] buffer)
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

        /// <summary>
        /// Same null routing as the generic whole-buffer overload.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
    }

    /// <summary>
    /// Encodes an event type. Its own fields R, NotificationSequence and NotificationMessage are
    /// all required, and its base Event part is nested under tag 127.
    /// </summary>
    public class NotificationEnqueuedEvent_Serializer : IProtoSerializer<NotificationEnqueuedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; forwards to the statics like the other serializers.
        /// </summary>
        public static readonly NotificationEnqueuedEvent_Serializer Instance = new NotificationEnqueuedEvent_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        #region NotificationEnqueuedEvent: static

        public static readonly Guid MetaId_Static = new Guid("5d5902bf-0168-3b9e-9f53-2bc8c2815110");

        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


        /// <summary>
        /// Writes tag 127 first and then tags 1 to 3; the reader accepts them in any order. A null
        /// NotificationMessage throws after the base part and tags 1 and 2 have already been
        /// written to the discarded local writer.
        /// </summary>
        public static byte[] Serialize_Static(NotificationEnqueuedEvent message)
        {
            //
            // Argument checking.
            if (message == null)
                throw new ArgumentNullException("message");

            //
            // Create writer.
            ProtoWriter writer = new ProtoWriter();

            //
            // Serialize fields.

            // Tag field #127 Brivabex.Protocol.EventSourcing.Event [-] base.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));

            // Tag field #1 Brivabex.Protocol.Messages.NotificationEnqueuedEvent.Result R.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);

            // Tag field #2 ulong NotificationSequence.
            writer.WriteUInt64(2, message.NotificationSequence, ProtoFieldEncoding.Fixed64);

            // Tag field #3 Dvm.BasicMessage NotificationMessage.
            if (message.NotificationMessage == null)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationEnqueuedEvent), 3, "NotificationMessage");

            // NotificationMessage goes through the BasicMessageSerializer.Instance from Dvm rather
            // than a static method; the tag-3 case decodes it with the same instance.
            writer.WriteBytes(3, Dvm.BasicMessageSerializer.Instance.Serialize(message.NotificationMessage));

            // Return serialized message.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Fills both the derived fields and, through tag 127, the base Event fields on the same
        /// object. The base part has no flag, so input without tag 127 still decodes, and the base
        /// fields keep whatever values the constructor gave them.
        /// </summary>
        public static void DeserializeFields_Static(NotificationEnqueuedEvent message, ProtoReader reader)
        {
            // Tracking required fields
            bool flag_1 = false;
            bool flag_2 = false;
            bool flag_3 = false;

            //
            // Deserialize fields (as they come).
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // Brivabex.Protocol.Messages.NotificationEnqueuedEvent.Result R.
                        {
                            // Enum cast without a range check, as in the other R fields.
                            message.R = (NotificationEnqueuedEvent.Result)field.ToInt32(ProtoFieldEncoding.Variant);

                            flag_1 = true;
                            break;
                        }

                    case 2: // ulong NotificationSequence.
                        {
                            // NotificationSequence is read as Fixed64 to match how it is written.
                            message.NotificationSequence = field.ToUInt64(ProtoFieldEncoding.Fixed64);

                            flag_2 = true;
                            break;
                        }

                    case 3: // Dvm.BasicMessage NotificationMessage.
                        {
                            var bytesRef = field.ToBytesRef();
                            // Uses the same BasicMessageSerializer.Instance that wrote the nested
                            // message.
                            message.NotificationMessage = Dvm.BasicMessageSerializer.Instance.Deserialize(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);

                            flag_3 = true;
                            break;
                        }

                    case 127: // Brivabex.Protocol.EventSourcing.Event [-] base.
                        {
                            // A zero-length base part is skipped, so no inner reader is built over
                            // an empty slice.
                            var bytesRef = field.ToBytesRef();
                            if (bytesRef.Length > 0)
                            {
                                // A separate reader bounded to the nested slice ensures
                                // Event_Serializer sees only the base fields. Tags inside it
                                // belong to the base type and do not collide with the outer tags 1
                                // to 3.
                                var innerReader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                                // The cast to Event lets the base serializer write straight into
                                // this message object instead of creating another one.
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static((Brivabex.Protocol.EventSourcing.Event)message, innerReader);
                            }
                            break;
                        }

                    default:
                        {
                            // no-op.
                            break;
                        }
                }
            }

            //
            // Verify required fields have been deserialized.
            if (flag_1 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationEnqueuedEvent), 1, "R");

            // Tag order again decides which missing field is named first.
            if (flag_2 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationEnqueuedEvent), 2, "NotificationSequence");

            if (flag_3 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationEnqueuedEvent), 3, "NotificationMessage");
        }

        /// <summary>
        /// Empty input is reported as missing R, since Serialize_Static always writes tag 1.
        /// </summary>
        public static NotificationEnqueuedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Validation.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationEnqueuedEvent), 1, "R");
            // Same start and length range rules as the other serializers.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            // Create message.
            var message = new NotificationEnqueuedEvent();

            // Create reader.
            ProtoReader reader = new ProtoReader(buffer, start, length);

            // Deserialize message fields.
            DeserializeFields_Static(message, reader);

            //
            // Return message.
            return message;
        }
        #endregion
        #region NotificationEnqueuedEvent: object

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((NotificationEnqueuedEvent)message);
        }

        public byte[] Serialize(NotificationEnqueuedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NotificationEnqueuedEvent)message);
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public NotificationEnqueuedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is routed as (null, 0, 0) and fails as a missing R.
        /// </summary>
        public NotificationEnqueuedEvent Deserialize(byte[] buffer)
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
        #endregion
    }

    /// <summary>
    /// Same event layout as NotificationEnqueuedEvent_Serializer, with two required fields of its
    /// own, R and MaxNotificationSequence, plus the optional base part under tag 127.
    /// </summary>
    public class NotificationsExpiredEvent_Serializer : IProtoSerializer<NotificationsExpiredEvent>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly NotificationsExpiredEvent_Serializer Instance = new NotificationsExpiredEvent_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        #region NotificationsExpiredEvent: static

        /// <summary>
        /// Constant identifier returned by MetaId for this message type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("da4eae24-6800-3ca2-bf0f-14b5a411268c");

        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


        /// <summary>
        /// Always writes tags 127, 1 and 2, so the output is never empty. No reference fields are
        /// checked beyond the message itself.
        /// </summary>
        public static byte[] Serialize_Static(NotificationsExpiredEvent message)
        {
            //
            // Argument checking.
            if (message == null)
                throw new ArgumentNullException("message");

            //
            // Create writer.
            ProtoWriter writer = new ProtoWriter();

            //
            // Serialize fields.

            // Tag field #127 Brivabex.Protocol.EventSourcing.Event [-] base.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));

            // Tag field #1 Brivabex.Protocol.Messages.NotificationsExpiredEvent.Result R.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);

            // Tag field #2 ulong MaxNotificationSequence.
            writer.WriteUInt64(2, message.MaxNotificationSequence, ProtoFieldEncoding.Fixed64);

            // Return serialized message.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The base part under tag 127 is merged into the same object and has no flag; only tags 1
        /// and 2 are required.
        /// </summary>
        public static void DeserializeFields_Static(NotificationsExpiredEvent message, ProtoReader reader)
        {
            // Tracking required fields
            bool flag_1 = false;
            bool flag_2 = false;

            //
            // Deserialize fields (as they come).
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // Brivabex.Protocol.Messages.NotificationsExpiredEvent.Result R.
                        {
                            // Enum cast without a range check; unnamed numbers are kept as they
                            // are.
                            message.R = (NotificationsExpiredEvent.Result)field.ToInt32(ProtoFieldEncoding.Variant);

                            flag_1 = true;
                            break;
                        }

                    case 2: // ulong MaxNotificationSequence.
                        {
                            // MaxNotificationSequence is read as Fixed64, matching the writer.
                            message.MaxNotificationSequence = field.ToUInt64(ProtoFieldEncoding.Fixed64);

                            flag_2 = true;
                            break;
                        }

                    case 127: // Brivabex.Protocol.EventSourcing.Event [-] base.
                        {
                            var bytesRef = field.ToBytesRef();
                            // Same empty-base skip as in NotificationEnqueuedEvent_Serializer.
                            if (bytesRef.Length > 0)
                            {
                                var innerReader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                                // Base fields are written into this message through the Event cast
                                // rather than into a separate object.
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static((Brivabex.Protocol.EventSourcing.Event)message, innerReader);
                            }
                            break;
                        }

                    default:
                        {
                            // no-op.
                            break;
                        }
                }
            }

            //
            // Verify required fields have been deserialized.
            if (flag_1 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationsExpiredEvent), 1, "R");

            // With neither field present, the exception names R, because tag 1 is checked first.
            if (flag_2 == false)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationsExpiredEvent), 2, "MaxNotificationSequence");
        }

        /// <summary>
        /// Empty input is reported as missing R; start and length follow the same range rules as
        /// the other serializers.
        /// </summary>
        public static NotificationsExpiredEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Validation.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(NotificationsExpiredEvent), 1, "R");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            // Create message.
            var message = new NotificationsExpiredEvent();

            // Create reader.
            ProtoReader reader = new ProtoReader(buffer, start, length);

            // Deserialize message fields.
            DeserializeFields_Static(message, reader);

            //
            // Return message.
            return message;
        }
        #endregion
        #region NotificationsExpiredEvent: object

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((NotificationsExpiredEvent)message);
        }

        public byte[] Serialize(NotificationsExpiredEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((NotificationsExpiredEvent)message);
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public NotificationsExpiredEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the (null, 0, 0) path and fails as a missing R.
        /// </summary>
        public NotificationsExpiredEvent Deserialize(byte[] buffer)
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
        #endregion
    }

    /// <summary>
    /// Encodes QueryNotificationsAck: R and StartNotificationSequence are required, and
    /// Notifications is a repeated, optional field written as one tag-3 entry per element.
    /// </summary>
    public class QueryNotificationsAck_Serializer : IProtoSerializer<QueryNotificationsAck>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly QueryNotificationsAck_Serializer Instance = new QueryNotificationsAck_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        #region QueryNotificationsAck: static

        /// <summary>
        /// Constant identifier returned by MetaId for this message type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("202de62e-6fc5-3d3d-a16f-9d6f33a4d413");

        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


        /// <summary>
        /// Writes R and StartNotificationSequence every time and Notifications only when the
        /// collection is non-null. A null collection and an empty one therefore produce identical
        /// bytes.
        /// </summary>
        public static byte[] Serialize_Static(QueryNotificationsAck message)
        {
            //
            // Argument checking.
            if (message == null)
                throw new ArgumentNullException("message");

            //
            // Create writer.
            ProtoWriter writer = new ProtoWriter();

            //
            // Serialize fields.

            // Tag field #1 Brivabex.Protocol.Messages.QueryNotificationsAck.Result R.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);

            // Tag field #2 ulong StartNotificationSequence.
            writer.WriteUInt64(2, message.StartNotificationSequence, ProtoFieldEncoding.Fixed64);

            // Tag field #3 NotificationQueueSnapshot.Notification Notifications.
            if (message.Notifications != null)
            {
                // Each element becomes its own tag-3 field in enumeration order; three
                // notifications give three consecutive tag-3 entries, which the reader appends
                // back in that order.
                foreach (var item in message.Notifications)
                {
                    // A null element aborts the whole call with ProtoNullValueException, since the
                    // encoding has no way to represent a gap in the sequence.
                    if (item == null)
                        throw new ProtoNullValueException();

                    // Each element is serialized by
                    // NotificationQueueSnapshot_Notification_Serializer and embedded as nested
                    // bytes.
                    writer.WriteBytes(3, NotificationQueueSnapshot_Notification_Serializer.Serialize_Static(item));
                }
            }

            // Return serialized message.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Notifications is optional. Zero tag-3 fields yield an empty array, never null, so a
        /// message serialized with Notifications set to null reads back with an empty array.
        /// </summary>
        public static void DeserializeFields_Static(QueryNotificationsAck message, ProtoReader reader)
        {
            // Tracking required fields
            bool flag_1 = false;
            bool flag_2 = false;

            //
            // Deserialize fields (as they come).

            // Repeated fields bookkeeping.
            var list_Notifications = new List<NotificationQueueSnapshot.Notification>();

            // Tag-3 entries may be interleaved with other tags; each is appended to
            // list_Notifications as it arrives, so their relative order is kept while the final
            // count stays unknown until the reader is exhausted.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // Brivabex.Protocol.Messages.QueryNotificationsAck.Result R.
                        {
                            message.R = (QueryNotificationsAck.Result)field.ToInt32(ProtoFieldEncoding.Variant);

                            flag_1 = true;
                            break;
                        }

                    case 2: // ulong StartNotificationSequence.
                        {
                            message.StartNotificationSequence = field.ToUInt64(ProtoFieldEncoding.Fixed64);

                            flag_2 = true;
                            break;
                        }

                    case 3: // NotificationQueueSnapshot.Notification Notifications.
                        {
                            var bytesRef = field.ToBytesRef();
                            // Each entry's slice is decoded separately and appended. No flag is
                            // set here because the field is repeated and not required.
                            list_Notifications.Add(NotificationQueueSnapshot_Notification_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));

                            break;
                        }

                    default:
                        {
                            // no-op.
                            break;
                        }
                }
            }

            //
            // Verify required fields have been deserialized.
            if (flag_1 == false)
                throw new ProtoMissingRequiredFieldException(typeof(QueryNotificationsAck), 1, "R");

            // Only the two scalar fields are checked; the notification list never triggers a
            // missing-field exception.
            if (flag_2 == false)
                throw new ProtoMissingRequiredFieldException(typeof(QueryNotificationsAck), 2, "StartNotificationSequence");

            // Trim message fields.
            message.Notifications = list_Notifications.ToArray();
        }

        /// <summary>
        /// Empty input is reported as missing R, since any serialized ack contains tag 1. A payload
        /// holding only tags 1 and 2 decodes to an ack with an empty Notifications array.
        /// </summary>
        public static QueryNotificationsAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Validation.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(QueryNotificationsAck), 1, "R");
            // Same start and length range rules as the other serializers.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            // Create message.
            var message = new QueryNotificationsAck();

            // Create reader.
            ProtoReader reader = new ProtoReader(buffer, start, length);

            // Deserialize message fields.
            DeserializeFields_Static(message, reader);

            //
            // Return message.
            return message;
        }
        #endregion
        #region QueryNotificationsAck: object

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((QueryNotificationsAck)message);
        }

        public byte[] Serialize(QueryNotificationsAck message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryNotificationsAck)message);
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public QueryNotificationsAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the (null, 0, 0) path and fails as a missing R.
        /// </summary>
        public QueryNotificationsAck Deserialize(byte[] buffer)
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

        /// <summary>
        /// Non-generic whole-buffer overload with the same null routing as the generic one.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
    }
}
