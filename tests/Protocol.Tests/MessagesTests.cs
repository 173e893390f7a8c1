/*
 * Checks every concrete Message type that has a public static s_metaInfo field. Each one is built
 * by reflection with its ProtoField members set to non-default values. It is turned into a
 * BasicMessage and decoded back through ProtocolMessages.Serializers, which must give the same
 * type, id and bytes. Ids must also be unique across types. Failures are collected per type, so
 * one run reports every broken message. Fill and Value call each other, and depth bounds that
 * recursion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Brivabex.Protocol.Messages;
using Dvm;
using ProtoSharp;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class MessagesTests
    {
        [Fact]
        public void EveryRegisteredMessageSurvivesABasicMessageRoundTrip()
        {
            // Some snapshots take defaults from the config tables when constructed.
            TestConfig.EnsureLoaded();
            var messageTypes = typeof(ProtocolMessages).Assembly.GetTypes()
                .Where(t => typeof(Message).IsAssignableFrom(t) && !t.IsAbstract && t.GetField("s_metaInfo", BindingFlags.Public | BindingFlags.Static) != null)
                .ToList();
            Assert.NotEmpty(messageTypes);

            var failures = new List<string>();
            var ids = new HashSet<uint>();
            foreach (var type in messageTypes)
            {
                try
                {
                    var message = (Message)Fill(type, 0);
                    // A second type reusing an id fails here, since HashSet.Add returns false for
                    // a value already present.
                    Assert.True(ids.Add(message.Id), "duplicate id " + message.Id);
                    var basic = message.BasicMessage;
                    var back = ProtocolMessages.Serializers.Deserialize(basic);
                    Assert.IsType(type, back);
                    Assert.Equal(basic.Id, back.Id);
                    // Comparing the re-serialized bytes shows that no filled member is lost or
                    // changed by the round trip.
                    Assert.Equal(basic.Data, back.BasicMessage.Data);
                }
                catch (Exception e)
                {
                    // Reflection wraps exceptions thrown by constructors and setters in
                    // TargetInvocationException, so the inner exception is reported to show the
                    // real cause.
                    var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    failures.Add(type.FullName + ": " + inner.GetType().Name + " " + inner.Message + inner.StackTrace.Split('\n').FirstOrDefault());
                }
            }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
            // These two battle frame types must keep exactly these ids.
            Assert.Equal(22u, new Brivabex.Protocol.Battle.FullSyncFrame().Id);
            Assert.Equal(23u, new Brivabex.Protocol.Battle.DeltaSyncFrame().Id);
        }

        // Builds an instance whose serialized members all hold non-default values.
        private static object Fill(Type type, int depth)
        {
            var instance = Activator.CreateInstance(type, true);
            // Walks up the base types with DeclaredOnly, so each level's own members are visited
            // once and inherited members are not seen twice.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var member in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var attr = member.GetCustomAttribute<ProtoFieldAttribute>();
                    if (attr == null) continue;
                    // Readonly fields, read-only properties and indexers are skipped and keep
                    // their constructed values.
                    if (member is FieldInfo f && !f.IsInitOnly)
                        f.SetValue(instance, Value(f.FieldType, attr.Tag, depth));
                    else if (member is PropertyInfo p && p.CanWrite && p.GetIndexParameters().Length == 0)
                        p.SetValue(instance, Value(p.PropertyType, attr.Tag, depth));
                }
            }
            return instance;
        }

        private static object Value(Type type, int tag, int depth)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            // A nullable is filled as its underlying type; for example, an int? tagged 2 gets 3.
            if (underlying != null) return Value(underlying, tag, depth);
            if (type == typeof(string)) return "s" + tag;
            if (type == typeof(bool)) return true;
            if (type.IsEnum)
            {
                var values = Enum.GetValues(type);
                // Takes the last value that Enum.GetValues returns rather than the first.
                return values.GetValue(values.Length - 1);
            }
            // Adding one keeps tag 0 from giving the type's zero default; for example, tag 4 on a
            // long field gives 5.
            if (type.IsPrimitive) return Convert.ChangeType(tag + 1, type);
            if (type == typeof(DateTime)) return new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            if (type == typeof(BasicMessage)) return new BasicMessage((uint)tag, new byte[] { 1, 2, 3 });
            if (type == typeof(IPAddress)) return IPAddress.Loopback;
            if (type == typeof(byte[])) return new byte[] { 1, 2 };
            // A collection gets one element, or none when the element type cannot be built here.
            if (type.IsArray)
            {
                var element = Value(type.GetElementType(), tag, depth + 1);
                var array = Array.CreateInstance(type.GetElementType(), element == null ? 0 : 1);
                if (element != null) array.SetValue(element, 0);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                var element = Value(type.GetGenericArguments()[0], tag, depth + 1);
                if (element != null) list.Add(element);
                return list;
            }
            // Any other struct falls back to its default instance.
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type.IsAbstract)
                type = type.Assembly.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
            // Beyond depth 12 the member is left null, which stops self-referencing types from
            // recursing without end. A type with no parameterless constructor of any visibility is
            // also left null.
            if (type == null || depth > 12 || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) == null)
                return null;
            return Fill(type, depth + 1);
        }
    }
}
