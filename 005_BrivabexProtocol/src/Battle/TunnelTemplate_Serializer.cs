/*
 * Converts TunnelTemplate messages to and from a tagged binary form. The SkillTemplate part is
 * encoded by its own serializer under tag 127, and tags 1 to 7 hold the tunnel's own settings,
 * including a repeated list of string ids under tag 6. Decoding gathers the repeated strings in a
 * temporary list, uses flags to track the required tags, fills the SkillTemplate part of the same
 * object from the nested payload, and checks the required tags once the whole buffer has been
 * read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ProtoSharp;
using SkillTemplate = Brivabex.Protocol.Battle.SkillTemplate;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Stateless serializer for TunnelTemplate; its instance and interface members forward to the
    /// static methods.
    /// </summary>
    public class TunnelTemplate_Serializer : IProtoSerializer<TunnelTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly TunnelTemplate_Serializer Instance = new TunnelTemplate_Serializer();

        public static readonly Guid MetaId_Static = new Guid("4367ea47-184d-3a27-be14-033b7408c60c");

        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes the base part first, then tags 1 to 7 in order; tag 6 may occur any number of
        /// times, including zero.
        /// </summary>
        public static byte[] Serialize_Static(TunnelTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var serializer = new ProtoWriter();

            // The message is passed where a SkillTemplate is expected, and its full encoding is
            // nested under tag 127.
            serializer.WriteBytes( 127, SkillTemplate_Serializer.Serialize_Static(message) );
            serializer.WriteUInt32( 1, message.PrepareDuration, ProtoFieldEncoding.Varint );
            serializer.WriteUInt32( 2, message.TunnelDuration, ProtoFieldEncoding.Varint );
            serializer.WriteUInt32( 3, message.TunnelOutDuration, ProtoFieldEncoding.Varint );
            // A null id throws before it is written, because tag 4 is required when decoding.
            if (message.TunnelBuffTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 4, "TunnelBuffTemplateId");
            serializer.WriteString( 4, message.TunnelBuffTemplateId, ProtoFieldEncoding.Length );
            serializer.WriteUInt32( 5, message.TunnelBuffDuration, ProtoFieldEncoding.Varint );
            // Each string is written as its own tag 6 field, so an array of three ids produces
            // three fields; a null array writes none and decodes as an empty array.
            if (message.CanInterruptBuffs != null)
                foreach (var item in message.CanInterruptBuffs)
                {
                    serializer.WriteString( 6, item, ProtoFieldEncoding.Length );
                }
            // Written even when it is 0, because decoding requires tag 7.
            serializer.WriteFloat( 7, message.NearestDistanceTolerantThreshold );

            return serializer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((TunnelTemplate)message);
        }

        public byte[] Serialize(TunnelTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((TunnelTemplate)message);
        }

        /// <summary>
        /// Flags track the required tags 1 to 5 and 7; tag 6 is repeated and may be empty.
        /// </summary>
        public static void DeserializeFields_Static(TunnelTemplate message, ProtoReader reader)
        {
            bool PrepareDuration_init = false;
            bool TunnelDuration_init = false;
            bool TunnelOutDuration_init = false;
            bool TunnelBuffTemplateId_init = false;
            bool TunnelBuffDuration_init = false;
            // Strings are collected in a list because the count is not known until the whole
            // buffer has been read; the property receives an array built at the end.
            ICollection<string> CanInterruptBuffs_column = new List<string>();
            bool NearestDistanceTolerantThreshold_init = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.PrepareDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        PrepareDuration_init = true;
                        break;
                    case 2:
                        message.TunnelDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        TunnelDuration_init = true;
                        break;
                    case 3:
                        message.TunnelOutDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        TunnelOutDuration_init = true;
                        break;
                    case 4:
                        message.TunnelBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.Length);
                        TunnelBuffTemplateId_init = true;
                        break;
                    case 5:
                        message.TunnelBuffDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        TunnelBuffDuration_init = true;
                        break;
                    case 6:
                        // Each tag 6 occurrence appends one string in wire order, so duplicates
                        // are kept.
                        CanInterruptBuffs_column.Add(fieldReader.ToString(ProtoFieldEncoding.Length));
                        break;
                    case 7:
                        message.NearestDistanceTolerantThreshold = fieldReader.ToFloat();
                        NearestDistanceTolerantThreshold_init = true;
                        break;
                    case 127:
                        // The SkillTemplate part is decoded with a nested reader over its byte
                        // range and written into this same message; an empty payload is skipped.
                        var ReferenceMetaProvider = fieldReader.ToBytesRef();
                        if (ReferenceMetaProvider.Length > 0)
                        {
                            var referenceReader = new ProtoReader(ReferenceMetaProvider.Buffer, ReferenceMetaProvider.Start, ReferenceMetaProvider.Length);
                            SkillTemplate_Serializer.DeserializeFields_Static(message, referenceReader);
                        }
                        break;
                }
            }

            // The checks run in tag order, so when several fields are missing only the lowest tag
            // is reported.
            if (!PrepareDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 1, "PrepareDuration");
            if (!TunnelDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 2, "TunnelDuration");
            if (!TunnelOutDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 3, "TunnelOutDuration");
            if (!TunnelBuffTemplateId_init)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 4, "TunnelBuffTemplateId");
            if (!TunnelBuffDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 5, "TunnelBuffDuration");
            // The array is assigned only once tags 1 to 5 have passed, so a failure on those
            // leaves CanInterruptBuffs unset, while a missing tag 7 throws after it has been
            // assigned.
            message.CanInterruptBuffs = CanInterruptBuffs_column.ToArray();
            if (!NearestDistanceTolerantThreshold_init)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 7, "NearestDistanceTolerantThreshold");
        }

        /// <summary>
        /// A null or empty input is reported as missing PrepareDuration, and the range checks
        /// accept start 0 with a length equal to the buffer length.
        /// </summary>
        public static TunnelTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(TunnelTemplate), 1, "PrepareDuration");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var t = new TunnelTemplate();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(t, reader);

            return t;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TunnelTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes a zero-length call, which ends in the missing PrepareDuration
        /// exception.
        /// </summary>
        public TunnelTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
