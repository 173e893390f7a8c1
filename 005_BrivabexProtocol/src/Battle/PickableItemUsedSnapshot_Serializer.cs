/*
 * Converts a PickableItemUsedSnapshot to bytes and back with one required field, PickerEntityId,
 * written as unsigned varint tag 1. Its layout matches the picked snapshot, and the bytes carry no
 * type marker, so only the caller's choice of serializer tells the two apart.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes PickableItemUsedSnapshot.
/// </summary>
public class PickableItemUsedSnapshot_Serializer : IProtoSerializer<PickableItemUsedSnapshot>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly PickableItemUsedSnapshot_Serializer Instance = new PickableItemUsedSnapshot_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Differs from the picked snapshot's identifier, although both payloads are built the same
    /// way.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("91defb12-fbc8-65a3-d318-9c32ab8fce22");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(PickableItemUsedSnapshot message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteUInt32(1, message.PickerEntityId, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(PickableItemUsedSnapshot message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((PickableItemUsedSnapshot) message);
    }

    public static void DeserializeFields_Static(PickableItemUsedSnapshot message, ProtoReader reader)
    {
        var hasField1 = false;
        // Each field the reader yields goes through the switch, and anything but tag 1 is passed
        // over.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.PickerEntityId = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            }
        }
        // Required-field check after reading, so field order in the input does not matter.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(PickableItemUsedSnapshot), 1, "PickerEntityId"); }
    }

    public static PickableItemUsedSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input throws here before any range check, so a zero length with a bad start
        // reports the missing id rather than the range.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(PickableItemUsedSnapshot), 1, "PickerEntityId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // A negative length is rejected here, since the zero-length check above lets it through.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new PickableItemUsedSnapshot();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public PickableItemUsedSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public PickableItemUsedSnapshot Deserialize(byte[] buffer)
    {
        // Null becomes length 0 and so hits the missing-id exception.
        return Deserialize_Static(buffer, 0, buffer == null ? 0 : buffer.Length);
    }

    object IProtoSerializer.Deserialize(byte[] buffer)
    {
        return Deserialize(buffer);
    }

    /// <summary>
    /// Non-generic path that goes straight to the static method, the same as the generic overload.
    /// </summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }
}
}
