/*
 * Converts TrampolineTemplate objects to and from a tagged binary form using ProtoSharp's
 * ProtoWriter and ProtoReader. Serialize_Static first writes the fields handled by
 * SceneElementTemplate_Serializer as a nested byte field under tag 127, then writes each
 * trampoline field under its own tag. DeserializeFields_Static reverses this: it routes tag 127 to
 * a sub-reader that fills the same object and assigns the other tags to their properties. Every
 * trampoline field is required, so writing rejects a null Group and reading throws if any of the
 * nine tags never appeared. All other public and interface methods forward to these static
 * methods, so the class keeps no per-instance state.
 */
using System;
using Dvm;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Implements the generic and non-generic serializer interfaces plus IProtoMetaProvider, so
    /// callers can reach it by message type or through object-typed calls.
    /// </summary>
    public class TrampolineTemplate_Serializer : IProtoSerializer<TrampolineTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an interface reference; every member delegates to
        /// statics, so one instance can serve all callers.
        /// </summary>
        public static readonly TrampolineTemplate_Serializer Instance = new TrampolineTemplate_Serializer();

        /// <summary>
        /// Constant identifier reported by MetaId; each serializer in this set carries a different
        /// value.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("69d63cf5-d170-3ccc-8256-0727291f8e4f");

        /// <summary>
        /// Both metadata fields are left null, so the MetaData and ReferenceMetaProviders
        /// properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = default(byte[]);

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = default(IProtoMetaProvider[]);

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Returns the encoded bytes; throws ArgumentNullException for a null message and
        /// ProtoMissingRequiredFieldException for a null Group.
        /// </summary>
        public static byte[] Serialize_Static(TrampolineTemplate message)
        {
            if ((message == null))
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();
            // Base fields go first, encoded by SceneElementTemplate_Serializer into their own byte
            // array and embedded under tag 127; the reader finds them by that tag, not by
            // position.
            writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
            // Value-type fields (bool, float, uint) are written unconditionally, so a round trip
            // always satisfies the reader's presence checks for them.
            writer.WriteBool(2, message.AutoSnap);
            writer.WriteFloat(3, message.MaxJumpDistance);
            // Durations use Fixed encoding; the reader decodes tags 4 and 5 with the same Fixed
            // setting, and the two sides must stay matched.
            writer.WriteUInt32(4, message.MaxJumpDuration, ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(5, message.JumpChargePeriodDuration, ProtoFieldEncoding.Fixed);
            writer.WriteFloat(6, message.FullChargeProgress);
            writer.WriteFloat(7, message.MinJumpDistancePercent);
            writer.WriteFloat(8, message.JumpSnapAngle);
            // Group is the only reference-type field here; a null value aborts the write after
            // earlier fields were already added, and the partly filled writer is dropped.
            if ((message.Group == null))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 9, "Group");
            }

            writer.WriteString(9, message.Group, ProtoFieldEncoding.VariableLength);
            writer.WriteFloat(11, message.HintTriggerRadius);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Object-typed entry point: null casts to null and reaches the ArgumentNullException
        /// check, while an object of another type fails the cast with InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((TrampolineTemplate)(message)));
        }

        public byte[] Serialize(TrampolineTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((TrampolineTemplate)(message)));
        }

        /// <summary>
        /// Fills the supplied message in place; each flag below records whether its tag was seen,
        /// so the checks after the loop can enforce presence.
        /// </summary>
        public static void DeserializeFields_Static(TrampolineTemplate message, ProtoReader reader)
        {
            bool autoSnapFieldDeserialized = false;
            bool maxJumpDistanceFieldDeserialized = false;
            bool maxJumpDurationFieldDeserialized = false;
            bool jumpChargePeriodDurationFieldDeserialized = false;
            bool fullChargeProgressFieldDeserialized = false;
            bool minJumpDistancePercentFieldDeserialized = false;
            bool jumpSnapAngleFieldDeserialized = false;
            bool groupFieldDeserialized = false;
            bool hintTriggerRadiusFieldDeserialized = false;
            // Tags may arrive in any order; a repeated tag overwrites the earlier value, and a tag
            // with no case, such as 1 or 10, is ignored by the switch.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 2:
                        message.AutoSnap = fieldReader.ToBool();
                        autoSnapFieldDeserialized = true;
                        break;
                    case 3:
                        message.MaxJumpDistance = fieldReader.ToFloat();
                        maxJumpDistanceFieldDeserialized = true;
                        break;
                    case 4:
                        message.MaxJumpDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        maxJumpDurationFieldDeserialized = true;
                        break;
                    case 5:
                        message.JumpChargePeriodDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        jumpChargePeriodDurationFieldDeserialized = true;
                        break;
                    case 6:
                        message.FullChargeProgress = fieldReader.ToFloat();
                        fullChargeProgressFieldDeserialized = true;
                        break;
                    case 7:
                        message.MinJumpDistancePercent = fieldReader.ToFloat();
                        minJumpDistancePercentFieldDeserialized = true;
                        break;
                    case 8:
                        message.JumpSnapAngle = fieldReader.ToFloat();
                        jumpSnapAngleFieldDeserialized = true;
                        break;
                    case 9:
                        message.Group = fieldReader.ToString(ProtoFieldEncoding.VariableLength);
                        groupFieldDeserialized = true;
                        break;
                    case 11:
                        message.HintTriggerRadius = fieldReader.ToFloat();
                        hintTriggerRadiusFieldDeserialized = true;
                        break;
                    // Tag 127 carries the base fields; a sub-reader over the referenced range
                    // parses them into this same message object. No flag tracks it, so a stream
                    // without tag 127 still passes the checks.
                    case 127:
                        ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                        // A zero-length reference is skipped, leaving the base properties at
                        // whatever the constructor set.
                        if ((bufferRef.Length > 0))
                        {
                            ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            SceneElementTemplate_Serializer.DeserializeFields_Static(message, subReader);
                        }

                        break;
                }
            }

            // Checks run in ascending tag order after the whole stream is consumed, so only the
            // first missing field is reported; a stream with tags 2–8 and 11 but no 9 throws for
            // Group.
            if ((autoSnapFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 2, "AutoSnap");
            }

            if ((maxJumpDistanceFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 3, "MaxJumpDistance");
            }

            if ((maxJumpDurationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 4, "MaxJumpDuration");
            }

            if ((jumpChargePeriodDurationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 5, "JumpChargePeriodDuration");
            }

            if ((fullChargeProgressFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 6, "FullChargeProgress");
            }

            if ((minJumpDistancePercentFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 7, "MinJumpDistancePercent");
            }

            if ((jumpSnapAngleFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 8, "JumpSnapAngle");
            }

            if ((groupFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 9, "Group");
            }

            if ((hintTriggerRadiusFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 11, "HintTriggerRadius");
            }
        }

        /// <summary>
        /// Validates the buffer window, creates a fresh message and fills it; any parse or presence
        /// failure propagates as an exception, and no partial result is returned.
        /// </summary>
        public static TrampolineTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, cannot hold the required fields, so it is
            // reported as missing tag 2, the first required field, rather than as an argument
            // error.
            if (((buffer == null)
                || ((buffer.Length == 0)
                || (length == 0))))
            {
                throw new ProtoMissingRequiredFieldException(typeof(TrampolineTemplate), 2, "AutoSnap");
            }

            // start must index a real byte: with a 10-byte buffer, start 10 throws here.
            if (((start < 0)
                || (start >= buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // A negative length, or a window running past the end, is rejected; with 10 bytes,
            // start 8 and length 3 give 11 > 10 and throw.
            if (((length < 0)
                || ((start + length) > buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("length");
            }

            TrampolineTemplate message = new TrampolineTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TrampolineTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Whole-buffer overload; a null buffer is passed on as (null, 0, 0), so it ends in the
        /// same missing-field exception as an empty one.
        /// </summary>
        public TrampolineTemplate Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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

        /// <summary>
        /// Object-typed twin of the whole-buffer overload, with the same null handling.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
