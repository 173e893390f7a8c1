/*
 * Converts UpdateWorldScore messages to and from the ProtoSharp wire format: a required unsigned
 * 64-bit UserId under tag 1 and repeated WorldScore entries under tag 2, each serialized by
 * WorldScore_Serializer into its own block. Reading goes through Deserialize_Static, which
 * validates the range, creates the message and lets DeserializeFields_Static collect the entries
 * and enforce UserId.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class UpdateWorldScore_Serializer : IProtoSerializer<UpdateWorldScore>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly UpdateWorldScore_Serializer Instance = new UpdateWorldScore_Serializer();
        public static readonly Guid MetaId_Static = new Guid("5516a794-6871-3daa-a689-8d27b668b70c");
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
        public static Byte[] Serialize_Static(UpdateWorldScore message)
        {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // UserId is always written because the reader requires tag 1; it is written and read
            // with the same UInt64 ZigZag encoding, so the two calls must stay paired.
            writer.WriteUInt64(  1, message.UserId, ProtoFieldEncoding.ZigZag);
            // A null WorldScores list writes no tag-2 fields, and reading such a message assigns
            // an empty list.
            if (message.WorldScores != null) {
                foreach (WorldScore item in message.WorldScores) {
                    // A null entry aborts with ProtoNullValueException instead of being dropped.
                    if (item == null) {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(  2, WorldScore_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((UpdateWorldScore) message);
        }
        public Byte[] Serialize(UpdateWorldScore message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// Explicit interface form: an object of another type fails the cast with
        /// InvalidCastException, and null reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((UpdateWorldScore) message);
        }
        public static void DeserializeFields_Static(UpdateWorldScore message, ProtoReader reader)
        {
            // Needed because UserId is a value type, so a 0 after reading cannot show whether tag
            // 1 appeared.
            Boolean UserId_1 = false;
            // Assigned before the loop so only entries from this buffer end up in the list, in
            // wire order; for example, two tag-2 blocks produce a two-item list.
            message.WorldScores = new List<WorldScore>();
            ICollection<WorldScore> WorldScores_1 = message.WorldScores;
            foreach (ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        // If tag 1 repeats, the later value overwrites the earlier one.
                        message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.ZigZag);
                        UserId_1 = true;
                        break;
                    }
                    case 2: {
                        ProtoBufferRef data_1 = fieldReader.ToBytesRef();
                        WorldScores_1.Add(WorldScore_Serializer.Deserialize_Static(data_1.Buffer, data_1.Start, data_1.Length));
                        break;
                    }
                }
            }
            // Checked only after all fields are read, so a tag 1 that comes after the scores still
            // counts.
            if (!UserId_1) {
                throw new ProtoMissingRequiredFieldException(typeof(UpdateWorldScore), 1, "UserId");
            }
        }
        public static UpdateWorldScore Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null or empty input is reported as missing UserId, before start and length are
            // checked.
            if (buffer == null || (buffer.Length == 0) || (length == 0)) {
                throw new ProtoMissingRequiredFieldException(typeof(UpdateWorldScore), 1, "UserId");
            }
            // With a 4-byte buffer, start 0 and length 4 pass, start 4 throws for start, and start
            // 1 with length 4 throws for length.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || ((start + length) > buffer.Length)) {
                throw new ArgumentOutOfRangeException("length");
            }
            UpdateWorldScore message = new UpdateWorldScore();
            ProtoReader r = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, r);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public UpdateWorldScore Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public UpdateWorldScore Deserialize(Byte[] buffer)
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
