/*
 * Converts a QueryTopWorldRankingsAck to and from protocol-buffer bytes. This message has no
 * tag-127 base blob. The writer emits the result code, one tag-2 entry per player ranking, the
 * ranking time and final flag only when they hold values, and the self ranking and score
 * unconditionally. The reader attaches a new ranking list to the message and appends entries to it
 * directly. It tracks only the result code in its required mask, so R is the only field whose
 * absence makes the read throw.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class QueryTopWorldRankingsAck_Serializer : IProtoSerializer<QueryTopWorldRankingsAck>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; instance members only forward to the static methods.
        /// </summary>
        public static readonly QueryTopWorldRankingsAck_Serializer Instance = new QueryTopWorldRankingsAck_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("07e72c1b-a7b7-3b31-a632-8651ce22c146");
        
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Null, so MetaData and ReferenceMetaProviders report no metadata and no referenced
        /// providers.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
         
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static byte[] Serialize_Static(QueryTopWorldRankingsAck message)
        {
            // Object-typed callers reach this check with null too, because casting null succeeds.
            if(message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // Field Brivabex::QueryTopWorldRankingsAck._R
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.UnsignedInt32);
            // Field Brivabex::QueryTopWorldRankingsAck.PlayerRankings
            if (message.PlayerRankings != null)
            {
                // A null PlayerRankings writes no tag 2. Each ranking is encoded separately, so
                // the order survives a round trip.
                foreach (var value in message.PlayerRankings)
                {
                    // One null ranking aborts the whole call with ProtoNullValueException.
                    if(value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(2, PlayerRanking_Serializer.Serialize_Static(value));
                }
            }
            // Field Brivabex::QueryTopWorldRankingsAck.WorldRankingTime
            if(message.WorldRankingTime != null)
            {
                // When WorldRankingTime has no value, tag 3 is omitted; a reader then leaves the
                // property as the new message holds it.
                writer.WriteInt64(3, message.WorldRankingTime.Value, ProtoFieldEncoding.Optimal64);
            }
            // Field Brivabex::QueryTopWorldRankingsAck.SelfRanking
            writer.WriteUInt32(4, message.SelfRanking, ProtoFieldEncoding.UnsignedInt32);
            // Field Brivabex::QueryTopWorldRankingsAck.SelfScore
            writer.WriteUInt32(5, message.SelfScore, ProtoFieldEncoding.UnsignedInt32);
            // Field Brivabex::QueryTopWorldRankingsAck.IsFinalVersion
            if(message.IsFinalVersion != null)
            {
                // IsFinalVersion follows the same rule: tag 6 is present only when the nullable
                // bool has a value.
                writer.WriteBool(6, message.IsFinalVersion.Value);
            }
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            // A wrongly typed argument fails the cast with InvalidCastException.
            return Serialize_Static((QueryTopWorldRankingsAck)message);
        }
        
        public byte[] Serialize(QueryTopWorldRankingsAck message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryTopWorldRankingsAck)message);
        }
        
        public static void DeserializeFields_Static(QueryTopWorldRankingsAck message, ProtoReader reader)
        {
            // Only tag 1 (R) is required, and bit 0 is its flag.
            int __required_values = (1 << 0);
            // The list is created before reading, so after a parse PlayerRankings is never null,
            // only empty when no tag 2 appeared. Any list already on a passed-in message is
            // replaced.
            message.PlayerRankings = new List<PlayerRanking>();
            ICollection<PlayerRanking> __collection_PlayerRankings = message.PlayerRankings;
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                // Field Brivabex::QueryTopWorldRankingsAck._R
                case 1:
                    // The unsigned varint is cast straight to the Result enum; a number with no
                    // named member is kept as is.
                    message.R = (QueryTopWorldRankingsAck.Result)fieldReader.ToInt32(ProtoFieldEncoding.UnsignedInt32);
                    __required_values = __required_values & ~(1 << 0);
                    break;
                // Field Brivabex::QueryTopWorldRankingsAck.PlayerRankings
                case 2:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // Each tag-2 entry is decoded by PlayerRanking_Serializer and appended in
                    // stream order; any exception it raises ends the read.
                    var __value_PlayerRankings = PlayerRanking_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    __collection_PlayerRankings.Add(__value_PlayerRankings);
                    break;
                }
                // Field Brivabex::QueryTopWorldRankingsAck.WorldRankingTime
                case 3:
                    // Assigning through the nullable property marks WorldRankingTime as present; a
                    // repeated tag 3 keeps the last value.
                    message.WorldRankingTime = fieldReader.ToInt64(ProtoFieldEncoding.Optimal64);
                    break;
                // Field Brivabex::QueryTopWorldRankingsAck.SelfRanking
                case 4:
                    // SelfRanking and SelfScore are always written by Serialize_Static but are not
                    // in the required mask; if absent, they keep the new instance's values.
                    message.SelfRanking = fieldReader.ToUInt32(ProtoFieldEncoding.UnsignedInt32);
                    break;
                // Field Brivabex::QueryTopWorldRankingsAck.SelfScore
                case 5:
                    message.SelfScore = fieldReader.ToUInt32(ProtoFieldEncoding.UnsignedInt32);
                    break;
                // Field Brivabex::QueryTopWorldRankingsAck.IsFinalVersion
                case 6:
                    message.IsFinalVersion = fieldReader.ToBool();
                    break;
                }
            }
            // Tags with no case, including 127, fall through the switch without effect. Example:
            // bytes holding only tags 2 and 4 leave the mask at 1 and throw for R.
            if(__required_values != 0)
            {
                if((__required_values & (1 << 0)) != 0)
                    throw new ProtoMissingRequiredFieldException(typeof(QueryTopWorldRankingsAck), 1, "R");
            }
        }
        
        public static QueryTopWorldRankingsAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input cannot carry R, so it raises the same missing-field error.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryTopWorldRankingsAck), 1, "R");;
            }
            // Range checks follow the empty case: start must index into the buffer, and start +
            // length must not pass its end.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if(length < 0 || (start + length) > buffer.Length) throw new ArgumentOutOfRangeException("length");
            QueryTopWorldRankingsAck message = new QueryTopWorldRankingsAck();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public QueryTopWorldRankingsAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public QueryTopWorldRankingsAck Deserialize(byte[] buffer)
        {
            // A null buffer takes the empty-input path and raises the missing-R error.
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
