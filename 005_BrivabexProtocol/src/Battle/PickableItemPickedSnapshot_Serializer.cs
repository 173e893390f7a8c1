/*
 * Converts a PickableItemPickedSnapshot to bytes and back. Its single field is PickerEntityId, an
 * unsigned integer written as varint field 1. Decoding accepts fields in any order, ignores
 * unknown tags, and throws if field 1 never appears.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes PickableItemPickedSnapshot.
/// </summary>
public class PickableItemPickedSnapshot_Serializer : IProtoSerializer<PickableItemPickedSnapshot>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// One shared instance for callers that need the interface types; the static methods can also
    /// be called directly.
    /// </summary>
    public static readonly PickableItemPickedSnapshot_Serializer Instance = new PickableItemPickedSnapshot_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("292d89f7-fb7c-1980-e38d-d6e279db5c07");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(PickableItemPickedSnapshot message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // As a varint, a small id takes fewer bytes; for example 5 fits in one byte while 300
        // needs two.
        writer_.WriteUInt32(1, message.PickerEntityId, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(PickableItemPickedSnapshot message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((PickableItemPickedSnapshot) message);
    }

    public static void DeserializeFields_Static(PickableItemPickedSnapshot message, ProtoReader reader)
    {
        // Set only when tag 1 is read, so an id of 0 that was actually sent still counts as
        // present.
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // Uses the same unsigned varint encoding as the writer; a mismatch would misread
                // the id.
                message.PickerEntityId = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            }
        }
        // Thrown after the loop, so no half-built snapshot reaches the caller.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(PickableItemPickedSnapshot), 1, "PickerEntityId"); }
    }

    public static PickableItemPickedSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null or zero-length input cannot hold the id, so it fails the same way as the check
        // after the loop.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(PickableItemPickedSnapshot), 1, "PickerEntityId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // Example: start 2 and length 4 on a 5-byte buffer ends at 6, past the buffer, and throws
        // for length.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new PickableItemPickedSnapshot();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public PickableItemPickedSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public PickableItemPickedSnapshot Deserialize(byte[] buffer)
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
