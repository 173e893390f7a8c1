/*
 * Converts BiggerTemplate messages to and from ProtoSharp tagged-field byte buffers.
 * Serialize_Static first embeds the SkillTemplate part, produced by SkillTemplate_Serializer, as a
 * bytes field under tag 127, then writes its own tags 1 to 8. DeserializeFields_Static reads tags
 * in whatever order they arrive and passes the tag-127 block back to SkillTemplate_Serializer, so
 * those inherited fields are set on the same object. Every typed, untyped and interface entry
 * point forwards to these static methods, so no per-call state is kept and one shared Instance
 * serves all callers.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
public class BiggerTemplate_Serializer : IProtoSerializer<BiggerTemplate>
{
    /// <summary>
    /// Shared instance for callers that need an IProtoSerializer&lt;BiggerTemplate&gt; object; the
    /// class has no instance fields, so reusing it across calls changes nothing between them.
    /// </summary>
    public static readonly BiggerTemplate_Serializer Instance = new BiggerTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier reported through MetaId; every instance returns this same value.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("ef029cb0-1b58-354b-92b8-2051dc7d817f");

    public byte[] MetaData
    {
        get { return MetaData_Static; }
    }

    /// <summary>
    /// No metadata bytes are kept for this type, so MetaData returns null and callers have to allow
    /// for that.
    /// </summary>
    public static readonly byte[] MetaData_Static = null;

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return ReferenceMetaProviders_Static; }
    }

    /// <summary>
    /// Also null, so ReferenceMetaProviders returns no provider array.
    /// </summary>
    public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    public static byte[] Serialize_Static(BiggerTemplate message)
    {
        // A null message is rejected before a writer exists, so no partial buffer is ever
        // produced.
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The inherited SkillTemplate fields are serialized on their own and nested as one bytes
        // field under tag 127. They are written first, but the reader dispatches on tag, so their
        // position in the buffer does not matter.
        writer_.WriteBytes(127, SkillTemplate_Serializer.Serialize_Static(message));
        writer_.WriteUInt32(1, message.BiggerDuration, ProtoFieldEncoding.Varint);
        // Field 2 is required: a null id throws here, and the fields already written are dropped
        // with the writer, so the caller gets an exception and no bytes.
        if (message.BiggerBuffTemplateId == null)               { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 2, "BiggerBuffTemplateId"); }
        writer_.WriteString(2, message.BiggerBuffTemplateId, ProtoFieldEncoding.Length);
        writer_.WriteFloat(3, message.NewRadius);
        writer_.WriteFloat(4, message.NewOffsetX);
        writer_.WriteFloat(5, message.NewOffsetY);
        writer_.WriteFloat(6, message.AttackOffsetX);
        writer_.WriteFloat(7, message.AttackOffsetY);
        writer_.WriteFloat(8, message.AttackRadius);
        return writer_.ToBytesBuffer();
    }

    
    public static byte[] SerializeObject_Static(object message)
    {
        // Untyped entry point: an object of another type fails at the cast with
        // InvalidCastException, while null passes the cast and then hits the ArgumentNullException
        // in Serialize_Static.
        return Serialize_Static((BiggerTemplate) message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    public byte[] Serialize(BiggerTemplate message)
    {
        return Serialize_Static(message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((BiggerTemplate) message);
    }

    /// <summary>
    /// Fills an object the caller has already created instead of returning a new one; the tag-127
    /// branch uses the same pattern to let SkillTemplate_Serializer fill the inherited part of this
    /// message.
    /// </summary>
    public static void DeserializeFields_Static(BiggerTemplate message, ProtoReader reader)
    {
        // There is one flag for each required own field, set when its tag is read; the flags are
        // checked only after the whole buffer has been consumed.
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
        var hasField7 = false;
        var hasField8 = false;
        foreach (var fieldReader_ in reader)
        {
            // A tag with no matching case is skipped without error. A tag that appears twice
            // overwrites its earlier value, so the last occurrence wins.
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.BiggerDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.BiggerBuffTemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.NewRadius = fieldReader_.ToFloat();
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.NewOffsetX = fieldReader_.ToFloat();
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.NewOffsetY = fieldReader_.ToFloat();
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.AttackOffsetX = fieldReader_.ToFloat();
                hasField6 = true;
                break;
            }
            case 7:
            {
                message.AttackOffsetY = fieldReader_.ToFloat();
                hasField7 = true;
                break;
            }
            case 8:
            {
                message.AttackRadius = fieldReader_.ToFloat();
                hasField8 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // An empty tag-127 block is skipped, leaving the inherited fields as the
                // constructor set them. No flag tracks tag 127, so a buffer without it passes the
                // checks below.
                if (baseRef_.Length > 0)
                {
                    // The sub-reader is bounded to the block's start and length, so the base
                    // routine cannot read past it into this type's own fields.
                    var innerReader_ = new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length);
                    SkillTemplate_Serializer.DeserializeFields_Static(message, innerReader_);

                }
                break;
            }
            }
        }
        // Checks run in tag order, so the exception names the lowest missing tag. For example, a
        // buffer holding only tags 3 and 8 reports field 1, BiggerDuration.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 1, "BiggerDuration"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 2, "BiggerBuffTemplateId"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 3, "NewRadius"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 4, "NewOffsetX"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 5, "NewOffsetY"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 6, "AttackOffsetX"); }
        if (!hasField7)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 7, "AttackOffsetY"); }
        if (!hasField8)                                             { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 8, "AttackRadius"); }
    }

    public static BiggerTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null or zero-length input is treated as a message with no fields and reports field 1
        // as missing. This test comes before the range checks, so a null buffer is never
        // dereferenced.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(BiggerTemplate), 1, "BiggerDuration"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // The window must end inside the buffer: with a 10-byte buffer, start 4 and length 7 give
        // 11 > 10, which throws.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BiggerTemplate();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[], int, int)"/>.</summary>
    public BiggerTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[])"/>.</summary>
    public BiggerTemplate Deserialize(byte[] buffer)
    {
        // A null buffer is forwarded as (null, 0, 0), so it ends in the same missing-field
        // exception as an empty buffer instead of returning null.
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
        // The same null handling as the typed overload applies through the interface.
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
