/*
 * Converts a QueryPlayerSettingsAck to and from ProtoSharp's tagged format. R is written as a
 * 32-bit value and UserId as an unsigned 64-bit value; both are required. PlayerSettings is an
 * optional nested message delegated to PlayerSettings_Serializer. Deserialization tracks the two
 * required fields with flags and throws after the loop if either was never seen. The instance and
 * interface members all forward to the static methods.
 */
using System;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class QueryPlayerSettingsAck_Serializer : IProtoSerializer<QueryPlayerSettingsAck>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance. Every member forwards to static code.
        /// </summary>
        public static readonly QueryPlayerSettingsAck_Serializer Instance = new QueryPlayerSettingsAck_Serializer();

        public static readonly Guid MetaId_Static = new Guid("d06b914e-fcbf-317b-9321-60ab1cb2c859");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// MetaData and ReferenceMetaProviders both return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(QueryPlayerSettingsAck message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // R is stored as its int value. The cast on read in case 1 turns that int back into
            // the enum.
            writer.WriteInt32(1, (int)message.@R, ProtoFieldEncoding.Direct32);
            // UserId is a value type, so it is always written, including when it is zero.
            writer.WriteUInt64(2, message.@UserId, ProtoFieldEncoding.Direct64);
            // PlayerSettings is optional. Null writes no field 3, and reading then leaves the
            // property as the constructor set it.
            if (message.@PlayerSettings != null)
            {
                writer.WriteBytes(3, Brivabex.Protocol.Battle.PlayerSettings_Serializer.Serialize_Static(message.@PlayerSettings));
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((QueryPlayerSettingsAck)message);
        }

        public byte[] Serialize(QueryPlayerSettingsAck message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryPlayerSettingsAck)message);
        }

        /// <summary>
        /// Reads fields in any order and ignores unknown tags. For a repeated tag, the last value
        /// wins.
        /// </summary>
        public static void DeserializeFields_Static(QueryPlayerSettingsAck message, ProtoReader reader)
        {
            bool @match_hasR = false;
            bool @match_hasUserId = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // A C# enum cast accepts any int, so a value with no named Result member
                        // is stored without error.
                        message.@R = (QueryPlayerSettingsAck.Result)fieldReader.ToInt32(ProtoFieldEncoding.Direct32);
                        @match_hasR = true;
                        break;
                    case 2:
                        message.@UserId = fieldReader.ToUInt64(ProtoFieldEncoding.Direct64);
                        @match_hasUserId = true;
                        break;
                    case 3:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@PlayerSettings = Brivabex.Protocol.Battle.PlayerSettings_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                        } while (false);
                        break;
                }
            }
            // R is checked before UserId, so when both are missing the exception names tag 1.
            if (!@match_hasR)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryPlayerSettingsAck), 1, "R");
            }
            if (!@match_hasUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryPlayerSettingsAck), 2, "UserId");
            }
        }

        /// <summary>
        /// Validates the range and then decodes. A 4-byte buffer with start 3 and length 1 passes
        /// (3 + 1 = 4), while length 2 fails the length check.
        /// </summary>
        public static QueryPlayerSettingsAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input lacks the required R, so it throws that field's exception.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryPlayerSettingsAck), 1, "R");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            QueryPlayerSettingsAck message = new QueryPlayerSettingsAck();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public QueryPlayerSettingsAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is routed as (null, 0, 0), so it gets the missing-R exception rather than
        /// a NullReferenceException.
        /// </summary>
        public QueryPlayerSettingsAck Deserialize(byte[] buffer)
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
