/*
 * Converts a SkillReleasingStartedEvent to and from ProtoSharp's tagged form. Its single optional
 * field is the nullable StopTime under tag 1, written as a varint. Empty input is accepted and
 * produces a default object, because nothing is required.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SkillReleasingStartedEvent.
/// </summary>
public class SkillReleasingStartedEvent_Serializer : IProtoSerializer<SkillReleasingStartedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly SkillReleasingStartedEvent_Serializer Instance = new SkillReleasingStartedEvent_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("270ee7ed-ba44-a252-067e-18bd60257c4f");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SkillReleasingStartedEvent message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Tag 1 is written only when StopTime holds a value, so an event without one serializes to
        // the writer's output with no fields.
        if (message.StopTime.HasValue)   { writer_.WriteUInt32(1, message.StopTime.Value, ProtoFieldEncoding.Varint); }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SkillReleasingStartedEvent message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SkillReleasingStartedEvent) message);
    }

    public static void DeserializeFields_Static(SkillReleasingStartedEvent message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // Reading tag 1 gives StopTime a value; if the tag is absent, StopTime is left
                // untouched. If the tag repeats, the last one wins.
                message.StopTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            }
        }
    }

    public static SkillReleasingStartedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        // There are no required fields, so null or empty input returns a new event instead of
        // throwing.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new SkillReleasingStartedEvent(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SkillReleasingStartedEvent();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SkillReleasingStartedEvent Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkillReleasingStartedEvent Deserialize(byte[] buffer)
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
