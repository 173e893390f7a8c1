/*
 * Converts CharacterProps.SkinCustomParameter to and from protocol buffer bytes. Both fields are
 * required: Name is string field 1, and Color is a nested message in field 2 that
 * ColorDesc_Serializer encodes and decodes. Every public or interface entry point funnels into
 * Serialize_Static or Deserialize_Static, and Deserialize_Static hands the field loop to
 * DeserializeFields_Static.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Characters
{
public class CharacterProps_SkinCustomParameter_Serializer : IProtoSerializer<CharacterProps.SkinCustomParameter>, IProtoSerializer, IProtoMetaProvider
{
    // Meta 数据
    public static readonly Guid MetaId_Static = new Guid("c754f6b5-2058-3dab-ae39-ed58db4aad3e");
    /// <summary>
    /// Both metadata fields are null, so the MetaData and ReferenceMetaProviders properties below
    /// return null.
    /// </summary>
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    /// <summary>
    /// 序列化消息类型 CharacterProps.SkinCustomParameter
    /// </summary>
    public static byte[] Serialize_Static(CharacterProps.SkinCustomParameter message)
    {
        if (message == null) throw new ArgumentNullException("message");
        
        // Each required field is checked just before it is written, so a null Name throws before
        // Color is encoded, and the partly filled writer is dropped.
        var writer = new ProtoWriter();
        if (message.Name == null) throw new ProtoMissingRequiredFieldException(typeof(CharacterProps.SkinCustomParameter), 1, "Name");
        writer.WriteString(1, message.Name, ProtoFieldEncoding.LengthDelimited);
        if (message.Color == null) throw new ProtoMissingRequiredFieldException(typeof(CharacterProps.SkinCustomParameter), 2, "Color");
        // Color is serialized into its own byte array first and then written as length-delimited
        // field 2, which nests one message inside the other.
        writer.WriteBytes(2, ColorDesc_Serializer.Serialize_Static(message.Color));
        
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(Object message)
    {
        // An object of another type makes the cast throw InvalidCastException, while null passes
        // the cast and then fails in Serialize_Static with ArgumentNullException.
        return Serialize_Static((CharacterProps.SkinCustomParameter) message);
    }

    public byte[] Serialize(CharacterProps.SkinCustomParameter message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(Object message)
    {
        return Serialize_Static((CharacterProps.SkinCustomParameter) message);
    }

    /// <summary>
    /// 可用于组合反序列化
    /// </summary>
    public static void DeserializeFields_Static(CharacterProps.SkinCustomParameter message, ProtoReader reader)
    {
        // These flags record whether each required tag was seen. Tags other than 1 and 2 fall
        // through the switch and are skipped, and a repeated tag overwrites the earlier value, so
        // the last one wins.
        var ReadName = false;
        var ReadColor = false;
        foreach (var fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                    message.Name = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    ReadName = true;
                    break;
                case 2:
                    var refColor = fieldReader.ToBytesRef();
                    message.Color = ColorDesc_Serializer.Deserialize_Static(refColor.Buffer, refColor.Start, refColor.Length);
                    ReadColor = true;
                    break;
            }
        }
        // The required checks run only after the whole stream is read, so input with tag 2 but no
        // tag 1 throws here even though Color was already decoded.
        if(!ReadName) throw new ProtoMissingRequiredFieldException(typeof(CharacterProps.SkinCustomParameter), 1, "Name");
        if(!ReadColor) throw new ProtoMissingRequiredFieldException(typeof(CharacterProps.SkinCustomParameter), 2, "Color");
    }
    
    public static CharacterProps.SkinCustomParameter Deserialize_Static(byte[] buffer, Int32 start, Int32 length)
    {
        // Zero bytes cannot hold the required Name, so null, empty or zero-length input is
        // reported as a missing tag 1.
        if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(CharacterProps.SkinCustomParameter), 1, "Name");

        // The range must lie inside buffer. With a 10-byte buffer, start 4 and length 6 end
        // exactly at the end and pass, while length 7 throws.
        if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
        
        var message = new CharacterProps.SkinCustomParameter();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        
        return message;
    }
    
    public static Object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }
    
    public CharacterProps.SkinCustomParameter Deserialize(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public CharacterProps.SkinCustomParameter Deserialize(byte[] buffer)
    {
        // A null buffer goes through the empty-input check, so it raises the missing-Name
        // exception rather than ArgumentNullException.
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
    
    public static readonly CharacterProps_SkinCustomParameter_Serializer Instance = new CharacterProps_SkinCustomParameter_Serializer();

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
