/*
 * Converts ColliderSettings to bytes and back, with no base block. Vector2DSerializer encodes
 * Center, which is embedded as bytes field 1, and LayerId is field 2 with zig-zag encoding.
 * Decoding assigns whichever tags appear and then requires both, so a message lacking either
 * throws after the loop.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Physics
{
/// <summary>
/// Reads and writes ColliderSettings.
/// </summary>
public class ColliderSettings_Serializer : IProtoSerializer<ColliderSettings>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly ColliderSettings_Serializer Instance = new ColliderSettings_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("aafe3da9-3059-65c7-8188-d71f7b3282a1");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(ColliderSettings message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Center is encoded into its own buffer and then embedded, mirroring how field 1 is read
        // back.
        writer_.WriteBytes(1, global::Brivabex.Physics.Vector2DSerializer.Instance.Serialize(message.Center));
        // Zig-zag maps signed values to small unsigned ones before varint encoding, for example
        // 0→0, -1→1, 1→2 and -2→3, so small negative layer ids stay short.
        writer_.WriteInt32(2, message.LayerId, ProtoFieldEncoding.ZigZag);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(ColliderSettings message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ColliderSettings) message);
    }

    public static void DeserializeFields_Static(ColliderSettings message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField2 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // The slice of field 1 is handed straight to Vector2DSerializer, and any checks on
                // its content are that serializer's.
                message.Center = global::Brivabex.Physics.Vector2DSerializer.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length);
                hasField1 = true;
                break;
            }
            case 2:
            {
                // Must use the same ZigZag encoding as the writer; -1 is sent as 1, and reading it
                // as plain varint would yield 1.
                message.LayerId = fieldReader_.ToInt32(ProtoFieldEncoding.ZigZag);
                hasField2 = true;
                break;
            }
            }
        }
        // Center is checked first, so input missing both fields reports Center.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(ColliderSettings), 1, "Center"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(ColliderSettings), 2, "LayerId"); }
    }

    public static ColliderSettings Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input reports missing Center, field 1, matching the first check after the loop.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ColliderSettings), 1, "Center"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new ColliderSettings();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public ColliderSettings Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public ColliderSettings Deserialize(byte[] buffer)
    {
        // A null buffer is treated as length 0 and fails as missing Center.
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
