/*
 * Converts BattleConfig.CheeseWeight.Cheese to and from bytes: a required string Id under tag 1
 * and a repeated Items field under tag 2. Each item is a nested block from the generic
 * ProtoSerializer for CheeseWeight.Item. Writing checks Id first and then emits the items in array
 * order. Reading takes fields in whatever order they arrive, appends each item, and checks once at
 * the end that tag 1 was seen; every entry point forwards to these static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes BattleConfig+CheeseWeight+Cheese.
/// </summary>
public class BattleConfig_CheeseWeight_Cheese_Serializer : IProtoSerializer<BattleConfig.CheeseWeight.Cheese>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly BattleConfig_CheeseWeight_Cheese_Serializer Instance = new BattleConfig_CheeseWeight_Cheese_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("a767d574-9473-7119-7d86-01d262b01b01");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(BattleConfig.CheeseWeight.Cheese message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Id is required, so a null Id throws before any item is written.
        if (message.Id == null)   { throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight.Cheese), 1, "Id"); }
        // This encoding must match the one used when reading tag 1, or Id will not round-trip.
        writer_.WriteString(1, message.Id, ProtoFieldEncoding.Length);
        // A null Items array writes no tag 2 fields, the same as an empty array.
        if (message.Items != null)
        {
            foreach (var item_ in message.Items)
            {
                // One null item aborts the write with an exception, so no partial buffer is
                // returned.
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(2, ProtoSerializer<BattleConfig.CheeseWeight.Item>.Instance.Serialize(item_));
            }
        }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(BattleConfig.CheeseWeight.Cheese message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((BattleConfig.CheeseWeight.Cheese) message);
    }

    public static void DeserializeFields_Static(BattleConfig.CheeseWeight.Cheese message, ProtoReader reader)
    {
        // Records whether tag 1 appeared anywhere in the input; unknown tags are skipped and do
        // not affect it.
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // If tag 1 repeats, the last value wins.
                message.Id = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 2:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // The current array is copied into a list, one item is added, and the list is
                // stored back, so two tag 2 fields give arrays of length 1 and then 2, in input
                // order.
                var list_ = message.Items == null ? new System.Collections.Generic.List<BattleConfig.CheeseWeight.Item>() : new System.Collections.Generic.List<BattleConfig.CheeseWeight.Item>(message.Items);
                // Each item is decoded only over its own slice of the input buffer.
                list_.Add(ProtoSerializer<BattleConfig.CheeseWeight.Item>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Items = list_.ToArray();
                break;
            }
            }
        }
        // The check runs after the loop, so tag 1 may appear after the items.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight.Cheese), 1, "Id"); }
    }

    public static BattleConfig.CheeseWeight.Cheese Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input cannot carry Id, so a null buffer, a zero-length buffer or a zero length
        // throws the missing-field exception rather than returning a default.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.CheeseWeight.Cheese), 1, "Id"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // Example: with an 8-byte buffer, start 6 and length 3 fail this check because 6+3 > 8.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BattleConfig.CheeseWeight.Cheese();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public BattleConfig.CheeseWeight.Cheese Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public BattleConfig.CheeseWeight.Cheese Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and therefore hits the missing-field exception.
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
