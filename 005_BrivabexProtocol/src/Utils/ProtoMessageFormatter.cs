/*
 * Renders an object as text by reflection. Its public instance fields and properties that carry
 * ProtoFieldAttribute are collected, sorted by tag, and written as "TypeName (name = value, ...)".
 * Values whose declared type carries ProtoMessageAttribute are rendered the same way recursively;
 * nulls print as "null" and everything else through ToString. Indentation adds two spaces per
 * nesting level, but no line breaks are written, so the spaces appear inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using ProtoSharp;

namespace Brivabex.Protocol.Utils
{
    public static class ProtoMessageFormatter
    {
        /// <summary>
        /// Snapshot of one tagged member: its tag, declared type and name, plus the value read once
        /// from the message.
        /// </summary>
        private class MessageFieldInfo
        {
            public readonly int Tag;
            public readonly Type Type;
            public readonly string Name;
            public readonly object Value;

            public MessageFieldInfo(object message, FieldInfo info)
                : this(GetProtoFieldTag(info), info.FieldType, info.Name, info.GetValue(message)) { }

            public MessageFieldInfo(object message, PropertyInfo info)
                : this(GetProtoFieldTag(info), info.PropertyType, info.Name, info.GetValue(message, null)) { }

            private MessageFieldInfo(int tag, Type type, string name, object value)
            {
                Tag = tag;
                Type = type;
                Name = name;
                Value = value;
            }

            private static int GetProtoFieldTag(MemberInfo info)
            {
                var protoFields = info.GetCustomAttributes(typeof(ProtoFieldAttribute), true);
                // Callers only build this for members that have the attribute, so First always has
                // an element to take.
                return ((ProtoFieldAttribute)protoFields.First()).Tag;
            }

            /// <summary>
            /// Checks the declared member type, not the runtime type of Value, so a member declared
            /// as an array or as object is printed through ToString.
            /// </summary>
            public bool IsProtoMessageType => Type.GetCustomAttributes(typeof(ProtoMessageAttribute), true).Length > 0;
        }


        public static string Format(object message)
        {
            var builder = new StringBuilder();
            AppendMessage(builder, message, 0, true);
            return builder.ToString();
        }

        /// <summary>
        /// firstIndent is false for nested messages so they continue after "name = ". A top-level
        /// message with one field Value = 5 renders as "TypeName (  Value = 5)".
        /// </summary>
        private static void AppendMessage(StringBuilder builder, object message, int indent, bool firstIndent)
        {
            var type = message.GetType();
            
            if (firstIndent)
                AppendIndent(builder, indent);
            builder.AppendFormat("{0} (", type.Name);

            var fields = new List<MessageFieldInfo>();
            var fieldInfos = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            if (fieldInfos != null)
            {
                fields.AddRange(from field in fieldInfos where field.GetCustomAttributes(typeof(ProtoFieldAttribute), true).Any() select new MessageFieldInfo(message, field));
            }

            var propertyInfos = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            if (propertyInfos != null)
            {
                fields.AddRange(from prop in propertyInfos where prop.GetCustomAttributes(typeof(ProtoFieldAttribute), true).Any() select new MessageFieldInfo(message, prop));
            }

            if (fields.Count > 0)
            {
                // Sorting by tag puts fields and properties in tag order, whatever order
                // reflection returned them in.
                fields.Sort((f1, f2) => f1.Tag.CompareTo(f2.Tag));

                int index = 0;
                foreach (var field in fields)
                {
                    AppendField(builder, field, indent + 1);

                    if (++index < fields.Count)
                        builder.Append(", ");
                }
            }

            // The closing parenthesis gets the message's own indent level.
            AppendIndent(builder, indent);
            builder.AppendFormat(")");
        }

        private static void AppendField(StringBuilder builder, MessageFieldInfo field, int indent)
        {
            AppendIndent(builder, indent);

            builder.AppendFormat("{0} = ", field.Name);

            if (field.Value == null)
            {
                builder.Append("null");
            }
            else if (field.IsProtoMessageType)
            {
                AppendMessage(builder, field.Value, indent + 1, false);
            }
            else
            {
                builder.Append(field.Value.ToString());
            }
        }

        private static void AppendIndent(StringBuilder builder, int indent)
        {
            for (int i = 0; i < indent; ++i)
                builder.Append("  ");
        }
    }
}
