// Small message types for the tests of the ProtoSharp runtime stand-in.
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace ProtoSharp.Tests
{
    [ProtoMessage]
    public class Point
    {
        [ProtoField(1)] public int X;
        [ProtoField(2)] public int Y;
    }

    [ProtoMessage]
    public class Entity
    {
        [ProtoField(1)] public uint Id;
    }

    public enum UnitKind { Ground = 1, Air = 2 }

    [ProtoMessage]
    public class Unit : Entity
    {
        [ProtoField(1)] public string Name;
        [ProtoField(2)] public Point Position;
        [ProtoField(3)] public List<uint> Items;
        [ProtoField(4, Rule = ProtoFieldRule.Optional)] public float? Speed;
        [ProtoField(5)] public UnitKind Kind;
        [ProtoField(6)] public Point[] Path;
        [ProtoField(7, Rule = ProtoFieldRule.Optional)] public Vec? Heading;
    }

    [ProtoMessage]
    public class Empty
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)] public string Note;
    }

    /// <summary>A value type with a custom serializer that nothing registers, like the physics vectors.</summary>
    public struct Vec
    {
        public short A, B;
    }

    public sealed class VecSerializer : ProtoCustomSerializer<Vec>
    {
        public static readonly VecSerializer Instance = new VecSerializer();

        public override byte[] Serialize(Vec value) => new[] { (byte)value.A, (byte)value.B };

        public override int Deserialize(out Vec value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, 2);
            value = new Vec { A = buffer[start], B = buffer[start + 1] };
            return 2;
        }
    }

    /// <summary>Has a serializer class with the conventional name, which wins over the attributes.</summary>
    [ProtoMessage]
    public class Widget
    {
        [ProtoField(1)] public uint Size;
    }

    public class Widget_Serializer : IProtoSerializer<Widget>
    {
        public static readonly Widget_Serializer Instance = new Widget_Serializer();

        public byte[] Serialize(Widget message) => new[] { (byte)message.Size };
        public Widget Deserialize(byte[] buffer) => Deserialize(buffer, 0, buffer.Length);
        public Widget Deserialize(byte[] buffer, int start, int length) => new Widget { Size = buffer[start] };
        byte[] IProtoSerializer.Serialize(object message) => Serialize((Widget)message);
        object IProtoSerializer.Deserialize(byte[] buffer) => Deserialize(buffer);
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize(buffer, start, length);
    }
}
