/*
 * Converts a NonBlockableElementTemplate to bytes and back without any fields of its own. The work
 * goes to SceneElementTemplate_Serializer, whose output becomes the only field on write and is
 * unwrapped on read. The static methods hold the logic, and the instance and interface members
 * only forward to them. Empty or null input reads back as a default object, not an error.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes NonBlockableElementTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class NonBlockableElementTemplate_Serializer : IProtoSerializer<NonBlockableElementTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// Shared instance; the class holds no instance state, so one object serves every caller.
    /// </summary>
    public static readonly NonBlockableElementTemplate_Serializer Instance = new NonBlockableElementTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("fe4ca9b4-4904-47bf-c44b-8c7feaeaa229");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(NonBlockableElementTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The base is encoded into its own buffer first and then embedded, so the outer message is
        // just that buffer under one tag.
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(NonBlockableElementTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((NonBlockableElementTemplate) message);
    }

    public static void DeserializeFields_Static(NonBlockableElementTemplate message, ProtoReader reader)
    {
        // Tags other than 127 match no case and are ignored, so extra fields in the input are
        // skipped.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // An empty block is skipped, leaving the base fields at their defaults.
                if (baseRef_.Length > 0)
                {
                    SceneElementTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
    }

    public static NonBlockableElementTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Runs before the range checks, so a length of 0 returns an empty object even when start
        // lies outside the buffer.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new NonBlockableElementTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new NonBlockableElementTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public NonBlockableElementTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public NonBlockableElementTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and takes the empty-object path.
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
