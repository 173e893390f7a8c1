/*
 * Converts a TombstoneTemplate to and from protocol bytes. The base-type fields, produced by
 * ItemTemplate_Serializer, are embedded as one bytes field under tag 127. The type's own fields
 * are seven required values under tags 1 and 3 to 8, a repeated list under tag 2, and a nested
 * QteTemplate under tag 5 that the registered QteTemplate serializer handles. Reading applies the
 * tags in any order to a new object and checks the required ones afterwards. The instance and
 * interface members only forward to the static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes TombstoneTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class TombstoneTemplate_Serializer : IProtoSerializer<TombstoneTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly TombstoneTemplate_Serializer Instance = new TombstoneTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("10138047-3f5d-f718-4fb9-32300321c0e9");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(TombstoneTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Serializing the base object into its own byte block keeps its tag numbers apart from
        // this type's tags 1 to 8.
        writer_.WriteBytes(127, ItemTemplate_Serializer.Serialize_Static(message));
        writer_.WriteUInt32(1, message.ChargePrepareDuration, ProtoFieldEncoding.Varint);
        // A null MaxEnergies and an empty one both write nothing, so the reader cannot tell them
        // apart. Each element becomes its own tag-2 field rather than one packed block.
        if (message.MaxEnergies != null)
        {
            foreach (var item_ in message.MaxEnergies)
            {
                writer_.WriteUInt32(2, item_, ProtoFieldEncoding.Varint);
            }
        }
        writer_.WriteUInt32(3, message.EnergyAutoChargeSpeed, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(4, message.EnergyChargeSpeed, ProtoFieldEncoding.Varint);
        // This null check sits just before Qte is used, so the base block and tags 1 to 4 may
        // already be in the writer when it throws. The writer is then dropped along with the
        // exception.
        if (message.Qte == null)   { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 5, "Qte"); }
        // Qte goes through ProtoSerializer<QteTemplate>.Instance and is stored as a
        // length-delimited bytes field, and case 5 reads it back the same way.
        writer_.WriteBytes(5, ProtoSerializer<QteTemplate>.Instance.Serialize(message.Qte));
        writer_.WriteUInt32(6, message.QteMaxEnergy, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(7, message.AppearDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(8, message.DisappearDuration, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(TombstoneTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((TombstoneTemplate) message);
    }

    public static void DeserializeFields_Static(TombstoneTemplate message, ProtoReader reader)
    {
        // Tag 2 has no flag because MaxEnergies is optional, while every other own tag must appear
        // at least once.
        var hasField1 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
        var hasField7 = false;
        var hasField8 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.ChargePrepareDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                // Each tag-2 field copies the current array into a list, appends one value and
                // stores a new array, so the values keep their wire order. For example, fields 3,
                // 5 and 7 give {3, 5, 7}. With no tag 2 at all, the property is left as it was.
                var list_ = message.MaxEnergies == null ? new System.Collections.Generic.List<uint>() : new System.Collections.Generic.List<uint>(message.MaxEnergies);
                list_.Add(fieldReader_.ToUInt32(ProtoFieldEncoding.Varint));
                message.MaxEnergies = list_.ToArray();
                break;
            }
            case 3:
            {
                message.EnergyAutoChargeSpeed = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.EnergyChargeSpeed = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField4 = true;
                break;
            }
            case 5:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // A later tag 5 replaces the whole Qte rather than merging into it.
                message.Qte = ProtoSerializer<QteTemplate>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length);
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.QteMaxEnergy = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField6 = true;
                break;
            }
            case 7:
            {
                message.AppearDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField7 = true;
                break;
            }
            case 8:
            {
                message.DisappearDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField8 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // An empty base block is skipped, which leaves the base fields as the new instance
                // set them.
                if (baseRef_.Length > 0)
                {
                    ItemTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // The required fields are checked after the loop in tag order, so the exception always
        // names the lowest missing tag.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 1, "ChargePrepareDuration"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 3, "EnergyAutoChargeSpeed"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 4, "EnergyChargeSpeed"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 5, "Qte"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 6, "QteMaxEnergy"); }
        if (!hasField7)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 7, "AppearDuration"); }
        if (!hasField8)                                             { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 8, "DisappearDuration"); }
    }

    public static TombstoneTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input, including the null buffer that Deserialize(byte[]) passes as length 0, is
        // reported as a missing tag 1 before the range checks run.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(TombstoneTemplate), 1, "ChargePrepareDuration"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // For example, a 10-byte buffer accepts start 4 with length 6, but length 7 fails because
        // 4 + 7 exceeds 10.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new TombstoneTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public TombstoneTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public TombstoneTemplate Deserialize(byte[] buffer)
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
