/*
 * Converts SkillSnapshot messages to and from bytes through ProtoSharp. The instance and interface
 * members all forward to the static methods, which hold the logic. Writing emits no fields: a new
 * ProtoWriter is turned straight into the result. Reading walks every field in the given range but
 * has no case for any tag, so each decoded message keeps the state of a freshly constructed
 * SkillSnapshot.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SkillSnapshot.
/// </summary>
public class SkillSnapshot_Serializer : IProtoSerializer<SkillSnapshot>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// Shared instance. The class holds no per-instance state, so one object serves all callers.
    /// </summary>
    public static readonly SkillSnapshot_Serializer Instance = new SkillSnapshot_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("8a5d3610-c384-52be-1081-9dc03d5cee8f");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SkillSnapshot message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SkillSnapshot message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SkillSnapshot) message);
    }

    public static void DeserializeFields_Static(SkillSnapshot message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            }
        }
    }

    public static SkillSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        // An absent or zero-length input is not an error here and yields a new SkillSnapshot. Null
        // is tested first, so the buffer.Length reads below never meet a null buffer.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new SkillSnapshot(); }
        // The range must lie inside buffer: start indexes an element, and start + length must not
        // pass the end.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SkillSnapshot();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SkillSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkillSnapshot Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0, so it takes the empty-input path instead of failing on
        // buffer.Length.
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
