/*
 * Converts a TelescopeTemplate to and from protocol bytes. Serialize_Static first writes the
 * base-type fields, produced by SceneElementTemplate_Serializer, as one bytes field under tag 127,
 * and then writes the type's own fields under tags 1 and 2. DeserializeFields_Static reverses
 * this. It reads tag 127 back through the same base serializer into the same object, and it checks
 * the two required tags once the loop is done. The instance methods and the IProtoSerializer
 * members only forward to the static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes TelescopeTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class TelescopeTemplate_Serializer : IProtoSerializer<TelescopeTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly TelescopeTemplate_Serializer Instance = new TelescopeTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("6aac52aa-7e1e-c3ab-4f3c-a0028df89fe1");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(TelescopeTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The whole base object becomes its own byte array inside a length-delimited field, so its
        // tag numbers cannot clash with tags 1 and 2 of this type.
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        // A null id stops the write with the same exception type the reader uses for an absent
        // field, and the partly filled writer is dropped with it.
        if (message.BuffTemplateId == null)   { throw new ProtoMissingRequiredFieldException(typeof(TelescopeTemplate), 1, "BuffTemplateId"); }
        writer_.WriteString(1, message.BuffTemplateId, ProtoFieldEncoding.Length);
        // TriggerRadius is a value type and is always written, so a value of 0 still counts as
        // present when read back.
        writer_.WriteFloat(2, message.TriggerRadius);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(TelescopeTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((TelescopeTemplate) message);
    }

    public static void DeserializeFields_Static(TelescopeTemplate message, ProtoReader reader)
    {
        // Each flag turns true when its tag is first seen. A tag that repeats just overwrites the
        // property, so the last value wins.
        var hasField1 = false;
        var hasField2 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.BuffTemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.TriggerRadius = fieldReader_.ToFloat();
                hasField2 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // A zero-length base block is skipped rather than parsed, which leaves the base
                // fields as the new instance set them.
                if (baseRef_.Length > 0)
                {
                    SceneElementTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // These checks run only after the loop, so by the time a missing field is reported, the
        // base block and the other tags have already been written into message.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(TelescopeTemplate), 1, "BuffTemplateId"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(TelescopeTemplate), 2, "TriggerRadius"); }
    }

    public static TelescopeTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null buffer, an empty buffer and a zero length all mean that no required field can be
        // present, so they raise the missing-field error for tag 1 before start and length are
        // range-checked. For example, Deserialize(null) passes length 0 and ends up here.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(TelescopeTemplate), 1, "BuffTemplateId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new TelescopeTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public TelescopeTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public TelescopeTemplate Deserialize(byte[] buffer)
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
