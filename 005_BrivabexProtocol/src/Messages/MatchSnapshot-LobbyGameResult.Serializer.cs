/*
 * Converts a MatchSnapshot.LobbyGameResult to and from ProtoSharp's tagged format. All four of its
 * fields (BattleRoomId, LobbyUid, GameResult and Time) are required in both directions. On write,
 * the two value-typed fields are always emitted and the two references throw when null. On read,
 * one flag per field is set as it arrives, and any flag still unset after the loop raises
 * ProtoMissingRequiredFieldException naming that tag. MatchSnapshot_Serializer calls this class
 * for each item of its repeated field.
 */
using System;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class MatchSnapshot_LobbyGameResult_Serializer : IProtoSerializer<MatchSnapshot.LobbyGameResult>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance. All members forward to the static methods.
        /// </summary>
        public static readonly MatchSnapshot_LobbyGameResult_Serializer Instance = new MatchSnapshot_LobbyGameResult_Serializer();

        public static readonly Guid MetaId_Static = new Guid("2c743dd6-698d-3576-bb81-dbde4a63a18d");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// MetaData and ReferenceMetaProviders both return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes tags 1 to 4 in ascending order. Because the writer is local, an exception at
        /// either required reference discards anything already written.
        /// </summary>
        public static byte[] Serialize_Static(MatchSnapshot.LobbyGameResult message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // BattleRoomId is a value type, so it is written every time, including when it is
            // zero.
            writer.WriteUInt64(1, message.@BattleRoomId, ProtoFieldEncoding.Direct64);
            // LobbyUid must not be null. Field 1 is already in the writer at this point, but the
            // throw means no bytes are returned.
            if (message.@LobbyUid == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 2, "LobbyUid");
            }
            writer.WriteBytes(2, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.@LobbyUid));
            if (message.@GameResult == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 3, "GameResult");
            }
            writer.WriteBytes(3, Brivabex.Protocol.Battle.GameResult_Serializer.Serialize_Static(message.@GameResult));
            // Time is written as a signed 64-bit value, the same way it is read back in case 4.
            writer.WriteInt64(4, message.@Time, ProtoFieldEncoding.Direct64);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A null argument casts to null and hits the ArgumentNullException. An object of another
        /// type throws InvalidCastException at the cast.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((MatchSnapshot.LobbyGameResult)message);
        }

        public byte[] Serialize(MatchSnapshot.LobbyGameResult message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((MatchSnapshot.LobbyGameResult)message);
        }

        /// <summary>
        /// Each case stores its value and sets its flag. If a tag repeats, the last value wins, and
        /// unknown tags are ignored.
        /// </summary>
        public static void DeserializeFields_Static(MatchSnapshot.LobbyGameResult message, ProtoReader reader)
        {
            bool @match_hasBattleRoomId = false;
            bool @match_hasLobbyUid = false;
            bool @match_hasGameResult = false;
            bool @match_hasTime = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.@BattleRoomId = fieldReader.ToUInt64(ProtoFieldEncoding.Direct64);
                        @match_hasBattleRoomId = true;
                        break;
                    case 2:
                        do
                        {
                            // The nested value is decoded from a slice of the same buffer. A
                            // failure in the nested serializer propagates out of this method.
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                            @match_hasLobbyUid = true;
                        } while (false);
                        break;
                    case 3:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@GameResult = Brivabex.Protocol.Battle.GameResult_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                            @match_hasGameResult = true;
                        } while (false);
                        break;
                    case 4:
                        message.@Time = fieldReader.ToInt64(ProtoFieldEncoding.Direct64);
                        @match_hasTime = true;
                        break;
                }
            }
            // The checks run in tag order. When several fields are missing, the exception names
            // the lowest missing tag.
            if (!@match_hasBattleRoomId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 1, "BattleRoomId");
            }
            if (!@match_hasLobbyUid)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 2, "LobbyUid");
            }
            if (!@match_hasGameResult)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 3, "GameResult");
            }
            if (!@match_hasTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 4, "Time");
            }
        }

        /// <summary>
        /// Validates the buffer range before creating the message. For a 6-byte buffer, start 0
        /// with length 6 is accepted, and start 1 with length 6 fails the length check (7 &gt; 6).
        /// </summary>
        public static MatchSnapshot.LobbyGameResult Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold any field, so it is reported as the first required one,
            // BattleRoomId.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MatchSnapshot.LobbyGameResult), 1, "BattleRoomId");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            MatchSnapshot.LobbyGameResult message = new MatchSnapshot.LobbyGameResult();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MatchSnapshot.LobbyGameResult Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), which leads to the missing-field exception
        /// above.
        /// </summary>
        public MatchSnapshot.LobbyGameResult Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
