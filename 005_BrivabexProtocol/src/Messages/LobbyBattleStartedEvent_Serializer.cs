/*
 * Serializes LobbyBattleStartedEvent to a tagged byte form and parses it back. The Event base data
 * rides under tag 127 and is handled by Event_Serializer. R (tag 1) is the only field that must be
 * present. LobbyUid (tag 2) is nested through LobbyUid_Serializer, and five nullable numbers (tags
 * 11 to 15) are written only when they have a value. Parsing makes a single order-independent pass
 * over the fields and then enforces R. All overloads end in the static Serialize_Static or
 * Deserialize_Static.
 */
namespace Brivabex.Protocol.Messages
{
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using System;

    public class LobbyBattleStartedEvent_Serializer : IProtoSerializer<LobbyBattleStartedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared stateless instance used through the generic and non-generic serializer
        /// interfaces.
        /// </summary>
        public static readonly LobbyBattleStartedEvent_Serializer Instance = new LobbyBattleStartedEvent_Serializer();

        #region MetaData
        public static readonly Guid MetaId_Static = new Guid("10fcc0ac-c75e-3448-863e-1564fff8b0a3");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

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
        #endregion

        #region Serialization API
        public static byte[] Serialize_Static(LobbyBattleStartedEvent message)
        {
            if (message == null) throw new System.ArgumentNullException("message");

            var writer = new ProtoWriter(); 
            // The base Event bytes go first under tag 127, well away from the field tags 1 to 15
            // used by this type.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is always emitted, because DeserializeFields_Static refuses input without tag 1.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VInt);
            // LobbyUid is encoded by its own serializer and stored as a nested byte field. A null
            // LobbyUid writes nothing.
            if (message.LobbyUid != null) writer.WriteBytes(2, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
            // The counts and season id are nullable. Each one is written only when it has a value,
            // and it is then cast to uint before encoding.
            if (message.SinglePlayCount != null) writer.WriteUInt32(11, (uint)message.SinglePlayCount, ProtoFieldEncoding.VInt);
            if (message.TeamPlayCount != null) writer.WriteUInt32(12, (uint)message.TeamPlayCount, ProtoFieldEncoding.VInt);
            if (message.LadderTournamentSeasonId != null) writer.WriteUInt32(13, (uint)message.LadderTournamentSeasonId, ProtoFieldEncoding.VInt);
            // The tier values are enums. Each is cast to int and written only when set; tags 14
            // and 15 share the same enum type.
            if (message.LadderTournamentSeasonTier != null) writer.WriteInt32(14, (int)message.LadderTournamentSeasonTier, ProtoFieldEncoding.VInt);
            if (message.LadderTournamentSeasonBestTier != null) writer.WriteInt32(15, (int)message.LadderTournamentSeasonBestTier, ProtoFieldEncoding.VInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyBattleStartedEvent)message);
        }

        public byte[] Serialize(LobbyBattleStartedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyBattleStartedEvent)message);
        }
        #endregion

        #region Deserialization API
        public static void DeserializeFields_Static(LobbyBattleStartedEvent message, ProtoReader reader)
        {
            var tag1Read = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // Optional tags that never appear leave their properties as the new instance
                    // has them. A tag that does appear always gives the property a value.
                    case 1: message.R = (LobbyBattleStartedEvent.Result)field.ToInt32(ProtoFieldEncoding.VInt); tag1Read = true; break;
                    case 2: 
                        // The nested bytes for tag 2 are handed to LobbyUid_Serializer as a
                        // buffer, start and length slice.
                        var q1 = field.ToBytesRef();
                        message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(q1.Buffer, q1.Start, q1.Length);
                        break;
                    case 11: message.SinglePlayCount = field.ToUInt32(ProtoFieldEncoding.VInt); break;
                    case 12: message.TeamPlayCount = field.ToUInt32(ProtoFieldEncoding.VInt); break;
                    case 13: message.LadderTournamentSeasonId = field.ToUInt32(ProtoFieldEncoding.VInt); break;
                    // The wire int is cast straight back to LadderTier, the same enum that was
                    // cast to int on write.
                    case 14: message.LadderTournamentSeasonTier = (Brivabex.Protocol.Users.LadderTier)field.ToInt32(ProtoFieldEncoding.VInt); break;
                    case 15: message.LadderTournamentSeasonBestTier = (Brivabex.Protocol.Users.LadderTier)field.ToInt32(ProtoFieldEncoding.VInt); break;
                    case 127: 
                        var q2 = field.ToBytesRef();
                        // An empty base payload is skipped instead of being parsed.
                        if (q2.Length > 0) {
                        
                        var r2 = new ProtoReader(q2.Buffer, q2.Start, q2.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, r2);
}
                        break;
                }
            }

            // R is the only required tag here. Tags 2 and 11 to 15 may all be absent without an
            // error.
            if (!tag1Read) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStartedEvent), 1, "R");
        }

        public static LobbyBattleStartedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // The null test comes first so that buffer.Length is never read on a null array. All
            // three empty cases report a missing R.
            bool n = buffer == null || buffer.Length == 0 || length == 0;

            if (n) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStartedEvent), 1, "R");

            // Example: for a 4-byte buffer, start must be between 0 and 3, and start + length must
            // not exceed 4.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");

            var newMessage = new LobbyBattleStartedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleStartedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleStartedEvent Deserialize(byte[] buffer)
        {
            // A null array becomes the zero-length call, so it fails in the same way as an empty
            // one.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
    }
}
