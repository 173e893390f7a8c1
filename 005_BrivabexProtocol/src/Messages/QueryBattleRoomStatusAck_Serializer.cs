/*
 * Converts a QueryBattleRoomStatusAck to and from ProtoSharp bytes. Four fields are required: the
 * result code R (tag 1), the nested LobbyUid (tag 2), BattleRoomId (tag 3) and BattleRoomStatus
 * (tag 4). The chat room id, scene name, login token, server address, server port, nested battle
 * result and repeated player likes are written only when present. Nested values pass through
 * LobbyUid_Serializer, GameResult_Serializer and QueryBattleRoomStatusAck_PlayerLike_Serializer.
 * Reading accepts tags in any order, skips unknown ones and checks the required ones after the
 * stream ends.
 */
#pragma warning disable 1591
using System.Linq;

namespace Brivabex.Protocol.Messages
{
    public class QueryBattleRoomStatusAck_Serializer : ProtoSharp.IProtoSerializer<QueryBattleRoomStatusAck>, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// A shared instance. Its members keep no per-call state.
        /// </summary>
        public static readonly QueryBattleRoomStatusAck_Serializer Instance = new QueryBattleRoomStatusAck_Serializer();
        
        /// <summary>
        /// A fixed identifier returned by MetaId. No metadata bytes or referenced providers are
        /// supplied.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("0e79ebde-b1cd-3f11-a2c6-d0761d3a220a");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(QueryBattleRoomStatusAck message)
        {
            if (ReferenceEquals(message, null)) { throw new System.ArgumentNullException("message"); }

            var writer = new ProtoSharp.ProtoWriter();
            // Enums are written as their Int32 value with variable encoding. R and
            // BattleRoomStatus are value types, so they are written on every call.
            writer.WriteInt32(1, (System.Int32)message.R, ProtoSharp.ProtoFieldEncoding.Variable);
            // LobbyUid is the only required reference field and is rejected here when null. Every
            // other reference field is optional.
            if (message.LobbyUid == null) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryBattleRoomStatusAck), 2, "LobbyUid");
            }
            writer.WriteBytes(2, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
            writer.WriteUInt64(3, message.BattleRoomId, ProtoSharp.ProtoFieldEncoding.Fixed);
            writer.WriteInt32(4, (System.Int32)message.BattleRoomStatus, ProtoSharp.ProtoFieldEncoding.Variable);
            // Nullable and reference fields are left out entirely when absent, so a reader can
            // tell an unset field from a zero or empty one. An empty SceneName is written, while a
            // null one is not.
            if (message.ChatRoomId.HasValue)
            {
                writer.WriteUInt64(5, message.ChatRoomId.Value, ProtoSharp.ProtoFieldEncoding.Fixed);
            }
            if (!ReferenceEquals(message.SceneName, null))
            {
                writer.WriteString(6, message.SceneName, ProtoSharp.ProtoFieldEncoding.Delimited);
            }
            if (!ReferenceEquals(message.LoginToken, null))
            {
                writer.WriteString(7, message.LoginToken, ProtoSharp.ProtoFieldEncoding.Delimited);
            }
            if (!ReferenceEquals(message.ServerAddress, null))
            {
                // Tag numbers jump from 7 to 11 and from 12 to 21. This method produces no tags in
                // between, and the reader ignores any it meets.
                writer.WriteString(11, message.ServerAddress, ProtoSharp.ProtoFieldEncoding.Delimited);
            }
            if (message.ServerPort.HasValue)
            {
                // The port value is written as a plain Int32 with variable encoding.
                writer.WriteInt32(12, message.ServerPort.Value, ProtoSharp.ProtoFieldEncoding.Variable);
            }
            if (message.BattleResult != null)
            {
                writer.WriteBytes(21, Brivabex.Protocol.Battle.GameResult_Serializer.Serialize_Static(message.BattleResult));
            }
            // A null PlayerLikes writes nothing and is read back as an empty array.
            if (message.PlayerLikes != null)
            {
                foreach (var value in message.PlayerLikes)
                {
                    // One null entry aborts the whole write.
                    if (value == null) { throw new ProtoSharp.ProtoNullValueException(); }
                    // Each player like is serialized separately and embedded under tag 22, in list
                    // order.
                    writer.WriteBytes(22, QueryBattleRoomStatusAck_PlayerLike_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((QueryBattleRoomStatusAck)message);
        }
        
        public byte[] Serialize(QueryBattleRoomStatusAck message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryBattleRoomStatusAck)message);
        }

        public static void DeserializeFields_Static(QueryBattleRoomStatusAck message, ProtoSharp.ProtoReader reader)
        {
            // These flags track only the four required tags. Optional tags need no flag because
            // their absence is not an error.
            var hasRField = false;
            var hasLobbyUidField = false;
            var hasBattleRoomIdField = false;
            var hasBattleRoomStatusField = false;
            // Tag 22 may repeat, so entries collect here in stream order.
            var playerLikesCollection = new System.Collections.Generic.List<QueryBattleRoomStatusAck.PlayerLike>();

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // The integer is cast to the enum without checking that it names a defined
                        // member. An unknown code such as 99 arrives as an unnamed Result value,
                        // not an error.
                        message.R = (QueryBattleRoomStatusAck.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasRField = true;
                        break;

                    case 2:
                    {
                        var valueRef = fieldReader.ToBytesRef();
                        message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length);
                        hasLobbyUidField = true;
                        break;
                    }

                    case 3:
                        message.BattleRoomId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.Fixed);
                        hasBattleRoomIdField = true;
                        break;

                    case 4:
                        // The same unchecked enum cast as for R. An undefined status value passes
                        // through as is.
                        message.BattleRoomStatus = (BattleRoomSnapshot.RoomStatus)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasBattleRoomStatusField = true;
                        break;

                    case 5:
                        // When tag 5 is absent, ChatRoomId is left with whatever value the new
                        // message gave it.
                        message.ChatRoomId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.Fixed);
                        break;

                    case 6:
                        message.SceneName = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Delimited);
                        break;

                    case 7:
                        message.LoginToken = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Delimited);
                        break;

                    case 11:
                        message.ServerAddress = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Delimited);
                        break;

                    case 12:
                        // The port is read as Int32 and narrowed to UInt16. In an unchecked
                        // context, a wire value of 70000 becomes 70000 − 65536 = 4464, and −1
                        // becomes 65535.
                        message.ServerPort = (System.UInt16)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        break;

                    case 21:
                    {
                        var valueRef = fieldReader.ToBytesRef();
                        // A repeated tag 21 is fully deserialized each time, and the last
                        // occurrence replaces the earlier ones.
                        message.BattleResult = Brivabex.Protocol.Battle.GameResult_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length);
                        break;
                    }

                    case 22:
                    {
                        var valueRef = fieldReader.ToBytesRef();
                        // Each player like is deserialized from the reader's buffer by offset and
                        // length.
                        playerLikesCollection.Add(QueryBattleRoomStatusAck_PlayerLike_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length));
                        break;
                    }
                }
            }

            // The checks run in the order R, LobbyUid, BattleRoomId, BattleRoomStatus, so only the
            // first missing field is reported.
            if (!hasRField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryBattleRoomStatusAck), 1, "R"); }
            if (!hasLobbyUidField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryBattleRoomStatusAck), 2, "LobbyUid"); }
            if (!hasBattleRoomIdField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryBattleRoomStatusAck), 3, "BattleRoomId"); }
            if (!hasBattleRoomStatusField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryBattleRoomStatusAck), 4, "BattleRoomStatus"); }

            // Assigned only after the required checks pass. On failure, a message supplied by the
            // caller keeps its earlier list.
            message.PlayerLikes = playerLikesCollection.ToArray();
        }
        
        public static QueryBattleRoomStatusAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input is reported as a missing R, the first required tag.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryBattleRoomStatusAck), 1, "R"); }
            if (start < 0 || start >= buffer.Length) { throw new System.ArgumentOutOfRangeException("start"); }
            // start + length must not pass the buffer's end. For a 20-byte buffer, start 5 with
            // length 15 is accepted, while length 16 throws.
            if (length < 0 || start + length > buffer.Length) { throw new System.ArgumentOutOfRangeException("length"); }
            
            var message = new QueryBattleRoomStatusAck();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public QueryBattleRoomStatusAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public QueryBattleRoomStatusAck Deserialize(byte[] buffer)
        {
            // A null buffer is sent on with start and length 0, so the missing-R exception is
            // raised instead of a NullReferenceException.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
#pragma warning restore 1591
