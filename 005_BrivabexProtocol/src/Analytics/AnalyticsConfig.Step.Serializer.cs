// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Analytics
{
    /// <summary>
    /// Serializer for AnalyticsConfig.Step. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class AnalyticsConfig_Step_Serializer : IProtoSerializer<AnalyticsConfig.Step>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the class keeps no other state, and MetaData and ReferenceMetaProviders
        /// always return null.
        /// </summary>
        public static readonly AnalyticsConfig_Step_Serializer Instance = new AnalyticsConfig_Step_Serializer();
        public static readonly Guid MetaId_Static = new Guid("e4f5d305-f78c-1d84-52fb-b2fcbc396f1d");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(AnalyticsConfig.Step message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The enum is cast to int and written unconditionally, so Id is never absent from this
            // method's output; only a null Description can make serialization fail.
            writer.WriteInt32(1, (int)message.Id, ProtoFieldEncoding.Varint);
            // This check comes after Id has been written; on failure the partly filled writer is
            // discarded and nothing is returned.
            if (message.Description == null) throw new ProtoMissingRequiredFieldException(typeof(AnalyticsConfig.Step), 2, "Description");
            writer.WriteString(2, message.Description, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casting an object that is not a Step throws InvalidCastException; null passes the cast
        /// and becomes ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((AnalyticsConfig.Step)message);
        }

        public byte[] Serialize(AnalyticsConfig.Step message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AnalyticsConfig.Step)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(AnalyticsConfig.Step message, ProtoReader reader)
        {
            bool has_Id = false;
            bool has_Description = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // Any int read is cast to StepId without a range check, so a number the
                        // enum does not name is stored as it is.
                        message.Id = (StepId)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_Id = true;
                        break;
                    }
                    case 2:
                    {
                        // An empty string on the wire still counts as present; only an absent tag
                        // 2 fails the check below.
                        message.Description = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_Description = true;
                        break;
                    }
                }
            }
            // Id is checked before Description, so a message missing both reports Id.
            if (!has_Id) throw new ProtoMissingRequiredFieldException(typeof(AnalyticsConfig.Step), 1, "Id");
            if (!has_Description) throw new ProtoMissingRequiredFieldException(typeof(AnalyticsConfig.Step), 2, "Description");
        }

        public static AnalyticsConfig.Step Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(AnalyticsConfig.Step), 1, "Id");
            // With a 4-byte buffer, start 4 throws here, while start 2 with length 3 passes this
            // check and fails the next one because 5 > 4.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new AnalyticsConfig.Step();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AnalyticsConfig.Step Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AnalyticsConfig.Step Deserialize(byte[] buffer)
        {
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Routes through the public Deserialize(byte[]), so a null buffer also ends as the
        /// missing-Id exception.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
