/*
 * Converts a SkillPillTemplate to and from ProtoSharp's tagged form. All of its content is the
 * base level encoded by AddBuffItemTemplate_Serializer, carried as a single tag-127 byte block.
 * This level declares no fields and no required tags.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SkillPillTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class SkillPillTemplate_Serializer : IProtoSerializer<SkillPillTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly SkillPillTemplate_Serializer Instance = new SkillPillTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("c062e32b-b8e5-f409-0874-d8fdafac0a69");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SkillPillTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The only output is the base block, so the bytes are one tag-127 entry wrapping whatever
        // AddBuffItemTemplate_Serializer writes.
        writer_.WriteBytes(127, AddBuffItemTemplate_Serializer.Serialize_Static(message));
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SkillPillTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SkillPillTemplate) message);
    }

    public static void DeserializeFields_Static(SkillPillTemplate message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            // Every other tag is passed over without error. A zero-length base block is skipped,
            // leaving the base fields as constructed.
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                if (baseRef_.Length > 0)
                {
                    AddBuffItemTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
    }

    public static SkillPillTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // With nothing required at this level, null or empty input returns a new default object
        // instead of throwing. The range checks apply only to non-empty input.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new SkillPillTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SkillPillTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SkillPillTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkillPillTemplate Deserialize(byte[] buffer)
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
