// Stand-in for the ProtoSharp runtime, written from its callers: the members of a [ProtoMessage]
// type and how each is written and read, mirroring the generated serializer classes.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ProtoSharp
{
    internal sealed class MessageModel
    {
        private const uint BaseTag = 127;
        private static readonly ConcurrentDictionary<Type, MessageModel> s_models = new ConcurrentDictionary<Type, MessageModel>();

        private readonly Type m_type;
        private readonly MemberModel[] m_members;
        private readonly Dictionary<uint, MemberModel> m_byTag;
        private readonly Func<object, byte[]> m_serializeBase;
        private readonly Action<object, ProtoReader> m_deserializeBase;

        public static MessageModel Get(Type type) => s_models.GetOrAdd(type, t => new MessageModel(t));

        private MessageModel(Type type)
        {
            m_type = type;
            const BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            m_members = type.GetFields(own).Cast<MemberInfo>()
                .Concat(type.GetProperties(own))
                .Select(m => new { Member = m, Field = m.GetCustomAttribute<ProtoFieldAttribute>(false) })
                .Where(x => x.Field != null && x.Field.Tag > 0)
                .OrderBy(x => x.Field.Tag)
                .Select(x => new MemberModel(type, x.Member, x.Field))
                .ToArray();
            m_byTag = m_members.ToDictionary(m => m.Tag);

            var baseType = type.BaseType;
            if (baseType != null && baseType.IsDefined(typeof(ProtoMessageAttribute), false))
            {
                var generated = SerializerResolver.FindConventionalClass(baseType);
                var serialize = generated?.GetMethod("Serialize_Static", BindingFlags.Public | BindingFlags.Static, null, new[] { baseType }, null);
                var fill = generated?.GetMethod("DeserializeFields_Static", BindingFlags.Public | BindingFlags.Static, null, new[] { baseType, typeof(ProtoReader) }, null);
                if (serialize != null && fill != null)
                {
                    m_serializeBase = m => (byte[])Invoke(serialize, m);
                    m_deserializeBase = (m, r) => Invoke(fill, m, r);
                }
                else
                {
                    var baseModel = Get(baseType);
                    m_serializeBase = baseModel.Serialize;
                    m_deserializeBase = baseModel.DeserializeFields;
                }
            }
        }

        public object Create()
        {
            try { return Activator.CreateInstance(m_type, true); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public byte[] Serialize(object message)
        {
            var writer = new ProtoWriter();
            if (m_serializeBase != null) writer.WriteBytes(BaseTag, m_serializeBase(message));
            foreach (var member in m_members) member.Write(writer, message);
            return writer.ToBytesBuffer();
        }

        public void DeserializeFields(object message, ProtoReader reader)
        {
            var seen = new HashSet<uint>();
            var collected = m_members.Where(m => m.IsRepeated).ToDictionary(m => m.Tag, m => new List<object>());
            foreach (var field in reader)
            {
                if (field.Tag == BaseTag && m_deserializeBase != null)
                {
                    var bytes = field.ToBytesRef();
                    if (bytes.Length > 0) m_deserializeBase(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                    continue;
                }
                if (!m_byTag.TryGetValue(field.Tag, out var member)) continue;
                if (member.IsRepeated) member.ReadElements(field, collected[member.Tag]);
                else member.SetValue(message, member.ReadValue(field));
                seen.Add(member.Tag);
            }
            foreach (var member in m_members)
            {
                if (member.IsRepeated) member.SetValue(message, member.MakeCollection(collected[member.Tag]));
                else if (member.IsRequired && !seen.Contains(member.Tag)) throw member.Missing();
            }
        }

        public void ThrowIfAnyRequired()
        {
            var first = m_members.FirstOrDefault(m => m.IsRequired);
            if (first != null) throw first.Missing();
        }

        private static object Invoke(MethodInfo method, params object[] args)
        {
            try { return method.Invoke(null, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    /// <summary>
    /// One [ProtoField] member. Encodings follow the majority of the generated classes: unsigned
    /// integers and enums as varints, signed 32-bit integers zigzag, 64-bit integers fixed 8 bytes,
    /// nested values through their own serializer, numeric lists packed, other lists one field per
    /// element.
    /// </summary>
    internal sealed class MemberModel
    {
        private enum Kind { UInt32, Int32, Enum, UInt64, Int64, Float, Bool, String, Message }

        private readonly Type m_messageType;
        private readonly MemberInfo m_member;
        private readonly Type m_valueType;       // element type for collections, underlying type for Nullable<>
        private readonly Type m_collectionType;  // array or List<> type, or null
        private readonly Kind m_kind;
        private IProtoSerializer m_serializer;   // for Message, resolved on first use (types may nest themselves)

        public MemberModel(Type messageType, MemberInfo member, ProtoFieldAttribute field)
        {
            m_messageType = messageType;
            m_member = member;
            Tag = (uint)field.Tag;
            var type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;

            bool nullable = false;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                m_collectionType = type;
                type = type.GetElementType();
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                m_collectionType = type;
                type = type.GetGenericArguments()[0];
            }
            else if (Nullable.GetUnderlyingType(type) != null)
            {
                nullable = true;
                type = Nullable.GetUnderlyingType(type);
            }
            m_valueType = type;
            m_kind = KindOf(type);
            IsRepeated = m_collectionType != null;
            // No rule at all reads as Required (the enum's zero value).
            IsRequired = !IsRepeated && !nullable && !field.IsOptional && field.Rule == ProtoFieldRule.Required;
        }

        public uint Tag { get; }
        public bool IsRepeated { get; }
        public bool IsRequired { get; }
        private string Name => m_member.Name;
        private bool IsPacked => IsRepeated && m_kind != Kind.String && m_kind != Kind.Message;

        private static Kind KindOf(Type t)
        {
            if (t.IsEnum) return Kind.Enum;
            if (t == typeof(uint) || t == typeof(ushort) || t == typeof(byte)) return Kind.UInt32;
            if (t == typeof(int) || t == typeof(short) || t == typeof(sbyte)) return Kind.Int32;
            if (t == typeof(ulong)) return Kind.UInt64;
            if (t == typeof(long)) return Kind.Int64;
            if (t == typeof(float)) return Kind.Float;
            if (t == typeof(bool)) return Kind.Bool;
            if (t == typeof(string)) return Kind.String;
            return Kind.Message;
        }

        public ProtoMissingRequiredFieldException Missing() => new ProtoMissingRequiredFieldException(m_messageType, (int)Tag, Name);

        private IProtoSerializer Serializer => m_serializer ?? (m_serializer = SerializerResolver.Find(m_valueType));

        private object GetValue(object message) =>
            m_member is FieldInfo f ? f.GetValue(message) : ((PropertyInfo)m_member).GetValue(message);

        public void SetValue(object message, object value)
        {
            if (m_member is FieldInfo f) f.SetValue(message, value);
            else ((PropertyInfo)m_member).SetValue(message, value);
        }

        public void Write(ProtoWriter writer, object message)
        {
            var value = GetValue(message);
            if (value == null)
            {
                if (IsRequired) throw Missing();
                return;
            }
            if (!IsRepeated)
            {
                WriteValue(writer, value);
                return;
            }
            var elements = ((IEnumerable)value).Cast<object>().ToList();
            if (!IsPacked)
            {
                foreach (var element in elements)
                {
                    if (element == null) throw new ProtoNullValueException();
                    WriteValue(writer, element);
                }
                return;
            }
            switch (m_kind)
            {
                case Kind.UInt32: writer.WritePackedUInt32s(Tag, elements.Select(e => Convert.ToUInt32(e)), ProtoFieldEncoding.Varint); break;
                case Kind.Bool: writer.WritePackedUInt32s(Tag, elements.Select(e => (bool)e ? 1u : 0u), ProtoFieldEncoding.Varint); break;
                case Kind.Int32: writer.WritePackedInt32s(Tag, elements.Select(e => Convert.ToInt32(e)), ProtoFieldEncoding.ZigZag); break;
                case Kind.Enum: writer.WritePackedInt32s(Tag, elements.Select(EnumToInt32), ProtoFieldEncoding.Varint); break;
                case Kind.UInt64: writer.WritePackedUInt64s(Tag, elements.Cast<ulong>(), ProtoFieldEncoding.Fixed); break;
                case Kind.Int64: writer.WritePackedInt64s(Tag, elements.Cast<long>(), ProtoFieldEncoding.Fixed); break;
                case Kind.Float: writer.WritePackedFloats(Tag, elements.Cast<float>()); break;
            }
        }

        private void WriteValue(ProtoWriter writer, object value)
        {
            switch (m_kind)
            {
                case Kind.UInt32: writer.WriteUInt32(Tag, Convert.ToUInt32(value), ProtoFieldEncoding.Varint); break;
                case Kind.Int32: writer.WriteInt32(Tag, Convert.ToInt32(value), ProtoFieldEncoding.ZigZag); break;
                case Kind.Enum: writer.WriteInt32(Tag, EnumToInt32(value), ProtoFieldEncoding.Varint); break;
                case Kind.UInt64: writer.WriteUInt64(Tag, (ulong)value, ProtoFieldEncoding.Fixed); break;
                case Kind.Int64: writer.WriteInt64(Tag, (long)value, ProtoFieldEncoding.Fixed); break;
                case Kind.Float: writer.WriteFloat(Tag, (float)value); break;
                case Kind.Bool: writer.WriteBool(Tag, (bool)value); break;
                case Kind.String: writer.WriteString(Tag, (string)value, ProtoFieldEncoding.Utf8); break;
                default: writer.WriteBytes(Tag, Serializer.Serialize(value)); break;
            }
        }

        public object ReadValue(ProtoFieldReader field)
        {
            switch (m_kind)
            {
                case Kind.UInt32: return FromUInt32(field.ToUInt32(ProtoFieldEncoding.Varint));
                case Kind.Int32: return FromInt32(field.ToInt32(ProtoFieldEncoding.ZigZag));
                case Kind.Enum: return Enum.ToObject(m_valueType, field.ToInt32(ProtoFieldEncoding.Varint));
                case Kind.UInt64: return field.ToUInt64(ProtoFieldEncoding.Fixed);
                case Kind.Int64: return field.ToInt64(ProtoFieldEncoding.Fixed);
                case Kind.Float: return field.ToFloat();
                case Kind.Bool: return field.ToBool();
                case Kind.String: return field.ToString(ProtoFieldEncoding.Utf8);
                default:
                    var bytes = field.ToBytesRef();
                    return Serializer.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
            }
        }

        /// <summary>Appends the field's elements; packed runs and single unpacked elements both count.</summary>
        public void ReadElements(ProtoFieldReader field, List<object> target)
        {
            switch (m_kind)
            {
                case Kind.UInt32: target.AddRange(field.ToPackedUInt32s(ProtoFieldEncoding.Varint).Select(FromUInt32)); break;
                case Kind.Bool: target.AddRange(field.ToPackedUInt32s(ProtoFieldEncoding.Varint).Select(v => (object)(v != 0))); break;
                case Kind.Int32: target.AddRange(field.ToPackedInt32s(ProtoFieldEncoding.ZigZag).Select(FromInt32)); break;
                case Kind.Enum: target.AddRange(field.ToPackedInt32s(ProtoFieldEncoding.Varint).Select(v => Enum.ToObject(m_valueType, v))); break;
                case Kind.UInt64: target.AddRange(field.ToPackedUInt64s(ProtoFieldEncoding.Fixed).Cast<object>()); break;
                case Kind.Int64: target.AddRange(field.ToPackedInt64s(ProtoFieldEncoding.Fixed).Cast<object>()); break;
                case Kind.Float: target.AddRange(field.ToPackedFloats().Cast<object>()); break;
                default: target.Add(ReadValue(field)); break;
            }
        }

        public object MakeCollection(List<object> elements)
        {
            if (m_collectionType.IsArray)
            {
                var array = Array.CreateInstance(m_valueType, elements.Count);
                for (int i = 0; i < elements.Count; i++) array.SetValue(elements[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(m_collectionType);
            foreach (var element in elements) list.Add(element);
            return list;
        }

        private object FromUInt32(uint v) =>
            m_valueType == typeof(byte) ? (object)(byte)v : m_valueType == typeof(ushort) ? (object)(ushort)v : v;

        private object FromInt32(int v) =>
            m_valueType == typeof(sbyte) ? (object)(sbyte)v : m_valueType == typeof(short) ? (object)(short)v : v;

        private static int EnumToInt32(object value) =>
            Type.GetTypeCode(value.GetType()) == TypeCode.UInt64 ? unchecked((int)Convert.ToUInt64(value)) : unchecked((int)Convert.ToInt64(value));
    }
}
