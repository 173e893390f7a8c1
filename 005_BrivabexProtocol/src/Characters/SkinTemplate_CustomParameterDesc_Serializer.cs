/*
 * Converts SkinTemplate.CustomParameterDesc to and from protocol buffer bytes. The descriptor
 * inherits from ColorDesc, so its inherited color fields travel as a nested message under tag 127,
 * produced and consumed by ColorDesc_Serializer. Its own required Name uses tag 1. All entry
 * points funnel into Serialize_Static and Deserialize_Static, and Deserialize_Static delegates the
 * field loop to DeserializeFields_Static.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Characters
{
public class SkinTemplate_CustomParameterDesc_Serializer : IProtoSerializer<SkinTemplate.CustomParameterDesc>, IProtoSerializer, IProtoMetaProvider
{
    // Meta 数据
    public static readonly Guid MetaId_Static = new Guid("b348efb0-d9bc-3314-a2ce-3043d187781a");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    /// <summary>
    /// 序列化消息类型 SkinTemplate.CustomParameterDesc
    /// </summary>
    public static byte[] Serialize_Static(SkinTemplate.CustomParameterDesc message)
    {
        if (message == null) throw new ArgumentNullException("message");
        
        var writer = new ProtoWriter();
        // The base part is written first by passing the derived object to the ColorDesc
        // serializer. The result becomes length-delimited field 127, kept apart from this type's
        // own tags.
        writer.WriteBytes(127, ColorDesc_Serializer.Serialize_Static(message));
        // Name is checked only after the base part is encoded, so a null Name still throws and
        // those bytes are discarded.
        if (message.Name == null) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate.CustomParameterDesc), 1, "Name");
        writer.WriteString(1, message.Name, ProtoFieldEncoding.LengthDelimited);
        
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(Object message)
    {
        return Serialize_Static((SkinTemplate.CustomParameterDesc) message);
    }

    public byte[] Serialize(SkinTemplate.CustomParameterDesc message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(Object message)
    {
        return Serialize_Static((SkinTemplate.CustomParameterDesc) message);
    }

    /// <summary>
    /// 可用于组合反序列化
    /// </summary>
    public static void DeserializeFields_Static(SkinTemplate.CustomParameterDesc message, ProtoReader reader)
    {
        var ReadName = false;
        foreach (var fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                    message.Name = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    ReadName = true;
                    break;
                // The tag-127 payload is read straight into this same message object, filling its
                // inherited fields, instead of creating a separate ColorDesc. An empty payload is
                // skipped, leaving those fields at their defaults.
                case 127:
                {
                    var refBase = fieldReader.ToBytesRef();
                    if(refBase.Length > 0) ColorDesc_Serializer.DeserializeFields_Static(message, new ProtoReader(refBase.Buffer, refBase.Start, refBase.Length));
                    break;
                }
            }
        }
        // Only Name is enforced. A missing tag 127 just leaves the inherited color fields
        // untouched.
        if(!ReadName) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate.CustomParameterDesc), 1, "Name");
    }
    
    public static SkinTemplate.CustomParameterDesc Deserialize_Static(byte[] buffer, Int32 start, Int32 length)
    {
        // Empty input cannot hold the required Name, so it is reported as a missing tag 1.
        if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SkinTemplate.CustomParameterDesc), 1, "Name");

        // start must point inside buffer, and start + length may not pass its end. For a 5-byte
        // buffer, start 2 with length 3 passes, and length 4 throws.
        if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
        
        var message = new SkinTemplate.CustomParameterDesc();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        
        return message;
    }
    
    public static Object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }
    
    public SkinTemplate.CustomParameterDesc Deserialize(byte[] buffer, Int32 start, Int32 length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SkinTemplate.CustomParameterDesc Deserialize(byte[] buffer)
    {
        // A null buffer goes through the empty-input check and yields the missing-Name exception
        // rather than ArgumentNullException.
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
    
    public static readonly SkinTemplate_CustomParameterDesc_Serializer Instance = new SkinTemplate_CustomParameterDesc_Serializer();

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
