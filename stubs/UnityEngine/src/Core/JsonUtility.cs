// Plain stand-in for the Unity engine API, written from the client's calls.
// JsonUtility: JSON of an object's serialized fields (SerializedFields rules), written and read
// with System.Text.Json. Fields missing from the JSON keep their values. The same reader fills
// the JSON values of the text prefab/asset files (EngineAssets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    WriteObject(w, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            var target = SerializedFields.CreateInstance(typeof(T));
            using (var doc = JsonDocument.Parse(json))
            {
                target = SerializedJson.Fill(target, doc.RootElement, null);
            }
            return (T)target;
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in SerializedFields.Of(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            switch (value)
            {
                // A null field of a plain class type is written as {} here, whereas Unity's
                // serializer writes such a field as a default instance with all of its fields.
                case null:
                    if (type == typeof(string)) w.WriteStringValue(string.Empty);
                    else if (type.IsArray || typeof(IList).IsAssignableFrom(type)) { w.WriteStartArray(); w.WriteEndArray(); }
                    else if (typeof(Object).IsAssignableFrom(type)) { w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); }
                    else { w.WriteStartObject(); w.WriteEndObject(); }
                    return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e, CultureInfo.InvariantCulture)); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case decimal m: w.WriteNumberValue(m); return;
                case ulong ul: w.WriteNumberValue(ul); return;
                case char c: w.WriteNumberValue(c); return;
                case Object o: w.WriteStartObject(); w.WriteNumber("instanceID", o.GetInstanceID()); w.WriteEndObject(); return;
            }
            if (value.GetType().IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (value is IList list)
            {
                var elementType = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                w.WriteStartArray();
                foreach (var item in list) WriteValue(w, item, elementType, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (depth > 10) { w.WriteNullValue(); return; }
            WriteObject(w, value, depth);
        }
    }

    /// <summary>Reads JSON values into serialized fields; references to engine objects go through a resolver.</summary>
    internal static class SerializedJson
    {
        /// <summary>Sets the fields named in the JSON object onto target, and returns target (boxed structs come back changed).</summary>
        public static object Fill(object target, JsonElement json, Func<string, Type, object> resolveReference)
        {
            if (json.ValueKind != JsonValueKind.Object) return target;
            foreach (var f in SerializedFields.Of(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out var value))
                {
                    f.SetValue(target, Convert(value, f.FieldType, f.GetValue(target), resolveReference));
                }
            }
            return target;
        }

        public static object Convert(JsonElement json, Type type, object current, Func<string, Type, object> resolveReference)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (json.ValueKind == JsonValueKind.String && resolveReference != null) return resolveReference(json.GetString(), type);
                return null;
            }
            if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            if (type.IsEnum)
            {
                if (json.ValueKind == JsonValueKind.String) return Enum.Parse(type, json.GetString(), true);
                return Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (json.ValueKind == JsonValueKind.String) return System.Convert.ChangeType(json.GetString(), type, CultureInfo.InvariantCulture);
                if (type == typeof(float)) return (float)json.GetDouble();
                if (type == typeof(double)) return json.GetDouble();
                if (type == typeof(decimal)) return json.GetDecimal();
                if (type == typeof(ulong)) return json.GetUInt64();
                if (type == typeof(char)) return (char)json.GetInt32();
                return System.Convert.ChangeType(json.GetInt64(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                if (json.ValueKind != JsonValueKind.Array) return Array.CreateInstance(elementType, 0);
                var items = new List<object>();
                foreach (var e in json.EnumerateArray()) items.Add(Convert(e, elementType, null, resolveReference));
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (json.ValueKind == JsonValueKind.Array)
                {
                    foreach (var e in json.EnumerateArray()) list.Add(Convert(e, elementType, null, resolveReference));
                }
                return list;
            }
            var target = current ?? SerializedFields.CreateInstance(type);
            return Fill(target, json, resolveReference);
        }
    }
}
