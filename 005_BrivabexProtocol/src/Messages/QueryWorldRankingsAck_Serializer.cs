/*
 * Converts QueryWorldRankingsAck messages to and from the ProtoSharp wire format. Besides a
 * required result code (tag 1) and repeated PlayerRanking blocks (tag 2, handled by
 * PlayerRanking_Serializer), it carries an optional nullable CreateTime as a ZigZag 64-bit field
 * under tag 3. Deserialize_Static checks the input range, creates a message and has
 * DeserializeFields_Static fill it, then requires that tag 1 was seen.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class QueryWorldRankingsAck_Serializer : IProtoSerializer<QueryWorldRankingsAck>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly QueryWorldRankingsAck_Serializer Instance = new QueryWorldRankingsAck_Serializer();
        public static readonly Guid MetaId_Static = new Guid("a3b08696-a24a-32f2-82dd-aa0f7d35dadb");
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
        public static Byte[] Serialize_Static(QueryWorldRankingsAck message)
        {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // Written even when zero, because DeserializeFields_Static throws
            // ProtoMissingRequiredFieldException when tag 1 is missing.
            writer.WriteInt32(  1, (Int32) message.R, ProtoFieldEncoding.Varint);
            if (message.PlayerRankings != null) {
                foreach (PlayerRanking item in message.PlayerRankings) {
                    // A single null entry aborts the whole serialization with
                    // ProtoNullValueException.
                    if (item == null) {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(  2, PlayerRanking_Serializer.Serialize_Static(item));
                }
            }
            // Tag 3 appears only when CreateTime has a value, so when tag 3 is absent the reader
            // leaves CreateTime as a new message holds it.
            if (message.CreateTime.HasValue) {
                // ZigZag keeps small negative numbers short on the wire, for example -1 encodes as
                // 1 and 1 as 2; the reader must use the same encoding.
                writer.WriteInt64(  3, message.CreateTime.Value, ProtoFieldEncoding.ZigZag);
            }
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((QueryWorldRankingsAck) message);
        }
        public Byte[] Serialize(QueryWorldRankingsAck message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((QueryWorldRankingsAck) message);
        }
        public static void DeserializeFields_Static(QueryWorldRankingsAck message, ProtoReader reader)
        {
            // Only tag 1 is tracked, because tags 2 and 3 are optional.
            Boolean R_1 = false;
            // Replaced before reading, so a message with no tag 2 ends with an empty list and
            // entries from an earlier use of the object are not mixed in.
            message.PlayerRankings = new List<PlayerRanking>();
            ICollection<PlayerRanking> PlayerRankings_1 = message.PlayerRankings;
            foreach (ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        message.R = (QueryWorldRankingsAck.Result) fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        R_1 = true;
                        break;
                    }
                    case 2: {
                        ProtoBufferRef data_1 = fieldReader.ToBytesRef();
                        PlayerRankings_1.Add(PlayerRanking_Serializer.Deserialize_Static(data_1.Buffer, data_1.Start, data_1.Length));
                        break;
                    }
                    case 3: {
                        // Assigning a value here makes HasValue true; if tag 3 repeats, the last
                        // value is kept.
                        message.CreateTime = fieldReader.ToInt64(ProtoFieldEncoding.ZigZag);
                        break;
                    }
                }
            }
            if (!R_1) {
                throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankingsAck), 1, "R");
            }
        }
        public static QueryWorldRankingsAck Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null or empty input is reported as missing R rather than as a range error.
            if (buffer == null || (buffer.Length == 0) || (length == 0)) {
                throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankingsAck), 1, "R");
            }
            // Example: a 12-byte buffer accepts start 3 with length 9 (3 + 9 = 12) but throws for
            // length 10; start 12 or -1 throws for start.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || ((start + length) > buffer.Length)) {
                throw new ArgumentOutOfRangeException("length");
            }
            QueryWorldRankingsAck message = new QueryWorldRankingsAck();
            ProtoReader r = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, r);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public QueryWorldRankingsAck Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), so it ends in
        /// ProtoMissingRequiredFieldException instead of a NullReferenceException on buffer.Length.
        /// </summary>
        public QueryWorldRankingsAck Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        /// <summary>
        /// These explicit interface overloads return the same message typed as Object.
        /// </summary>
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
