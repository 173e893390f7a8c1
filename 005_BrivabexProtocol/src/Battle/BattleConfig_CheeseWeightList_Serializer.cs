/*
 * Converts BattleConfig.CheeseWeightList to and from bytes; its content is a repeated
 * CheeseWeights field under tag 1. Each element is written as its own block produced by the
 * generic ProtoSerializer for CheeseWeight. Each tag-1 block that is read is decoded by that same
 * serializer and appended. A null array and an empty array both write no fields, and empty input
 * reads back as a default list.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes BattleConfig+CheeseWeightList.
/// </summary>
public class BattleConfig_CheeseWeightList_Serializer : IProtoSerializer<BattleConfig.CheeseWeightList>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly BattleConfig_CheeseWeightList_Serializer Instance = new BattleConfig_CheeseWeightList_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("6004a28b-31f6-9ba9-26e3-d0a66b3f0275");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(BattleConfig.CheeseWeightList message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // A null array is treated like an empty one, so no tag 1 field is written.
        if (message.CheeseWeights != null)
        {
            foreach (var item_ in message.CheeseWeights)
            {
                // A null element cannot be encoded as a block, so a single null stops the whole
                // write with an exception.
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                // One tag 1 field is written per element in array order, and reading restores that
                // order.
                writer_.WriteBytes(1, ProtoSerializer<BattleConfig.CheeseWeight>.Instance.Serialize(item_));
            }
        }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(BattleConfig.CheeseWeightList message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((BattleConfig.CheeseWeightList) message);
    }

    public static void DeserializeFields_Static(BattleConfig.CheeseWeightList message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // The array is copied into a list, extended by one, and written back, so three tag
                // 1 fields leave arrays of length 1, then 2, then 3. An array already present on
                // the message is kept and appended to.
                var list_ = message.CheeseWeights == null ? new System.Collections.Generic.List<BattleConfig.CheeseWeight>() : new System.Collections.Generic.List<BattleConfig.CheeseWeight>(message.CheeseWeights);
                // Decoded over the referenced slice of the input, without copying the bytes first.
                list_.Add(ProtoSerializer<BattleConfig.CheeseWeight>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.CheeseWeights = list_.ToArray();
                break;
            }
            }
        }
    }

    public static BattleConfig.CheeseWeightList Deserialize_Static(byte[] buffer, int start, int length)
    {
        // No field is required, so empty input gives a default list instead of an exception.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new BattleConfig.CheeseWeightList(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BattleConfig.CheeseWeightList();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public BattleConfig.CheeseWeightList Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public BattleConfig.CheeseWeightList Deserialize(byte[] buffer)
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
