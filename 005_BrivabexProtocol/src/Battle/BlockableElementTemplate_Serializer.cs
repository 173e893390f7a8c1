/*
 * Serializes BlockableElementTemplate by wrapping its inherited fields in one nested block.
 * Serialize_Static hands the message to SceneElementTemplate_Serializer and stores the returned
 * bytes as a single tag 127 field. DeserializeFields_Static reverses this by opening a nested
 * ProtoReader over the tag 127 bytes and letting the base serializer fill the same object. The
 * type adds no fields of its own, so tag 127 is the only tag written or read.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes BlockableElementTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class BlockableElementTemplate_Serializer : IProtoSerializer<BlockableElementTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly BlockableElementTemplate_Serializer Instance = new BlockableElementTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("483941a6-78d2-64d5-0f9a-d23ac981f747");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(BlockableElementTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The nested block is produced by the base type's serializer and must be read back by its
        // DeserializeFields_Static under this same tag 127.
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(BlockableElementTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((BlockableElementTemplate) message);
    }

    public static void DeserializeFields_Static(BlockableElementTemplate message, ProtoReader reader)
    {
        // Tags other than 127 have no case and are passed over.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // A zero-length block is skipped, leaving the base fields at their constructed
                // values rather than parsing an empty range.
                if (baseRef_.Length > 0)
                {
                    SceneElementTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
    }

    public static BlockableElementTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty or null input yields a fresh default object instead of an exception, because
        // nothing here is checked as required; this check runs before the range checks, so a zero
        // length with any start returns normally.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new BlockableElementTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BlockableElementTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public BlockableElementTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public BlockableElementTemplate Deserialize(byte[] buffer)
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
