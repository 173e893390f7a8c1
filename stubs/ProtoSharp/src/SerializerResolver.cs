// Stand-in for the ProtoSharp runtime, written from its callers: finding a serializer for a type.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProtoSharp.Extensions;

namespace ProtoSharp
{
    /// <summary>
    /// Finds the serializer of a type, in this order: the type's [ProtoCustomSerializer]; the class
    /// {Namespace}.{Outer}_{Inner}_Serializer in the type's assembly or another loaded one; a
    /// ProtoCustomSerializer&lt;type&gt; subclass in a loaded assembly; the attribute path when the
    /// type has [ProtoMessage]. Serializer classes expose a static Instance, else one is constructed.
    /// </summary>
    internal static class SerializerResolver
    {
        private const BindingFlags StaticMembers = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly ConcurrentDictionary<Type, IProtoSerializer> s_serializers = new ConcurrentDictionary<Type, IProtoSerializer>();
        private static readonly Dictionary<Type, IProtoSerializer> s_customSerializers = new Dictionary<Type, IProtoSerializer>();
        private static readonly HashSet<Assembly> s_scannedAssemblies = new HashSet<Assembly>();

        public static IProtoSerializer Find(Type type) => s_serializers.GetOrAdd(type, Resolve);

        private static IProtoSerializer Resolve(Type type)
        {
            var expected = typeof(IProtoSerializer<>).MakeGenericType(type);

            var custom = type.GetCustomAttribute<ProtoCustomSerializerAttribute>(false);
            if (custom != null)
            {
                var serializer = GetInstance(custom.SerializerType);
                if (!expected.IsInstanceOfType(serializer))
                    throw new ProtoSerializerNotFoundException(type, $"{custom.SerializerType.FullName} is not an {expected.Name}.");
                return (IProtoSerializer)serializer;
            }

            var conventional = FindConventionalClass(type);
            if (conventional != null && expected.IsAssignableFrom(conventional))
                return (IProtoSerializer)GetInstance(conventional);

            var scanned = FindCustomSerializer(type);
            if (scanned != null)
                return scanned;

            if (type.IsDefined(typeof(ProtoMessageAttribute), false))
                return (IProtoSerializer)Activator.CreateInstance(typeof(AttributeSerializer<>).MakeGenericType(type), MessageModel.Get(type));

            throw new ProtoSerializerNotFoundException(type, "it has no serializer class, custom serializer or [ProtoMessage] attribute.");
        }

        /// <summary>The generated serializer class of a type by its conventional name, or null.</summary>
        public static Type FindConventionalClass(Type type)
        {
            string name = type.Name;
            for (var outer = type.DeclaringType; outer != null; outer = outer.DeclaringType)
                name = outer.Name + "_" + name;
            string fullName = (string.IsNullOrEmpty(type.Namespace) ? "" : type.Namespace + ".") + name + "_Serializer";

            var found = type.Assembly.GetType(fullName, false);
            if (found != null) return found;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == type.Assembly || !UsesProtoSharp(assembly)) continue;
                found = assembly.GetType(fullName, false);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>A loaded non-abstract ProtoCustomSerializer&lt;type&gt; subclass with a static Instance, or null.</summary>
        public static IProtoSerializer FindCustomSerializer(Type type)
        {
            lock (s_customSerializers)
            {
                if (!s_customSerializers.TryGetValue(type, out var serializer))
                {
                    ScanNewAssemblies();
                    s_customSerializers.TryGetValue(type, out serializer);
                }
                return serializer;
            }
        }

        private static void ScanNewAssemblies()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_scannedAssemblies.Add(assembly) || assembly.IsDynamic || !UsesProtoSharp(assembly)) continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var candidate in types)
                {
                    if (!candidate.IsClass || candidate.IsAbstract || candidate.ContainsGenericParameters) continue;
                    var target = CustomSerializerTarget(candidate);
                    if (target == null || s_customSerializers.ContainsKey(target)) continue;
                    var instance = GetStaticInstance(candidate);
                    if (instance != null) s_customSerializers[target] = (IProtoSerializer)instance;
                }
            }
        }

        private static Type CustomSerializerTarget(Type type)
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ProtoCustomSerializer<>))
                    return t.GetGenericArguments()[0];
            return null;
        }

        private static bool UsesProtoSharp(Assembly assembly)
        {
            var self = typeof(SerializerResolver).Assembly;
            if (assembly == self) return true;
            string selfName = self.GetName().Name;
            try { return assembly.GetReferencedAssemblies().Any(n => n.Name == selfName); }
            catch (NotSupportedException) { return false; }
        }

        private static object GetStaticInstance(Type type)
        {
            var field = type.GetField("Instance", StaticMembers);
            if (field != null) return field.GetValue(null);
            var property = type.GetProperty("Instance", StaticMembers);
            return property?.GetValue(null);
        }

        public static object GetInstance(Type type) => GetStaticInstance(type) ?? Activator.CreateInstance(type, true);
    }
}
