/*
 * Converts a ChangeLobbyTeamMemberPrefs.TeamSlot to and from bytes. The slot is written as four
 * required tagged fields: two enum preferences, a position order and a user id. Serialize_Static
 * is the single write path, and each Serialize overload forwards or casts into it. Reading runs
 * through Deserialize_Static. It validates the start/length window, creates an empty slot and has
 * DeserializeFields_Static assign each field it finds. Afterwards, any of the four tags that never
 * appeared raises ProtoMissingRequiredFieldException. There is no per-instance state, so Instance
 * and the static members are interchangeable.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using Brivabex.Protocol.Lobbies;
    public class ChangeLobbyTeamMemberPrefs_TeamSlot_Serializer : IProtoSerializer<ChangeLobbyTeamMemberPrefs.TeamSlot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance that only forwards to the static methods, for code that works through
        /// IProtoSerializer.
        /// </summary>
        public static readonly ChangeLobbyTeamMemberPrefs_TeamSlot_Serializer Instance = new ChangeLobbyTeamMemberPrefs_TeamSlot_Serializer();
        public static readonly Guid MetaId_Static = new Guid("df9962d3-3779-3ddc-8fab-e825e9e73525");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        /// <summary>
        /// Initialised to null together with ReferenceMetaProviders_Static and never changed, so
        /// the matching properties always return null.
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
        public static byte[] Serialize_Static(ChangeLobbyTeamMemberPrefs.TeamSlot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // The enum preferences go on the wire as their int values. The reader casts them back,
            // so the tag numbers and the Variant encoding here must stay in step with
            // DeserializeFields_Static.
            writer.WriteInt32(1, (int)message.BattleTeamPref, ProtoFieldEncoding.Variant);
            writer.WriteInt32(2, (int)message.BattleCharacterPref, ProtoFieldEncoding.Variant);
            writer.WriteUInt32(3, message.PositionOrder, ProtoFieldEncoding.Variant);
            // UserId uses FixedSize, unlike the three Variant fields above. The matching case 4
            // reads it with the same encoding.
            writer.WriteUInt64(4, message.UserId, ProtoFieldEncoding.FixedSize);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChangeLobbyTeamMemberPrefs.TeamSlot)message);
        }
        public byte[] Serialize(ChangeLobbyTeamMemberPrefs.TeamSlot message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// An object of another type throws InvalidCastException. A null passes the cast and is
        /// rejected by Serialize_Static with ArgumentNullException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChangeLobbyTeamMemberPrefs.TeamSlot)message);
        }
        public static void DeserializeFields_Static(ChangeLobbyTeamMemberPrefs.TeamSlot message, ProtoReader reader)
        {
            var missingBattleTeamPref = true;
            var missingBattleCharacterPref = true;
            var missingPositionOrder = true;
            var missingUserId = true;
            // Each field sets its value and clears its flag. Order in the buffer is irrelevant,
            // unmatched tags are skipped without error, and a repeated tag keeps the last value
            // read.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1 :
                        // The int-to-enum cast does not validate, so a number with no named
                        // BattleTeamPref member is stored as that raw value rather than rejected.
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
                        message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSize) ;
                        missingUserId = false;
                        break;
                }
            }
            // The checks run in tag order, so the first missing field by tag number is the one
            // reported. For example, a buffer holding only tag 4 fails on BattleTeamPref.
            if (missingBattleTeamPref)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChangeLobbyTeamMemberPrefs.TeamSlot), 1, "BattleTeamPref");
            }
            if (missingBattleCharacterPref)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChangeLobbyTeamMemberPrefs.TeamSlot), 2, "BattleCharacterPref");
            }
            if (missingPositionOrder)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChangeLobbyTeamMemberPrefs.TeamSlot), 3, "PositionOrder");
            }
            if (missingUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChangeLobbyTeamMemberPrefs.TeamSlot), 4, "UserId");
            }
        }
        public static ChangeLobbyTeamMemberPrefs.TeamSlot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // With no bytes to read, the error is the same as for a buffer missing tag 1, rather
            // than an argument exception.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChangeLobbyTeamMemberPrefs.TeamSlot), 1, "BattleTeamPref");
            }
            if (start < 0 ||start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Example: for an 8-byte buffer, start 2 with length 6 reaches exactly 8 and is
            // accepted. Length 7 reaches 9 and throws for length.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new ChangeLobbyTeamMemberPrefs.TeamSlot();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ChangeLobbyTeamMemberPrefs.TeamSlot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ChangeLobbyTeamMemberPrefs.TeamSlot Deserialize(byte[] buffer)
        {
            // Turning a null buffer into (null, 0, 0) avoids dereferencing buffer.Length and
            // yields the missing-field exception instead.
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
