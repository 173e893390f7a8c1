/*
 * Converts ClimbOverWallTemplate messages to and from ProtoSharp tagged-field byte buffers. Its
 * own fields use tags 2 through 16, with no tag 1 in either direction, and all fifteen are
 * required when reading. The SkillTemplate part travels as a nested bytes field under tag 127:
 * SkillTemplate_Serializer writes it, and reading hands that block back to
 * SkillTemplate_Serializer together with the same object. Typed, untyped and interface methods all
 * forward to Serialize_Static or Deserialize_Static, which hold the null, bounds and
 * required-field checks, so no state is shared between calls and the static Instance can be reused
 * freely.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
public class ClimbOverWallTemplate_Serializer : IProtoSerializer<ClimbOverWallTemplate>
{
    /// <summary>
    /// Shared instance for callers that need an IProtoSerializer&lt;ClimbOverWallTemplate&gt;
    /// object; it has no fields, so every use behaves the same.
    /// </summary>
    public static readonly ClimbOverWallTemplate_Serializer Instance = new ClimbOverWallTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier for this layout, returned unchanged by MetaId.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("c5827197-2dc5-3976-950a-168b1778c3f7");

    public byte[] MetaData
    {
        get { return MetaData_Static; }
    }

    /// <summary>
    /// No metadata bytes are stored, so MetaData returns null.
    /// </summary>
    public static readonly byte[] MetaData_Static = null;

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return ReferenceMetaProviders_Static; }
    }

    /// <summary>
    /// Null as well, so ReferenceMetaProviders returns no array.
    /// </summary>
    public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    public static byte[] Serialize_Static(ClimbOverWallTemplate message)
    {
        // The null check comes before any writing, so a null message produces no buffer at all.
        if (message == null)                                          { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The inherited SkillTemplate fields are serialized separately and nested whole under tag
        // 127. Writing them first is not required by the reader, which dispatches on tag.
        writer_.WriteBytes(127, SkillTemplate_Serializer.Serialize_Static(message));
        // Numbering starts at 2, and the reader has no case for tag 1 either, so the two stay
        // consistent.
        writer_.WriteUInt32(2, message.ClimbOverWallDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(3, message.ClimbingOverWallHighestDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(4, message.ClimbingOverWallMoveDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(5, message.ClimbingOverWallDropDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(6, message.ClimbedOverWallDuration, ProtoFieldEncoding.Varint);
        // The first of two required strings: a null id aborts serialization here, and the fields
        // already written are discarded with the writer.
        if (message.ClimbOverWallBuffTemplateId == null)              { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 7, "ClimbOverWallBuffTemplateId"); }
        writer_.WriteString(7, message.ClimbOverWallBuffTemplateId, ProtoFieldEncoding.Length);
        // Float fields are written without an encoding argument, unlike the unsigned integers,
        // which name Varint explicitly; the reader mirrors this with ToFloat.
        writer_.WriteFloat(8, message.ClimbExtraRadius);
        writer_.WriteFloat(9, message.ClimbSolveStep);
        // The step count is an unsigned integer, unlike the float step size on the line before, so
        // it uses the Varint path.
        writer_.WriteUInt32(10, message.ClimbSolveStepCount, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(11, message.QueryWallRadius);
        writer_.WriteFloat(12, message.HorizontalWallWidth);
        writer_.WriteFloat(13, message.VerticalWallWidth);
        writer_.WriteFloat(14, message.ClimbQueryAngle);
        // The second required string is checked the same way; a message with a valid
        // ClimbOverWallBuffTemplateId but a null AccelerationBuffTemplateId still throws, after
        // tags 2 to 14 were written.
        if (message.AccelerationBuffTemplateId == null)               { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 15, "AccelerationBuffTemplateId"); }
        writer_.WriteString(15, message.AccelerationBuffTemplateId, ProtoFieldEncoding.Length);
        writer_.WriteUInt32(16, message.AccelerationBuffDuration, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    
    public static byte[] SerializeObject_Static(object message)
    {
        // Untyped entry point: a wrong object type fails at the cast, and null reaches the
        // ArgumentNullException in Serialize_Static.
        return Serialize_Static((ClimbOverWallTemplate) message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    public byte[] Serialize(ClimbOverWallTemplate message)
    {
        return Serialize_Static(message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        // The interface method applies the same cast rules as SerializeObject_Static.
        return Serialize_Static((ClimbOverWallTemplate) message);
    }

    /// <summary>
    /// Fills an object the caller supplies, so the same routine works for a fresh message from
    /// Deserialize_Static or any other object passed in.
    /// </summary>
    public static void DeserializeFields_Static(ClimbOverWallTemplate message, ProtoReader reader)
    {
        // Fifteen flags, one for each own tag from 2 to 16, record which required fields were
        // seen; none is checked until the loop ends.
        var hasField2 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
        var hasField7 = false;
        var hasField8 = false;
        var hasField9 = false;
        var hasField10 = false;
        var hasField11 = false;
        var hasField12 = false;
        var hasField13 = false;
        var hasField14 = false;
        var hasField15 = false;
        var hasField16 = false;
        // Fields are consumed in buffer order, so tags may arrive in any sequence.
        foreach (var fieldReader_ in reader)
        {
            // Unmatched tags, including tag 1, fall through the switch and are ignored. A repeated
            // tag overwrites its earlier value, so the last one read is kept.
            switch (fieldReader_.Tag)
            {
            case 2:
            {
                message.ClimbOverWallDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.ClimbingOverWallHighestDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.ClimbingOverWallMoveDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.ClimbingOverWallDropDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.ClimbedOverWallDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField6 = true;
                break;
            }
            case 7:
            {
                // Strings are read with the Length encoding, matching how WriteString stored them.
                message.ClimbOverWallBuffTemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField7 = true;
                break;
            }
            case 8:
            {
                message.ClimbExtraRadius = fieldReader_.ToFloat();
                hasField8 = true;
                break;
            }
            case 9:
            {
                message.ClimbSolveStep = fieldReader_.ToFloat();
                hasField9 = true;
                break;
            }
            case 10:
            {
                message.ClimbSolveStepCount = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField10 = true;
                break;
            }
            case 11:
            {
                message.QueryWallRadius = fieldReader_.ToFloat();
                hasField11 = true;
                break;
            }
            case 12:
            {
                message.HorizontalWallWidth = fieldReader_.ToFloat();
                hasField12 = true;
                break;
            }
            case 13:
            {
                message.VerticalWallWidth = fieldReader_.ToFloat();
                hasField13 = true;
                break;
            }
            case 14:
            {
                message.ClimbQueryAngle = fieldReader_.ToFloat();
                hasField14 = true;
                break;
            }
            case 15:
            {
                // The second required string is read the same way; an empty string still sets its
                // flag, since only presence is tracked.
                message.AccelerationBuffTemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField15 = true;
                break;
            }
            case 16:
            {
                message.AccelerationBuffDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField16 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // A zero-length base block is skipped, leaving the SkillTemplate fields as
                // constructed. Tag 127 has no flag, so its absence is not reported by this method.
                if (baseRef_.Length > 0)
                {
                    // A reader limited to the block's bounds keeps SkillTemplate_Serializer from
                    // reading into the surrounding fields.
                    var innerReader_ = new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length);
                    SkillTemplate_Serializer.DeserializeFields_Static(message, innerReader_);

                }
                break;
            }
            }
        }
        // Checks run from tag 2 upward, so the lowest missing tag is reported. For example, a
        // buffer lacking tags 9 and 15 reports field 9, ClimbSolveStep.
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 2, "ClimbOverWallDuration"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 3, "ClimbingOverWallHighestDuration"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 4, "ClimbingOverWallMoveDuration"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 5, "ClimbingOverWallDropDuration"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 6, "ClimbedOverWallDuration"); }
        if (!hasField7)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 7, "ClimbOverWallBuffTemplateId"); }
        if (!hasField8)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 8, "ClimbExtraRadius"); }
        if (!hasField9)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 9, "ClimbSolveStep"); }
        if (!hasField10)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 10, "ClimbSolveStepCount"); }
        if (!hasField11)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 11, "QueryWallRadius"); }
        if (!hasField12)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 12, "HorizontalWallWidth"); }
        if (!hasField13)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 13, "VerticalWallWidth"); }
        if (!hasField14)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 14, "ClimbQueryAngle"); }
        if (!hasField15)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 15, "AccelerationBuffTemplateId"); }
        if (!hasField16)                                            { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 16, "AccelerationBuffDuration"); }
    }

    public static ClimbOverWallTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null or empty input reports tag 2, the first required field here since tag 1 does not
        // exist. Placing this check first keeps the later buffer.Length reads away from null.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ClimbOverWallTemplate), 2, "ClimbOverWallDuration"); }
        // start must point at an existing byte; start equal to the buffer length is rejected.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // The window must end inside the buffer: with 20 bytes, start 5 and length 16 give 21 >
        // 20, which throws.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new ClimbOverWallTemplate();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[], int, int)"/>.</summary>
    public ClimbOverWallTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[])"/>.</summary>
    public ClimbOverWallTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes (null, 0, 0) and so throws the tag-2 missing-field exception
        // instead of returning null.
        if (buffer == null)
        {
            return Deserialize_Static(null, 0, 0);
        }
        else
        {
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[], int, int)"/>.</summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[])"/>.</summary>
    object IProtoSerializer.Deserialize(byte[] buffer)
    {
        // The interface overload handles null the same way.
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
