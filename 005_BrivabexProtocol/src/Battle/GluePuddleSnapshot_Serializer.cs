/*
 * Translates a GluePuddleSnapshot to and from the tagged binary format. The base part comes from
 * PickableItemUsedSnapshot_Serializer and is nested under tag 127. StopTime is required under tag
 * 1, and EffectEntityIds is an optional packed list of unsigned integers under tag 2. On the way
 * in, fields are handled in whatever order they appear: the base blob fills the same object,
 * packed values are appended to a fresh list, and a missing StopTime aborts. Every entry point
 * reduces to Serialize_Static or Deserialize_Static, and the shared Instance holds no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;

namespace Brivabex.Protocol.Battle
{
    public class GluePuddleSnapshot_Serializer : IProtoSerializer<GluePuddleSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance; it keeps no fields of its own, so concurrent callers share
        /// nothing mutable here.
        /// </summary>
        public static readonly GluePuddleSnapshot_Serializer Instance = new GluePuddleSnapshot_Serializer();
        /// <summary>
        /// Fixed identifier returned by MetaId, with no metadata bytes or referenced providers.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("875531ca-c139-3e9a-8d7b-3592a69afdd7");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(GluePuddleSnapshot message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();

            writer.WriteBytes(127, global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot_Serializer.Serialize_Static(message));
            // StopTime is always emitted so the reader's required-field check can pass.
            writer.WriteUInt32(1, message.StopTime, ProtoFieldEncoding.FixedNumFromIntType);
            // A null list writes no tag 2 at all. Reading that back yields an empty list, not
            // null, so null does not survive a round trip.
            if (message.EffectEntityIds != null)
            {
                // All ids go into one packed field, and the reader decodes it with the matching
                // encoding.
                writer.WritePackedUInt32s(2, message.EffectEntityIds, ProtoFieldEncoding.FixedNumFromIntType);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((GluePuddleSnapshot)message);
        }

        public byte[] Serialize(GluePuddleSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((GluePuddleSnapshot)message);
        }

        public static void DeserializeFields_Static(GluePuddleSnapshot message, ProtoReader reader)
        {
            bool _StopTime = false;

            // A new list replaces whatever the property held, so the result contains only ids read
            // from this buffer, and is empty if tag 2 is absent.
            message.EffectEntityIds = new List<uint>();
            ICollection<uint> _EffectEntityIds = message.EffectEntityIds;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.StopTime = fieldReader.ToUInt32(ProtoFieldEncoding.FixedNumFromIntType);
                        _StopTime = true;
                        break;
                    case 2:
                        // Values are appended rather than assigned. Several tag-2 fields
                        // concatenate, so [1,2] followed by [3] yields 1,2,3.
                        foreach (uint value in fieldReader.ToPackedUInt32s(ProtoFieldEncoding.FixedNumFromIntType))
                        {
                            _EffectEntityIds.Add(value);
                        }
                        break;
                    // Unlisted tags are skipped, and a repeated tag 127 reapplies base fields over
                    // the earlier ones.
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();

                            // A zero-length base blob is ignored, leaving the base fields at their
                            // constructed values.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader baseReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                global::Brivabex.Protocol.Battle.PickableItemUsedSnapshot_Serializer.DeserializeFields_Static(message, baseReader);
                            }
                        }
                        break;
                }
            }

            if (!_StopTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(GluePuddleSnapshot), 1, "StopTime");
            }
        }

        public static GluePuddleSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot contain the required StopTime, so it throws the missing-field
            // exception before the range checks run.
            if ((buffer == null || buffer.Length == 0) ||
                length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(GluePuddleSnapshot), 1, "StopTime");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }

            // Accepts only slices that fit; for example, a 12-byte buffer with start 2 allows a
            // length of at most 10.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            GluePuddleSnapshot message = new GluePuddleSnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public GluePuddleSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public GluePuddleSnapshot Deserialize(byte[] buffer)
        {
            // Null becomes a zero-length call and therefore the missing-field exception, not a
            // NullReferenceException.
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
