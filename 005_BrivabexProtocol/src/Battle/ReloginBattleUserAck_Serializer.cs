/*
 * Converts ReloginBattleUserAck to and from the tagged binary format. R, an enum result, is
 * written as an integer under tag 1 and is required. ServerTime under tag 2 is optional and
 * written only when set. DeltaSyncFrames is a repeated tag 3 whose elements are encoded and
 * decoded one by one through DeltaSyncFrame_Serializer. Reading appends frames to a freshly
 * created list in arrival order, and then throws if R never arrived. All overloads route to the
 * static methods, and the shared Instance carries no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;

namespace Brivabex.Protocol.Battle
{
    public class ReloginBattleUserAck_Serializer : IProtoSerializer<ReloginBattleUserAck>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared singleton; it stores nothing per call, so one instance suffices.
        /// </summary>
        public static readonly ReloginBattleUserAck_Serializer Instance = new ReloginBattleUserAck_Serializer();
        /// <summary>
        /// Constant identifier exposed through MetaId, with null metadata and reference providers.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("106ad456-f48f-3d48-8cb0-deb0c02208f7");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(ReloginBattleUserAck message)
        {
            // ReferenceEquals tests for null without calling any overloaded == operator the
            // message type might define.
            if (ReferenceEquals(message, null))
            {
                throw new System.ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();

            // The enum is written as its integer value, and the reader casts it back. An integer
            // with no matching enum member still passes through the cast unchanged.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.FixedNumFromIntType);
            // A ServerTime without a value writes no tag 2, and on reading, the property is then
            // left as constructed.
            if (message.ServerTime.HasValue)
            {
                writer.WriteUInt32(2, message.ServerTime.Value, ProtoFieldEncoding.FixedNumFromIntType);
            }
            if (message.DeltaSyncFrames != null)
            {
                foreach (DeltaSyncFrame item in message.DeltaSyncFrames)
                {
                    // A single null frame aborts serialization with ProtoNullValueException.
                    // Nothing is skipped silently.
                    if (ReferenceEquals(item, null))
                    {
                        throw new ProtoNullValueException();
                    }
                    // Frames are written as separate tag-3 fields, so the reader rebuilds them in
                    // the same order.
                    writer.WriteBytes(3, global::Brivabex.Protocol.Battle.DeltaSyncFrame_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // The cast throws InvalidCastException for another type, and a null reference reaches
            // the ArgumentNullException check.
            return Serialize_Static((ReloginBattleUserAck)message);
        }

        public byte[] Serialize(ReloginBattleUserAck message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ReloginBattleUserAck)message);
        }

        public static void DeserializeFields_Static(ReloginBattleUserAck message, ProtoReader reader)
        {
            // Marks whether tag 1 was present, because a result whose integer value is zero would
            // look the same as a missing one.
            bool _R = false;

            // A fresh list replaces the property up front, so the result holds only frames from
            // this buffer, and is empty if there are none.
            message.DeltaSyncFrames = new List<DeltaSyncFrame>();
            ICollection<DeltaSyncFrame> _DeltaSyncFrames = message.DeltaSyncFrames;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // Unlisted tags are ignored, and a repeated tag 1 or 2 overwrites the
                        // earlier value.
                        message.R = (ReloginBattleUserAck.Result)fieldReader.ToInt32(ProtoFieldEncoding.FixedNumFromIntType);
                        _R = true;
                        break;
                    case 2:
                        message.ServerTime = fieldReader.ToUInt32(ProtoFieldEncoding.FixedNumFromIntType);
                        break;
                    case 3:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();

                            // Each frame blob is decoded on its own by DeltaSyncFrame_Serializer
                            // and appended in buffer order.
                            _DeltaSyncFrames.Add(global::Brivabex.Protocol.Battle.DeltaSyncFrame_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                }
            }

            if (!_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ReloginBattleUserAck), 1, "R");
            }
        }

        public static ReloginBattleUserAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required R, so it throws before start and length are
            // validated.
            if ((buffer == null || buffer.Length == 0) ||
                length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ReloginBattleUserAck), 1, "R");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }

            // For example, start 6 with length 5 on a 10-byte buffer runs one byte past the end
            // and throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            ReloginBattleUserAck message = new ReloginBattleUserAck();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ReloginBattleUserAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ReloginBattleUserAck Deserialize(byte[] buffer)
        {
            // Null turns into a zero-length call, which raises the missing-R exception instead of
            // a NullReferenceException.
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
