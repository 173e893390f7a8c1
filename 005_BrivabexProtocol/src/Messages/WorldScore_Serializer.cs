/*
 * Converts WorldScore, a RankingUid with a Score, to tagged bytes and back. There is no tag-127
 * base part. Both fields are required: serializing throws if RankingUid is null, and deserializing
 * throws if tag 1 or tag 2 never arrives. RankingUid is nested through RankingsUid_Serializer, and
 * Score is encoded with ZInt on both sides. All entry points forward to the static
 * Serialize_Static and Deserialize_Static.
 */
namespace Brivabex.Protocol.Messages
{
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using Brivabex.Protocol.Rankings;
    using System;

    public class WorldScore_Serializer : IProtoSerializer<WorldScore>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; it has no state, because every member forwards to a static method.
        /// </summary>
        public static readonly WorldScore_Serializer Instance = new WorldScore_Serializer();

        #region MetaData
        public static readonly Guid MetaId_Static = new Guid("c271838e-b6a2-3271-ba55-752b6bd8c1d9");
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
        public static byte[] Serialize_Static(WorldScore message)
        {
            if (message == null) throw new System.ArgumentNullException("message");

            var writer = new ProtoWriter(); 
            // The required RankingUid is checked before anything is written, so a missing value
            // produces no partial output.
            if (message.RankingUid == null) throw new ProtoMissingRequiredFieldException(typeof(WorldScore), 1, "RankingUid");
            // The RankingUid bytes come from its own serializer and are stored as a nested field
            // under tag 1.
            writer.WriteBytes(1, RankingsUid_Serializer.Serialize_Static(message.RankingUid));
            // Score is always written with ZInt. The reader in case 2 decodes it with the same
            // encoding, and the two must stay paired.
            writer.WriteInt32(2, message.Score, ProtoFieldEncoding.ZInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((WorldScore)message);
        }

        public byte[] Serialize(WorldScore message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // A non-WorldScore object fails the cast with InvalidCastException. A null object
            // reaches Serialize_Static as null and throws ArgumentNullException.
            return Serialize_Static((WorldScore)message);
        }
        #endregion

        #region Deserialization API
        public static void DeserializeFields_Static(WorldScore message, ProtoReader reader)
        {
            // Both tags are required, and each flag records that its tag was seen at least once.
            var tag1Read = false;
            var tag2Read = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: 
                        var q1 = field.ToBytesRef();
                        // The nested slice for tag 1 is handed to RankingsUid_Serializer to
                        // rebuild the uid.
                        message.RankingUid = RankingsUid_Serializer.Deserialize_Static(q1.Buffer, q1.Start, q1.Length);
                        tag1Read = true;
                        break;
                    case 2: message.Score = field.ToInt32(ProtoFieldEncoding.ZInt); tag2Read = true; break;
                }
            }

            // The checks run after the whole input has been read. If both fields are missing, tag
            // 1 is the one reported.
            if (!tag1Read) throw new ProtoMissingRequiredFieldException(typeof(WorldScore), 1, "RankingUid");
            if (!tag2Read) throw new ProtoMissingRequiredFieldException(typeof(WorldScore), 2, "Score");
        }

        public static WorldScore Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing RankingUid before the
            // range checks run.
            bool n = buffer == null || buffer.Length == 0 || length == 0;

            if (n) throw new ProtoMissingRequiredFieldException(typeof(WorldScore), 1, "RankingUid");

            // Example: for a 6-byte buffer, start 6 is out of range, and start 2 with length 5
            // fails because 2 + 5 = 7 > 6.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");

            var newMessage = new WorldScore();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public WorldScore Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public WorldScore Deserialize(byte[] buffer)
        {
            // A null array is passed on as a zero-length request and ends in the
            // missing-RankingUid exception.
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
