/*
 * Converts a SkinTemplate to and from protocol buffer bytes. Id (tag 1) and AssetPath (tag 2) are
 * required strings, CustomParameters is a repeated nested message under tag 3, and the optional
 * Unlock is a nested message under tag 4. The nested parts go through
 * SkinTemplate_CustomParameterDesc_Serializer and SkinTemplate_UnlockConfig_Serializer. All entry
 * points funnel into Serialize_Static and Deserialize_Static, which delegates the field loop to
 * DeserializeFields_Static.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Characters
{
public class SkinTemplate_Serializer : IProtoSerializer<SkinTemplate>, IProtoSerializer, IProtoMetaProvider
{
    // Meta 数据
    public static readonly Guid MetaId_Static = new Guid("6f4f5447-4dcb-3d6f-a2d0-35283a42f6c4");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    /// <summary>
    /// 序列化消息类型 SkinTemplate
    /// </summary>
    public static byte[] Serialize_Static(SkinTemplate message)
    {
        if (message == null) throw new ArgumentNullException("message");
        
        var writer = new ProtoWriter();
        // Fields are written in the order 2, 3, 4, 1. The reader matches by tag, so the order does
        // not affect decoding, but a null Id is detected only after the other fields are encoded.
        if (message.AssetPath == null) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate), 2, "AssetPath");
        writer.WriteString(2, message.AssetPath, ProtoFieldEncoding.LengthDelimited);
        // Each parameter becomes its own tag-3 field, so three descriptors produce three tag-3
        // entries. A null array writes nothing, while a null element inside the array throws
        // ProtoNullValueException.
        if (message.CustomParameters != null) foreach(var element in message.CustomParameters) { if (element == null) throw new ProtoNullValueException(); writer.WriteBytes(3, SkinTemplate_CustomParameterDesc_Serializer.Serialize_Static(element)); }
        // Leaving out tag 4 when Unlock is null keeps the optional rule on the wire.
        if (message.Unlock != null) writer.WriteBytes(4, SkinTemplate_UnlockConfig_Serializer.Serialize_Static(message.Unlock));
        if (message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate), 1, "Id");
        writer.WriteString(1, message.Id, ProtoFieldEncoding.LengthDelimited);
        
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(Object message)
    {
        return Serialize_Static((SkinTemplate) message);
    }

    public byte[] Serialize(SkinTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(Object message)
    {
        return Serialize_Static((SkinTemplate) message);
    }

    /// <summary>
    /// 可用于组合反序列化
    /// </summary>
    public static void DeserializeFields_Static(SkinTemplate message, ProtoReader reader)
    {
        var ReadAssetPath = false;
        // Repeated tag-3 entries are collected in stream order and turned into an array after the
        // loop.
        ICollection<SkinTemplate.CustomParameterDesc> CustomParameters = new List<SkinTemplate.CustomParameterDesc>();
        var ReadId = false;
        foreach (var fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 2:
                    message.AssetPath = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    ReadAssetPath = true;
                    break;
                case 3:
                    var refCustomParameters = fieldReader.ToBytesRef();
                    CustomParameters.Add(SkinTemplate_CustomParameterDesc_Serializer.Deserialize_Static(refCustomParameters.Buffer, refCustomParameters.Start, refCustomParameters.Length));
                    break;
                case 4:
                    var refUnlock = fieldReader.ToBytesRef();
                    // A zero-length tag-4 payload becomes an UnlockConfig with every field null,
                    // not null. Only an absent tag 4 leaves Unlock null.
                    message.Unlock = SkinTemplate_UnlockConfig_Serializer.Deserialize_Static(refUnlock.Buffer, refUnlock.Start, refUnlock.Length);
                    break;
                case 1:
                    message.Id = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    ReadId = true;
                    break;
            }
        }
        // CustomParameters is assigned after this check, so on a normal return it is always a
        // non-null array. A template serialized with a null array comes back with an empty one.
        if(!ReadAssetPath) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate), 2, "AssetPath");
        message.CustomParameters = CustomParameters.ToArray();
        if(!ReadId) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate), 1, "Id");
    }
    
    public static SkinTemplate Deserialize_Static(byte[] buffer, Int32 start, Int32 length)
    {
        // Empty input lacks the required fields and is reported as missing AssetPath, tag 2.
        if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate), 2, "AssetPath");

        // start must lie inside buffer, and start + length may not run past its end.
        if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
        
        var message = new SkinTemplate();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        
        return message;
    }
    
    public static Object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }
    
    public SkinTemplate Deserialize(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkinTemplate Deserialize(byte[] buffer)
    {
        if (buffer == null) return Deserialize_Static(null, 0, 0);
        return Deserialize_Static(buffer, 0, buffer.Length);
    }

    Object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    Object IProtoSerializer.Deserialize(byte[] buffer)
    {
        if (buffer == null) return Deserialize_Static(null, 0, 0);
        return Deserialize_Static(buffer, 0, buffer.Length);
    }
    
    public static readonly SkinTemplate_Serializer Instance = new SkinTemplate_Serializer();

    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public byte[] MetaData
    {
        get { return MetaData_Static; }
    }

    public IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return ReferenceMetaProviders_Static; }
    }
}
}
