/*
 * Converts SkillTemplate messages to and from the ProtoSharp wire format. Serialize_Static writes
 * tags 1, 3 to 5 and 8 to 14 in ascending order, and every overload and interface method forwards
 * to it. DeserializeFields_Static reads the fields back in whatever order they arrive. Only after
 * the whole range is consumed does it check that tags 1, 3, 4, 5, 8 and 11 were seen.
 * Deserialize_Static validates the buffer range, builds a new SkillTemplate and hands it to
 * DeserializeFields_Static, so a message missing a required field fails with
 * ProtoMissingRequiredFieldException instead of being returned.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SkillTemplate.
/// </summary>
public class SkillTemplate_Serializer : IProtoSerializer<SkillTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// Stateless shared instance. Every member forwards to the static methods.
    /// </summary>
    public static readonly SkillTemplate_Serializer Instance = new SkillTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier returned by MetaId. MetaData and ReferenceMetaProviders below both return
    /// null.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("76960c55-eaed-7634-5413-c50d3b911c31");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SkillTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Id is the only required field that can be null, so it is the only one checked. The
        // exception is thrown before any field is written.
        if (message.Id == null)   { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 1, "Id"); }
        writer_.WriteString(1, message.Id, ProtoFieldEncoding.Length);
        // Required value-type fields are always written, even when zero.
        writer_.WriteUInt32(3, message.CooldownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteBool(4, message.AutoAbortCheeseTransport);
        // Role goes on the wire as its int value. On reading it is cast back with no range check,
        // so a number with no named CharacterRole member comes through unchanged.
        writer_.WriteInt32(5, (int)message.Role, ProtoFieldEncoding.Varint);
        // Repeated string fields work the same way. A null collection writes nothing, while a null
        // element aborts the whole call with ProtoNullValueException. Each element becomes its own
        // tag-6 entry, in collection order.
        if (message.CanImmuneBuffSkills != null)
        {
            foreach (var item_ in message.CanImmuneBuffSkills)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteString(6, item_, ProtoFieldEncoding.Length);
            }
        }
        if (message.CanInterruptSkills != null)
        {
            foreach (var item_ in message.CanInterruptSkills)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteString(7, item_, ProtoFieldEncoding.Length);
            }
        }
        writer_.WriteUInt32(8, message.UnlockLevel, ProtoFieldEncoding.Varint);
        // The two nullable prices are written only when they hold a value, so an absent tag on the
        // wire stands for no value.
        if (message.UnlockGold.HasValue)   { writer_.WriteUInt32(9, message.UnlockGold.Value, ProtoFieldEncoding.Varint); }
        if (message.UnlockDiamond.HasValue)   { writer_.WriteUInt32(10, message.UnlockDiamond.Value, ProtoFieldEncoding.Varint); }
        writer_.WriteUInt32(11, message.ShowOrder, ProtoFieldEncoding.Varint);
        if (message.CanInterruptItems != null)
        {
            foreach (var item_ in message.CanInterruptItems)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteString(12, item_, ProtoFieldEncoding.Length);
            }
        }
        if (message.CanImmuneItems != null)
        {
            foreach (var item_ in message.CanImmuneItems)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteString(13, item_, ProtoFieldEncoding.Length);
            }
        }
        if (message.Tags != null)
        {
            foreach (var item_ in message.Tags)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteString(14, item_, ProtoFieldEncoding.Length);
            }
        }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SkillTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SkillTemplate) message);
    }

    public static void DeserializeFields_Static(SkillTemplate message, ProtoReader reader)
    {
        // One flag per required tag. Repeated fields and the optional tags 9 and 10 are not
        // tracked, because their absence is allowed.
        var hasField1 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField8 = false;
        var hasField11 = false;
        // Tags with no case, including tag 2, are skipped. A scalar tag seen twice keeps the later
        // value, since each case overwrites the property.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.Id = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 3:
            {
                message.CooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.AutoAbortCheeseTransport = fieldReader_.ToBool();
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.Role = (CharacterRole)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField5 = true;
                break;
            }
            case 6:
            {
                // Each occurrence copies the current array into a new list, appends one string and
                // stores a fresh array, so values keep wire order. For example, tag-6 entries "a"
                // then "b" give ["a"] after the first and ["a","b"] after the second. Tags 7, 12,
                // 13 and 14 repeat this pattern.
                var list_ = message.CanImmuneBuffSkills == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(message.CanImmuneBuffSkills);
                list_.Add(fieldReader_.ToString(ProtoFieldEncoding.Length));
                message.CanImmuneBuffSkills = list_.ToArray();
                break;
            }
            case 7:
            {
                var list_ = message.CanInterruptSkills == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(message.CanInterruptSkills);
                list_.Add(fieldReader_.ToString(ProtoFieldEncoding.Length));
                message.CanInterruptSkills = list_.ToArray();
                break;
            }
            case 8:
            {
                message.UnlockLevel = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField8 = true;
                break;
            }
            case 9:
            {
                // The uint is assigned to the nullable property, so a tag-9 entry gives HasValue
                // true. Without tag 9 the property stays as the new SkillTemplate had it.
                message.UnlockGold = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 10:
            {
                message.UnlockDiamond = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 11:
            {
                message.ShowOrder = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField11 = true;
                break;
            }
            case 12:
            {
                var list_ = message.CanInterruptItems == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(message.CanInterruptItems);
                list_.Add(fieldReader_.ToString(ProtoFieldEncoding.Length));
                message.CanInterruptItems = list_.ToArray();
                break;
            }
            case 13:
            {
                var list_ = message.CanImmuneItems == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(message.CanImmuneItems);
                list_.Add(fieldReader_.ToString(ProtoFieldEncoding.Length));
                message.CanImmuneItems = list_.ToArray();
                break;
            }
            case 14:
            {
                var list_ = message.Tags == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(message.Tags);
                list_.Add(fieldReader_.ToString(ProtoFieldEncoding.Length));
                message.Tags = list_.ToArray();
                break;
            }
            }
        }
        // The checks run after the loop, so field order on the wire does not matter. The first
        // missing tag in this order is the one reported.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 1, "Id"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 3, "CooldownDuration"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 4, "AutoAbortCheeseTransport"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 5, "Role"); }
        if (!hasField8)                                             { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 8, "UnlockLevel"); }
        if (!hasField11)                                             { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 11, "ShowOrder"); }
    }

    public static SkillTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // An empty or absent input cannot hold the required Id, so it is reported as missing tag 1
        // instead of returning an empty template. Null is tested first, which keeps the
        // buffer.Length reads below from meeting a null buffer.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(SkillTemplate), 1, "Id"); }
        // start must index an element of buffer, and start + length must not pass its end. For
        // example, a 10-byte buffer accepts start 4 with length 6 but rejects length 7.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SkillTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SkillTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkillTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and so ends in the missing-Id exception.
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
