/*
 * Converts SkinTemplate.UnlockConfig to and from protocol buffer bytes. Every field is optional.
 * FragmentTemplateId (tag 1) is a string, FragmentCount (tag 2) and CurrencyAmount (tag 4) are
 * unsigned varints, and CurrencyType (tag 3) is a signed varint of the enum's value. All entry
 * points funnel into Serialize_Static and Deserialize_Static, which delegates the field loop to
 * DeserializeFields_Static.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Characters
{
public class SkinTemplate_UnlockConfig_Serializer : IProtoSerializer<SkinTemplate.UnlockConfig>, IProtoSerializer, IProtoMetaProvider
{
    // Meta 数据
    public static readonly Guid MetaId_Static = new Guid("1105dccc-aa6d-3186-8c60-0aa556851831");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    /// <summary>
    /// 序列化消息类型 SkinTemplate.UnlockConfig
    /// </summary>
    public static byte[] Serialize_Static(SkinTemplate.UnlockConfig message)
    {
        if (message == null) throw new ArgumentNullException("message");
        
        var writer = new ProtoWriter();
        // Each field is written only when it has a value. A config with nothing set produces no
        // fields, and on read a null means the tag was absent.
        if (message.FragmentTemplateId != null) writer.WriteString(1, message.FragmentTemplateId, ProtoFieldEncoding.LengthDelimited);
        if (message.FragmentCount != null) writer.WriteUInt32(2, message.FragmentCount.Value, ProtoFieldEncoding.VarInt);
        // The enum goes on the wire as its Int32 value, and decoding casts it back the same way.
        if (message.CurrencyType != null) writer.WriteInt32(3, (Int32) message.CurrencyType.Value, ProtoFieldEncoding.VarInt);
        if (message.CurrencyAmount != null) writer.WriteUInt32(4, message.CurrencyAmount.Value, ProtoFieldEncoding.VarInt);
        
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(Object message)
    {
        return Serialize_Static((SkinTemplate.UnlockConfig) message);
    }

    public byte[] Serialize(SkinTemplate.UnlockConfig message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(Object message)
    {
        return Serialize_Static((SkinTemplate.UnlockConfig) message);
    }

    /// <summary>
    /// 可用于组合反序列化
    /// </summary>
    public static void DeserializeFields_Static(SkinTemplate.UnlockConfig message, ProtoReader reader)
    {
        // No field is required, so there are no read flags. Unknown tags are skipped, and a
        // repeated tag overwrites the earlier value.
        foreach (var fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                    message.FragmentTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    break;
                case 2:
                    message.FragmentCount = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                    break;
                case 3:
                    // The cast accepts any integer, including one that names no CurrencyType
                    // member; nothing here checks it.
                    message.CurrencyType = (CurrencyType) fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                    break;
                case 4:
                    message.CurrencyAmount = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                    break;
            }
        }
    }
    
    public static SkinTemplate.UnlockConfig Deserialize_Static(byte[] buffer, Int32 start, Int32 length)
    {
        // Unlike the other serializers, empty input is valid here and returns a config with every
        // field null. This return comes before the range checks, so start is not examined when
        // length is 0 or the buffer is null or empty.
        if (buffer == null || buffer.Length == 0 || length == 0)
            return new SkinTemplate.UnlockConfig();

        if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
        
        // For non-empty input, the range has already passed the same start and length bounds that
        // the other serializers use.
        var message = new SkinTemplate.UnlockConfig();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        
        return message;
    }
    
    public static Object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }
    
    public SkinTemplate.UnlockConfig Deserialize(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkinTemplate.UnlockConfig Deserialize(byte[] buffer)
    {
        // A null buffer therefore yields an empty UnlockConfig rather than an exception.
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
    
    public static readonly SkinTemplate_UnlockConfig_Serializer Instance = new SkinTemplate_UnlockConfig_Serializer();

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
