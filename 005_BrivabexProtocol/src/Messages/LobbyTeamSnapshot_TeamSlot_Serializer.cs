/*
 * Converts a LobbyTeamSnapshot.TeamSlot to and from bytes. Each slot carries five required tagged
 * fields: team and character preferences, a position order, a slot status and a user id.
 * Serialize_Static writes them in tag order, and the other Serialize members cast or forward to
 * it. Every Deserialize overload ends in Deserialize_Static. That method checks the buffer window,
 * creates an empty slot and hands a ProtoReader to DeserializeFields_Static.
 * DeserializeFields_Static assigns fields by tag and afterwards throws for the first one not seen.
 * The class keeps no per-instance state, so Instance and the static methods give identical
 * results.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using Brivabex.Protocol.Lobbies;
    public class LobbyTeamSnapshot_TeamSlot_Serializer : IProtoSerializer<LobbyTeamSnapshot.TeamSlot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared forwarding object for callers that go through IProtoSerializer or
        /// IProtoMetaProvider.
        /// </summary>
        public static readonly LobbyTeamSnapshot_TeamSlot_Serializer Instance = new LobbyTeamSnapshot_TeamSlot_Serializer();
        public static readonly Guid MetaId_Static = new Guid("302ef784-557c-3d82-ac1c-6a3d83b3a9bb");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        /// <summary>
        /// This field and ReferenceMetaProviders_Static are null from initialisation and never
        /// reassigned, so the properties that return them are always null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        public static byte[] Serialize_Static(LobbyTeamSnapshot.TeamSlot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            writer.WriteInt32(1, (int)message.BattleTeamPref, ProtoFieldEncoding.Variant);
            writer.WriteInt32(2, (int)message.BattleCharacterPref, ProtoFieldEncoding.Variant);
            writer.WriteUInt32(3, message.PositionOrder, ProtoFieldEncoding.Variant);
            // Status, like the two preferences, is written as the enum's int value with Variant
            // encoding. Case 4 below casts it back, so the tag and encoding must change together
            // on both sides.
            writer.WriteInt32(4, (int)message.Status, ProtoFieldEncoding.Variant);
            // UserId is the only FixedSize field in this message, and case 5 reads it with the
            // same encoding.
            writer.WriteUInt64(5, message.UserId, ProtoFieldEncoding.FixedSize);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamSnapshot.TeamSlot)message);
        }
        public byte[] Serialize(LobbyTeamSnapshot.TeamSlot message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// A wrongly typed object throws InvalidCastException at this cast. A null reaches
        /// Serialize_Static and throws ArgumentNullException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamSnapshot.TeamSlot)message);
        }
        public static void DeserializeFields_Static(LobbyTeamSnapshot.TeamSlot message, ProtoReader reader)
        {
            var missingBattleTeamPref = true;
            var missingBattleCharacterPref = true;
            var missingPositionOrder = true;
            var missingStatus = true;
            var missingUserId = true;
            // Matching is by tag, so buffer order does not matter. Tags other than 1 to 5 are
            // silently skipped, and a repeated tag overwrites the value read earlier.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1 :
                        message.BattleTeamPref = (BattleTeamPref)fieldReader.ToInt32(ProtoFieldEncoding.Variant) ;
                        missingBattleTeamPref = false;
                        break;
                    case 2 :
                        message.BattleCharacterPref = (BattleCharacterPref)fieldReader.ToInt32(ProtoFieldEncoding.Variant) ;
                        missingBattleCharacterPref = false;
                        break;
                    case 3 :
                        message.PositionOrder = fieldReader.ToUInt32(ProtoFieldEncoding.Variant) ;
                        missingPositionOrder = false;
                        break;
                    case 4 :
                        // Casting an int to TeamSlotStatus accepts any value, so an unnamed number
                        // is stored as is instead of raising an error. The two preference casts
                        // above work the same way.
                        message.Status = (LobbyTeamSnapshot.TeamSlotStatus)fieldReader.ToInt32(ProtoFieldEncoding.Variant) ;
                        missingStatus = false;
                        break;
                    case 5 :
                        message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSize) ;
                        missingUserId = false;
                        break;
                }
            }
            // Missing fields are checked in tag order, and only the first one is reported. For
            // example, a buffer with tags 1, 2 and 5 throws for Status (tag 4), and UserId is
            // never checked.
            if (missingBattleTeamPref)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamSnapshot.TeamSlot), 1, "BattleTeamPref");
            }
            if (missingBattleCharacterPref)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamSnapshot.TeamSlot), 2, "BattleCharacterPref");
            }
            if (missingPositionOrder)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamSnapshot.TeamSlot), 3, "PositionOrder");
            }
            if (missingStatus)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamSnapshot.TeamSlot), 4, "Status");
            }
            if (missingUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamSnapshot.TeamSlot), 5, "UserId");
            }
        }
        public static LobbyTeamSnapshot.TeamSlot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Input with nothing to read is reported as a missing BattleTeamPref, the same
            // exception as for a buffer without tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamSnapshot.TeamSlot), 1, "BattleTeamPref");
            }
            if (start < 0 ||start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Example: with a 12-byte buffer, start 5 and length 7 end exactly at 12 and pass.
            // Length 8 would end at 13 and throws for length.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new LobbyTeamSnapshot.TeamSlot();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public LobbyTeamSnapshot.TeamSlot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public LobbyTeamSnapshot.TeamSlot Deserialize(byte[] buffer)
        {
            // A null buffer becomes (null, 0, 0), which yields the missing-field exception instead
            // of a NullReferenceException on buffer.Length.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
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
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
