/*
 * Serializes an EnergyCookieTemplate by nesting the bytes from AddBuffItemTemplate_Serializer and
 * then adding two required fields of its own. On read, the tag-127 block goes back to that
 * serializer's DeserializeFields_Static together with the same message object, so inherited and
 * own fields end up on one instance. HoldingBuffTemplateId (tag 1) and HoldingDuration (tag 2)
 * must both be present, otherwise both writing and reading fail. Deserialize_Static validates the
 * byte range before anything is parsed.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes EnergyCookieTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class EnergyCookieTemplate_Serializer : IProtoSerializer<EnergyCookieTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly EnergyCookieTemplate_Serializer Instance = new EnergyCookieTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("3c5dc803-5814-5486-17ff-5eb7c76c74e7");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(EnergyCookieTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Passing message straight to the base serializer works because EnergyCookieTemplate is
        // accepted as the base type. Because this block is written before the null check below, a
        // missing id throws only after this work has been done.
        writer_.WriteBytes(127, AddBuffItemTemplate_Serializer.Serialize_Static(message));
        if (message.HoldingBuffTemplateId == null)   { throw new ProtoMissingRequiredFieldException(typeof(EnergyCookieTemplate), 1, "HoldingBuffTemplateId"); }
        writer_.WriteString(1, message.HoldingBuffTemplateId, ProtoFieldEncoding.Length);
        // HoldingDuration is always written, 0 included, which keeps the required check on read
        // satisfied.
        writer_.WriteUInt32(2, message.HoldingDuration, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(EnergyCookieTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((EnergyCookieTemplate) message);
    }

    public static void DeserializeFields_Static(EnergyCookieTemplate message, ProtoReader reader)
    {
        // Flags for the two required tags only; tag 127 is not tracked, so input without a base
        // block still passes these checks.
        var hasField1 = false;
        var hasField2 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.HoldingBuffTemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.HoldingDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // A zero-length base block skips the base reader entirely, so the inherited fields
                // keep their constructed values.
                if (baseRef_.Length > 0)
                {
                    // A separate ProtoReader over just this slice keeps the base block's tags
                    // apart from this type's tags 1 and 2.
                    AddBuffItemTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // Checks run in tag order, so input missing both fields reports HoldingBuffTemplateId.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(EnergyCookieTemplate), 1, "HoldingBuffTemplateId"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(EnergyCookieTemplate), 2, "HoldingDuration"); }
    }

    public static EnergyCookieTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input cannot hold the required id, so it throws instead of returning a default
        // object.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(EnergyCookieTemplate), 1, "HoldingBuffTemplateId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new EnergyCookieTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public EnergyCookieTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public EnergyCookieTemplate Deserialize(byte[] buffer)
    {
        return Deserialize_Static(buffer, 0, buffer == null ? 0 : buffer.Length);
    }

    object IProtoSerializer.Deserialize(byte[] buffer)
    {
        return Deserialize(buffer);
    }

    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }
}
}
