/*
 * Serializes PlayerScoreTemplateList as a sequence of tagged fields. Each PlayerScoreTemplate in
 * Scores becomes its own length-delimited tag-1 entry, built and parsed by
 * PlayerScoreTemplate_Serializer. The two coefficients follow as floats under tags 2 and 3.
 * Decoding gathers the templates into a temporary list, turns them into the Scores array after the
 * loop, and then requires both coefficients. Every public and interface overload ends in
 * Serialize_Static or Deserialize_Static, and the shared Instance keeps no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;

namespace Brivabex.Protocol.Battle
{
    public class PlayerScoreTemplateList_Serializer : IProtoSerializer<PlayerScoreTemplateList>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance, because the class has no instance state.
        /// </summary>
        public static readonly PlayerScoreTemplateList_Serializer Instance = new PlayerScoreTemplateList_Serializer();
        /// <summary>
        /// Fixed identifier returned through MetaId, while metadata bytes and referenced providers
        /// remain null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("4ff5863c-aa1e-30f4-909e-3815b0a8677a");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(PlayerScoreTemplateList message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();

            // A null Scores writes no tag 1 entries, and reading back produces an empty array
            // rather than null.
            if (message.Scores != null)
            {
                foreach (PlayerScoreTemplate item in message.Scores)
                {
                    // Null elements cannot be encoded, so one null aborts the whole call with
                    // ProtoNullValueException.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    // Each template is written as a separate field with the same tag, not as a
                    // packed list, so the reader receives one tag-1 field per element, in order.
                    writer.WriteBytes(1, global::Brivabex.Protocol.Battle.PlayerScoreTemplate_Serializer.Serialize_Static(item));
                }
            }
            // Both coefficients are always written, so output from this method always satisfies
            // the reader's required checks for tags 2 and 3.
            writer.WriteFloat(2, message.CatScoreCoefficient);
            writer.WriteFloat(3, message.MouseScoreCoefficient);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A null object fails inside Serialize_Static with ArgumentNullException, and a foreign
        /// type fails here with InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((PlayerScoreTemplateList)message);
        }

        public byte[] Serialize(PlayerScoreTemplateList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((PlayerScoreTemplateList)message);
        }

        public static void DeserializeFields_Static(PlayerScoreTemplateList message, ProtoReader reader)
        {
            // A local list collects the entries, because Scores is replaced with an array only
            // after every field has been read.
            ICollection<PlayerScoreTemplate> _Scores = new List<PlayerScoreTemplate>();
            // Presence flags for the required floats, because 0.0 is a legitimate coefficient and
            // cannot signal absence.
            bool _CatScoreCoefficient = false;
            bool _MouseScoreCoefficient = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();

                            // Each tag-1 blob is decoded independently and appended, so element
                            // order matches field order in the buffer.
                            _Scores.Add(global::Brivabex.Protocol.Battle.PlayerScoreTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                    case 2:
                        // Unlisted tags are skipped, and a repeated tag 2 or 3 overwrites the
                        // earlier value.
                        message.CatScoreCoefficient = fieldReader.ToFloat();
                        _CatScoreCoefficient = true;
                        break;
                    case 3:
                        message.MouseScoreCoefficient = fieldReader.ToFloat();
                        _MouseScoreCoefficient = true;
                        break;
                }
            }

            // Scores is assigned before the required checks, but if a check throws,
            // Deserialize_Static never returns this message.
            message.Scores = _Scores.ToArray();

            // CatScoreCoefficient is checked first, so when both floats are missing the exception
            // names tag 2.
            if (!_CatScoreCoefficient)
            {
                throw new ProtoMissingRequiredFieldException(typeof(PlayerScoreTemplateList), 2, "CatScoreCoefficient");
            }
            if (!_MouseScoreCoefficient)
            {
                throw new ProtoMissingRequiredFieldException(typeof(PlayerScoreTemplateList), 3, "MouseScoreCoefficient");
            }
        }

        public static PlayerScoreTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input reports missing tag 2 right away, which matches the order of the checks
            // after the loop.
            if ((buffer == null || buffer.Length == 0) ||
                length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(PlayerScoreTemplateList), 2, "CatScoreCoefficient");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }

            // Rejects slices past the end; for example, start 3 with length 8 on a 10-byte array
            // throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            PlayerScoreTemplateList message = new PlayerScoreTemplateList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PlayerScoreTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PlayerScoreTemplateList Deserialize(byte[] buffer)
        {
            // Null is mapped to a zero-length call and therefore raises the
            // missing-CatScoreCoefficient exception.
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
