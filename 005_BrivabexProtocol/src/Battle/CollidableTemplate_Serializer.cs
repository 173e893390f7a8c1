/*
 * Converts a CollidableTemplate to and from ProtoSharp's tagged binary form, where every one of
 * its six fields is optional. Serialize_Static writes only the nullable fields that hold a value,
 * under tags 1 to 6. Deserialize_Static checks the byte range, creates a template and lets
 * DeserializeFields_Static fill it tag by tag. The instance and interface members all forward to
 * these static methods, so the class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes CollidableTemplate.
/// </summary>
public class CollidableTemplate_Serializer : IProtoSerializer<CollidableTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// One shared instance is enough because no member reads or writes instance state.
    /// </summary>
    public static readonly CollidableTemplate_Serializer Instance = new CollidableTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier that the MetaId property returns unchanged on every call.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("975ed037-4712-6bbf-54a9-c78efc678e55");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    /// <summary>
    /// A null message throws at once, and each HasValue guard means an unset field adds nothing, so
    /// a template with all six fields null produces output with no fields at all.
    /// </summary>
    public static byte[] Serialize_Static(CollidableTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The layer enum is written as its int value in varint form under tag 1 and is cast back
        // to CollisionLayer on read.
        if (message.ColliderLayerId.HasValue)   { writer_.WriteInt32(1, (int)message.ColliderLayerId.Value, ProtoFieldEncoding.Varint); }
        if (message.ColliderOffsetX.HasValue)   { writer_.WriteFloat(2, message.ColliderOffsetX.Value); }
        if (message.ColliderOffsetY.HasValue)   { writer_.WriteFloat(3, message.ColliderOffsetY.Value); }
        if (message.CircleColliderRadius.HasValue)   { writer_.WriteFloat(4, message.CircleColliderRadius.Value); }
        if (message.BoxColliderSizeX.HasValue)   { writer_.WriteFloat(5, message.BoxColliderSizeX.Value); }
        if (message.BoxColliderSizeY.HasValue)   { writer_.WriteFloat(6, message.BoxColliderSizeY.Value); }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(CollidableTemplate message)
    {
        return Serialize_Static(message);
    }

    /// <summary>
    /// The cast makes an object of another type throw InvalidCastException, while null passes the
    /// cast and reaches the ArgumentNullException check.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((CollidableTemplate) message);
    }

    public static void DeserializeFields_Static(CollidableTemplate message, ProtoReader reader)
    {
        // Fields may arrive in any order, a repeated tag overwrites the earlier value, and tags
        // outside 1 to 6 match no case and have no effect.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // Any int read is cast to CollisionLayer without checking that it names a defined
                // member.
                message.ColliderLayerId = (Brivabex.Protocol.Battle.Physics.CollisionLayer)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 2:
            {
                message.ColliderOffsetX = fieldReader_.ToFloat();
                break;
            }
            case 3:
            {
                message.ColliderOffsetY = fieldReader_.ToFloat();
                break;
            }
            case 4:
            {
                message.CircleColliderRadius = fieldReader_.ToFloat();
                break;
            }
            case 5:
            {
                message.BoxColliderSizeX = fieldReader_.ToFloat();
                break;
            }
            case 6:
            {
                message.BoxColliderSizeY = fieldReader_.ToFloat();
                break;
            }
            }
        }
    }

    public static CollidableTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input returns a fresh template without reading, which is consistent because no
        // field is required; this check runs first, so start is not validated when length is 0.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new CollidableTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // Example: with a 10-byte buffer and start 4, length may be at most 6, because length 7
        // gives 4 + 7 = 11, which exceeds 10 and throws.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new CollidableTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public CollidableTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public CollidableTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and therefore yields an empty template rather than an
        // exception.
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
