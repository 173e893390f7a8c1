/*
 * Turns an ItemTemplate into ProtoSharp's tagged bytes and back. It carries a required string Id
 * (tag 1), an optional AssetPath (tag 2), a ViewRadius float (tag 3), a required
 * CollisionSolver.SolveType (tag 4) and repeated string Tags (tag 5). It also carries two optional
 * nested colliders, a circle under tag 11 and a box under tag 12, each handled by its own
 * ProtoSerializer. Serialize_Static writes the tags in ascending order and rejects nulls where a
 * value is required. DeserializeFields_Static fills a fresh instance and afterwards requires only
 * tags 1 and 4.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes ItemTemplate.
/// </summary>
public class ItemTemplate_Serializer : IProtoSerializer<ItemTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly ItemTemplate_Serializer Instance = new ItemTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("e668188c-74e4-38bf-2b46-1708c66e2f69");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(ItemTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Id is the only string that must be present, and a null Id throws before anything is
        // written.
        if (message.Id == null)   { throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 1, "Id"); }
        writer_.WriteString(1, message.Id, ProtoFieldEncoding.Length);
        if (message.AssetPath != null)   { writer_.WriteString(2, message.AssetPath, ProtoFieldEncoding.Length); }
        // ViewRadius is always written, 0 included, yet reading does not require it, so input
        // without tag 3 keeps the constructed value.
        writer_.WriteFloat(3, message.ViewRadius);
        writer_.WriteInt32(4, (int)message.CollisionSolveType, ProtoFieldEncoding.Varint);
        // Each tag string becomes its own tag-5 entry; a null array writes none, while a null
        // string inside it throws ProtoNullValueException.
        if (message.Tags != null)
        {
            foreach (var item_ in message.Tags)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteString(5, item_, ProtoFieldEncoding.Length);
            }
        }
        // The two colliders are independent: either, both or neither may be written, each as a
        // nested block produced by its own serializer.
        if (message.CircleCollider != null)   { writer_.WriteBytes(11, ProtoSerializer<Physics.CircleColliderTemplate>.Instance.Serialize(message.CircleCollider)); }
        if (message.BoxCollider != null)   { writer_.WriteBytes(12, ProtoSerializer<Physics.BoxColliderTemplate>.Instance.Serialize(message.BoxCollider)); }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(ItemTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ItemTemplate) message);
    }

    public static void DeserializeFields_Static(ItemTemplate message, ProtoReader reader)
    {
        var hasField1 = false;
        // Only tags 1 and 4 are tracked; AssetPath, ViewRadius, Tags and both colliders are
        // optional on read.
        var hasField4 = false;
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
            case 2:
            {
                message.AssetPath = fieldReader_.ToString(ProtoFieldEncoding.Length);
                break;
            }
            case 3:
            {
                message.ViewRadius = fieldReader_.ToFloat();
                break;
            }
            case 4:
            {
                message.CollisionSolveType = (CollisionSolver.SolveType)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField4 = true;
                break;
            }
            case 5:
            {
                // Strings are appended in arrival order, and the array is copied each time, so
                // three tag-5 entries give a Tags array of length 3.
                var list_ = message.Tags == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(message.Tags);
                list_.Add(fieldReader_.ToString(ProtoFieldEncoding.Length));
                message.Tags = list_.ToArray();
                break;
            }
            case 11:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // The nested serializer reads only the slice the bytes reference gives, and a
                // second tag-11 entry replaces the first collider instead of merging with it.
                message.CircleCollider = ProtoSerializer<Physics.CircleColliderTemplate>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length);
                break;
            }
            case 12:
            {
                var ref_ = fieldReader_.ToBytesRef();
                message.BoxCollider = ProtoSerializer<Physics.BoxColliderTemplate>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length);
                break;
            }
            }
        }
        // Checks follow tag order, so input lacking both Id and CollisionSolveType reports Id.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 1, "Id"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 4, "CollisionSolveType"); }
    }

    public static ItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input cannot hold tag 1, so it reports Id as missing instead of returning a
        // default template.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 1, "Id"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new ItemTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public ItemTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public ItemTemplate Deserialize(byte[] buffer)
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
