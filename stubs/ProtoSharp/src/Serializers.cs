// Stand-in for the ProtoSharp runtime, written from its callers: serializer contracts and lookup.
using System;

namespace ProtoSharp
{
    public interface IProtoSerializer
    {
        byte[] Serialize(object message);
        object Deserialize(byte[] buffer);
        object Deserialize(byte[] buffer, int start, int length);
    }

    public interface IProtoSerializer<T> : IProtoSerializer
    {
        byte[] Serialize(T message);
        new T Deserialize(byte[] buffer);
        new T Deserialize(byte[] buffer, int start, int length);
    }

    /// <summary>Marker for a module of generated serializers; it has no members.</summary>
    public interface IProtoSerializerModule
    {
    }

    /// <summary>
    /// The serializer of T, found on first use and cached: the type's [ProtoCustomSerializer], then
    /// the class named {Namespace}.{Outer}_{Inner}_Serializer in any loaded assembly, then a custom
    /// serializer subclass for T, then the [ProtoMessage]/[ProtoField] attributes of T.
    /// </summary>
    public static class ProtoSerializer<T>
    {
        private static IProtoSerializer<T> s_instance;

        public static IProtoSerializer<T> Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = (IProtoSerializer<T>)SerializerResolver.Find(typeof(T));
                return s_instance;
            }
        }

        public static T Deserialize(byte[] buffer) => Instance.Deserialize(buffer);

        public static T Deserialize(byte[] buffer, int start, int length) => Instance.Deserialize(buffer, start, length);

        public static byte[] Serialize(T message) => Instance.Serialize(message);
    }
}
