// Stand-in for the ProtoSharp runtime, written from its callers: attributes and enums.
// Only ProtoField, ProtoMessage and ProtoCustomSerializer carry meaning at run time.
using System;

namespace ProtoSharp
{
    /// <summary>How a field repeats or may be absent. Required is the value when no rule is given.</summary>
    public enum ProtoFieldRule
    {
        Required = 0,
        Optional = 1,
        Repeated = 2,
        None = 3,
        Array = 4,
        Nullable = 5,
    }

    public enum ProtoFieldDataFormat { Default, FixedSize, ZigZag, LengthPrefixed }

    public enum ProtoContractKind { C2SRequest, S2CAck, S2CNotify }

    public enum VarIntEncoding { Default, ZigZag }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ProtoFieldAttribute : Attribute
    {
        public ProtoFieldAttribute(int tag) { Tag = tag; }
        public ProtoFieldAttribute(int tag, ProtoFieldRule rule) { Tag = tag; Rule = rule; }
        public ProtoFieldAttribute(VarIntEncoding varIntEncoding) { VarIntEncoding = varIntEncoding; }
        public ProtoFieldAttribute(ProtoFieldEncoding encoding) { Encoding = encoding; }

        public int Tag { get; }
        public ProtoFieldRule Rule { get; set; }
        public bool IsOptional { get; set; }
        public bool IsXmlElement { get; set; }
        public VarIntEncoding VarIntEncoding { get; }
        public ProtoFieldEncoding Encoding { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class ProtoMessageAttribute : Attribute
    {
        public bool TrimMissingTail { get; set; }
    }

    /// <summary>Names the serializer class used for the marked type.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class ProtoCustomSerializerAttribute : Attribute
    {
        public ProtoCustomSerializerAttribute(Type serializerType) { SerializerType = serializerType; }
        public Type SerializerType { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ProtoMemberAttribute : Attribute
    {
        public ProtoMemberAttribute(int tag) { Tag = tag; }
        public int Tag { get; }
        public bool IsRequired { get; set; }
        // The callers spell this one in lower case as a named argument.
        public bool isRequired { get => IsRequired; set => IsRequired = value; }
        public ProtoFieldEncoding Encoding { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ProtoFieldDefinitionAttribute : Attribute
    {
        public ProtoFieldDefinitionAttribute(int tag, bool required) { Tag = tag; Required = required; }
        public int Tag { get; }
        public bool Required { get; }
        public ProtoFieldDataFormat DataFormat { get; set; }
    }

    public sealed class ProtoContractKindAttribute : Attribute
    {
        public ProtoContractKindAttribute(ProtoContractKind kind) { Kind = kind; }
        public ProtoContractKind Kind { get; }
    }

    public sealed class ProtoSerializerImplAttribute : Attribute
    {
        public ProtoSerializerImplAttribute(string guid, int major, int minor) { Guid = guid; Major = major; Minor = minor; }
        public string Guid { get; }
        public int Major { get; }
        public int Minor { get; }
    }

    public sealed class ProtoMetaAttribute : Attribute
    {
        public string MetaID { get; set; }
    }

    /// <summary>Carries an identity string as written; it is not a GUID and is not parsed.</summary>
    public sealed class ProtoIdentityAttribute : Attribute
    {
        public ProtoIdentityAttribute(string identity) { Identity = identity; }
        public string Identity { get; }
    }

    public sealed class ProtoRequiredAttribute : Attribute { }
    public sealed class ProtoContractAttribute : Attribute { }
    public sealed class ProtoContractDefinitionAttribute : Attribute { }
    public sealed class ProtoInspectableAttribute : Attribute { }
    public sealed class ProtoSerializableAttribute : Attribute { }
}
