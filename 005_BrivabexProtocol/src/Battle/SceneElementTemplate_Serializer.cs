/*
 * Converts a SceneElementTemplate to and from ProtoSharp's tagged form. Fields inherited from the
 * base level are encoded by CollidableTemplate_Serializer into their own byte block under tag 127.
 * The fields declared here sit beside that block under tags 1 to 6. On reading, the tag-127 block
 * is handed back to the base serializer, which fills the same object. Id, PositionX, PositionY and
 * RotationAngle are required; AssetPath and ViewRadius are optional.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SceneElementTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class SceneElementTemplate_Serializer : IProtoSerializer<SceneElementTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly SceneElementTemplate_Serializer Instance = new SceneElementTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("1f306d5a-2a4c-da9c-fd64-1477fab5fddd");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SceneElementTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The base block is produced and written first, before the Id check; if Id is null the
        // exception is thrown afterwards and the written bytes are discarded.
        writer_.WriteBytes(127, CollidableTemplate_Serializer.Serialize_Static(message));
        if (message.Id == null)   { throw new ProtoMissingRequiredFieldException(typeof(SceneElementTemplate), 1, "Id"); }
        writer_.WriteString(1, message.Id, ProtoFieldEncoding.Length);
        // Optional fields are written only when present: AssetPath when non-null, ViewRadius when
        // the nullable holds a value.
        if (message.AssetPath != null)   { writer_.WriteString(2, message.AssetPath, ProtoFieldEncoding.Length); }
        if (message.ViewRadius.HasValue)   { writer_.WriteFloat(3, message.ViewRadius.Value); }
        // Position and rotation are written unconditionally, matching their required checks on the
        // read side.
        writer_.WriteFloat(4, message.PositionX);
        writer_.WriteFloat(5, message.PositionY);
        writer_.WriteFloat(6, message.RotationAngle);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SceneElementTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SceneElementTemplate) message);
    }

    public static void DeserializeFields_Static(SceneElementTemplate message, ProtoReader reader)
    {
        // Flags for the four required tags; the optional tags 2, 3 and the base block 127 have
        // none.
        var hasField1 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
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
                // Assigning the float sets the nullable ViewRadius to a value; if tag 3 never
                // appears, the property stays as it was.
                message.ViewRadius = fieldReader_.ToFloat();
                break;
            }
            case 4:
            {
                message.PositionX = fieldReader_.ToFloat();
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.PositionY = fieldReader_.ToFloat();
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.RotationAngle = fieldReader_.ToFloat();
                hasField6 = true;
                break;
            }
            case 127:
            {
                // The base block is decoded in place through a fresh reader over the same buffer
                // window. A zero-length block skips the base call entirely, leaving the base
                // fields as they were.
                var baseRef_ = fieldReader_.ToBytesRef();
                if (baseRef_.Length > 0)
                {
                    CollidableTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // These checks cover only this level's required tags, and they run after every entry,
        // including the base block, has been processed.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(SceneElementTemplate), 1, "Id"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(SceneElementTemplate), 4, "PositionX"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(SceneElementTemplate), 5, "PositionY"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(SceneElementTemplate), 6, "RotationAngle"); }
    }

    public static SceneElementTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input is reported as the missing Id, so a zero-length buffer never yields an
        // object.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(SceneElementTemplate), 1, "Id"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SceneElementTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SceneElementTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SceneElementTemplate Deserialize(byte[] buffer)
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
