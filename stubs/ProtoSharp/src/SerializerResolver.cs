// Stand-in for the ProtoSharp runtime, written from its callers: finding a serializer for a type.
using System;

namespace ProtoSharp
{
    internal static class SerializerResolver
    {
        public static IProtoSerializer Find(Type type)
        {
            throw new ProtoSerializerNotFoundException(type, "not implemented yet");
        }
    }
}
