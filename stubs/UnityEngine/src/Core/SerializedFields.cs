// Plain stand-in for the Unity engine API: which fields the engine serializes, and copying them.
// A field is serialized when it is an instance field that is public or marked [SerializeField],
// is not marked [NonSerialized], is not readonly, and its type is serializable: a primitive, an
// enum, a string, a UnityEngine.Object reference, a struct or class of the game or the engine marked
// [Serializable] (such as Vector3 or Color), or an array or List<T> of those.
// Class values are copied deeply (the engine keeps no shared references among them);
// UnityEngine.Object references are kept, or mapped to their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The serialized fields of a type and its base types, base fields first.</summary>
        public static FieldInfo[] Of(Type type)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue(type, out var fields)) return fields;
                var list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f)) list.Add(f);
                    }
                }
                fields = list.ToArray();
                s_cache[type] = fields;
                return fields;
            }
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsGenericType && t.IsValueType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            // Only the game's and the engine's own [Serializable] types: not the base library's (Dictionary and the like).
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsElementType(Type t) =>
            !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);

        /// <summary>Copies the serialized fields of source onto target (same type), mapping references through map.</summary>
        public static void Copy(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Of(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, 0));
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            var vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string) return value;
            if (depth > 10) return null;
            if (value is Array array)
            {
                var elementType = vt.GetElementType();
                var copy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), elementType, map, depth + 1), i);
                return copy;
            }
            if (value is IList list && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = vt.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (var item in list) copy.Add(CopyValue(item, elementType, map, depth + 1));
                return copy;
            }
            var target = CreateInstance(vt);
            foreach (var f in Of(vt)) f.SetValue(target, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
            return target;
        }

        /// <summary>A new instance, through the parameterless constructor when there is one.</summary>
        public static object CreateInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
