/*
 * Converts a TreasureTemplate to and from protocol bytes. The ItemTemplate_Serializer output for
 * the base-type fields is embedded under tag 127, followed by two required strings under tags 1
 * and 2. DeserializeFields_Static applies the tags in any order to the given object and only
 * afterwards checks that both strings arrived. Deserialize_Static wraps it with input checks and a
 * fresh instance, and all instance and interface members forward to these static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes TreasureTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class TreasureTemplate_Serializer : IProtoSerializer<TreasureTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly TreasureTemplate_Serializer Instance = new TreasureTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("680e4552-e675-cbac-d96b-e33f1cf450da");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(TreasureTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteBytes(127, ItemTemplate_Serializer.Serialize_Static(message));
        // A null id stops the write with the missing-field exception. An empty string is still
        // written, and it reads back as present.
        if (message.CatPickableItemWeightId == null)   { throw new ProtoMissingRequiredFieldException(typeof(TreasureTemplate), 1, "CatPickableItemWeightId"); }
        writer_.WriteString(1, message.CatPickableItemWeightId, ProtoFieldEncoding.Length);
        if (message.MousePickableItemWeightId == null)   { throw new ProtoMissingRequiredFieldException(typeof(TreasureTemplate), 2, "MousePickableItemWeightId"); }
        writer_.WriteString(2, message.MousePickableItemWeightId, ProtoFieldEncoding.Length);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(TreasureTemplate message)
    {
        return Serialize_Static(message);
    }

    /// <summary>
    /// A wrong runtime type fails the cast with InvalidCastException. A null reference passes the
    /// cast and then fails the null check in Serialize_Static.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((TreasureTemplate) message);
    }

    public static void DeserializeFields_Static(TreasureTemplate message, ProtoReader reader)
    {
        // Each flag turns true on the first matching tag. A repeated tag overwrites the string, so
        // the last one wins.
        var hasField1 = false;
        var hasField2 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.CatPickableItemWeightId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.MousePickableItemWeightId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField2 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // A zero-length base block is skipped, so the base reader only runs on non-empty
                // data.
                if (baseRef_.Length > 0)
                {
                    ItemTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // Tag 1 is checked first, so when both strings are absent the error names
        // CatPickableItemWeightId.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(TreasureTemplate), 1, "CatPickableItemWeightId"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(TreasureTemplate), 2, "MousePickableItemWeightId"); }
    }

    public static TreasureTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Null, empty or zero-length input is reported as a missing tag 1 before start and length
        // are checked.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(TreasureTemplate), 1, "CatPickableItemWeightId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // The slice must lie inside the buffer. For example, start 2 with length 5 needs a buffer
        // of at least 7 bytes.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new TreasureTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public TreasureTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public TreasureTemplate Deserialize(byte[] buffer)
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
