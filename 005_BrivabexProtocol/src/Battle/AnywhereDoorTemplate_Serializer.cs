/*
 * Converts AnywhereDoorTemplate to and from bytes whose only field is tag 127, a nested block made
 * by ItemTemplate_Serializer for the base fields. Writing encodes the message with that serializer
 * and wraps the result. Reading unwraps the block and hands a reader over it to the base field
 * reader, which fills the same instance. Empty input yields a default object, since no field here
 * is required.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes AnywhereDoorTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class AnywhereDoorTemplate_Serializer : IProtoSerializer<AnywhereDoorTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly AnywhereDoorTemplate_Serializer Instance = new AnywhereDoorTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("4b406260-9d3f-cf63-d767-34468485b7bf");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(AnywhereDoorTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The whole message goes to the base serializer, so only what that serializer writes is
        // kept; no door-specific field is written.
        writer_.WriteBytes(127, ItemTemplate_Serializer.Serialize_Static(message));
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(AnywhereDoorTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((AnywhereDoorTemplate) message);
    }

    public static void DeserializeFields_Static(AnywhereDoorTemplate message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 127:
            {
                // Reference into the input buffer; the nested reader covers just this block's
                // start and length.
                var baseRef_ = fieldReader_.ToBytesRef();
                // An empty block is skipped, which leaves the base fields at their defaults.
                if (baseRef_.Length > 0)
                {
                    // Base fields are written onto the same result object, not onto a copy.
                    ItemTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
    }

    public static AnywhereDoorTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Null or empty input, or a length of 0, returns a fresh default instance instead of
        // throwing.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new AnywhereDoorTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new AnywhereDoorTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public AnywhereDoorTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnywhereDoorTemplate Deserialize(byte[] buffer)
    {
        // A null buffer maps to length 0, which takes the empty-input branch and returns a default
        // instance.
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
