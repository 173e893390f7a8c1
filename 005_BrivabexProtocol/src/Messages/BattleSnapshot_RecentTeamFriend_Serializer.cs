/*
 * Converts a BattleSnapshot.RecentTeamFriend to and from a byte array through the ProtoSharp
 * writer and reader. Serialize_Static writes both properties as tagged fields, and every other
 * Serialize entry point casts or forwards to it. Every Deserialize overload goes through
 * Deserialize_Static. That method checks the buffer range, creates an empty message and lets
 * DeserializeFields_Static fill it, throwing if either tag is absent. The class holds no
 * per-instance state, so the shared Instance and the static methods behave the same.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;
    public class BattleSnapshot_RecentTeamFriend_Serializer : IProtoSerializer<BattleSnapshot.RecentTeamFriend>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared object for callers that need the interface types; every member on it forwards to
        /// a static method.
        /// </summary>
        public static readonly BattleSnapshot_RecentTeamFriend_Serializer Instance = new BattleSnapshot_RecentTeamFriend_Serializer();
        public static readonly Guid MetaId_Static = new Guid("f9fc1f21-2d2d-3680-83c3-a539de08f499");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        /// <summary>
        /// Both this field and ReferenceMetaProviders_Static are initialised to null and never
        /// assigned, so the IProtoMetaProvider properties always return null here.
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
        public static byte[] Serialize_Static(BattleSnapshot.RecentTeamFriend message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // Tags 1 and 2 must match the cases in DeserializeFields_Static, and each field must
            // use the same FixedSize encoding on both sides, or a round trip stops reproducing the
            // values.
            writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.FixedSize);
            writer.WriteInt64(2, message.LastBattleTime, ProtoFieldEncoding.FixedSize);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleSnapshot.RecentTeamFriend)message);
        }
        public byte[] Serialize(BattleSnapshot.RecentTeamFriend message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// A non-null argument of another type throws InvalidCastException here. A null argument
        /// passes the cast and reaches the ArgumentNullException check.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleSnapshot.RecentTeamFriend)message);
        }
        public static void DeserializeFields_Static(BattleSnapshot.RecentTeamFriend message, ProtoReader reader)
        {
            var missingUserId = true;
            var missingLastBattleTime = true;
            // Fields are matched by tag, so their order in the buffer does not matter. Unknown
            // tags fall through the switch and are ignored, and a repeated tag overwrites the
            // earlier value.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1 :
                        message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.FixedSize) ;
                        missingUserId = false;
                        break;
                    case 2 :
                        message.LastBattleTime = fieldReader.ToInt64(ProtoFieldEncoding.FixedSize) ;
                        missingLastBattleTime = false;
                        break;
                }
            }
            // The required checks run after the loop in tag order, so when both fields are absent
            // the exception names UserId.
            if (missingUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.RecentTeamFriend), 1, "UserId");
            }
            if (missingLastBattleTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.RecentTeamFriend), 2, "LastBattleTime");
            }
        }
        public static BattleSnapshot.RecentTeamFriend Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing tag 1. A caller therefore
            // sees the same exception it would get for a buffer that lacks UserId.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.RecentTeamFriend), 1, "UserId");
            }
            if (start < 0 ||start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Example: with a 10-byte buffer, start 4 and length 6 ends exactly at 10 and passes.
            // Length 7 would end at 11 and throws for length. Start 10 has already failed the
            // check above.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new BattleSnapshot.RecentTeamFriend();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public BattleSnapshot.RecentTeamFriend Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public BattleSnapshot.RecentTeamFriend Deserialize(byte[] buffer)
        {
            // A null buffer is passed on as (null, 0, 0). It then gets the missing-field exception
            // instead of a NullReferenceException from reading buffer.Length.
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
