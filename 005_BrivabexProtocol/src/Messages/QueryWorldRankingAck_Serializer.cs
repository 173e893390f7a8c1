/*
 * Converts QueryWorldRankingAck messages to and from the ProtoSharp wire format: a required result
 * code as a varint under tag 1 and any number of PlayerRanking entries as nested blocks under tag
 * 2. Nested entries go through PlayerRanking_Serializer in both directions. Deserialize_Static
 * validates the input range, builds a new message and lets DeserializeFields_Static fill it,
 * failing if the result code never arrives.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class QueryWorldRankingAck_Serializer : IProtoSerializer<QueryWorldRankingAck>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly QueryWorldRankingAck_Serializer Instance = new QueryWorldRankingAck_Serializer();
        public static readonly Guid MetaId_Static = new Guid("f63c44b5-30f6-3c8a-a57b-bdd34e026341");
        public static readonly Byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId
        {
            get {
                return MetaId_Static;
            }
        }
        public Byte[] MetaData
        {
            get {
                return MetaData_Static;
            }
        }
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        public static Byte[] Serialize_Static(QueryWorldRankingAck message)
        {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // R is always written, even at its zero value, because the reader throws when tag 1 is
            // absent.
            writer.WriteInt32(  1, (Int32) message.R, ProtoFieldEncoding.Varint);
            // Entries are written in list order, one tag-2 field each; a null list writes none,
            // and a null entry aborts serialization with ProtoNullValueException.
            if (message.PlayerRankings != null) {
                foreach (PlayerRanking item in message.PlayerRankings) {
                    if (item == null) {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(  2, PlayerRanking_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((QueryWorldRankingAck) message);
        }
        public Byte[] Serialize(QueryWorldRankingAck message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((QueryWorldRankingAck) message);
        }
        public static void DeserializeFields_Static(QueryWorldRankingAck message, ProtoReader reader)
        {
            // Records whether tag 1 arrived, since the enum property alone cannot tell a decoded
            // zero from an unset one.
            Boolean R_1 = false;
            // A fresh list is assigned before reading, so a message carrying only tag 1 gets an
            // empty list instead of keeping earlier contents.
            message.PlayerRankings = new List<PlayerRanking>();
            ICollection<PlayerRanking> PlayerRankings_1 = message.PlayerRankings;
            foreach (ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        // The Int32 is cast to QueryWorldRankingAck.Result as is; if tag 1
                        // repeats, the last value wins.
                        message.R = (QueryWorldRankingAck.Result) fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        R_1 = true;
                        break;
                    }
                    case 2: {
                        ProtoBufferRef data_1 = fieldReader.ToBytesRef();
                        // Each tag-2 block is decoded on its own by PlayerRanking_Serializer and
                        // appended in wire order.
                        PlayerRankings_1.Add(PlayerRanking_Serializer.Deserialize_Static(data_1.Buffer, data_1.Start, data_1.Length));
                        break;
                    }
                }
            }
            if (!R_1) {
                throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankingAck), 1, "R");
            }
        }
        public static QueryWorldRankingAck Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null or empty input cannot hold the required R, so it is reported as missing tag 1
            // before the range checks run.
            if (buffer == null || (buffer.Length == 0) || (length == 0)) {
                throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankingAck), 1, "R");
            }
            // For a 6-byte buffer, start 0 with length 6 passes, start 6 throws for start, and any
            // start plus length beyond 6 throws for length.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || ((start + length) > buffer.Length)) {
                throw new ArgumentOutOfRangeException("length");
            }
            QueryWorldRankingAck message = new QueryWorldRankingAck();
            ProtoReader r = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, r);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public QueryWorldRankingAck Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public QueryWorldRankingAck Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
