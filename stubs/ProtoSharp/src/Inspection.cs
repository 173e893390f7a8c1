// Stand-in for the ProtoSharp runtime, written from its callers: the meta-data contract of
// generated serializers (nothing reads its members).
using System;

namespace ProtoSharp.Inspection
{
    public interface IProtoMetaProvider
    {
        Guid MetaId { get; }
        byte[] MetaData { get; }
        IProtoMetaProvider[] ReferenceMetaProviders { get; }
    }
}
