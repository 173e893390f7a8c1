// Tests of the ProtoSharp runtime stand-in: wire format and serializer lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using Xunit;

namespace ProtoSharp.Tests
{
    public class ProtoSerializerTests
    {
        private static Unit SampleUnit() => new Unit
        {
            Id = 300,
            Name = "tank",
            Position = new Point { X = -3, Y = 3 },
            Items = new List<uint> { 5, 6, 200 },
            Kind = UnitKind.Air,
            Path = new[] { new Point { X = 1, Y = -1 }, new Point { X = 0, Y = 0 } },
            Heading = new Vec { A = 7, B = 9 },
        };

        [Fact]
        public void MessageRoundTripsThroughProtoSerializer()
        {
            byte[] bytes = ProtoSerializer<Unit>.Serialize(SampleUnit());
            var back = ProtoSerializer<Unit>.Deserialize(bytes);

            Assert.Equal(300u, back.Id);
            Assert.Equal("tank", back.Name);
            Assert.Equal((-3, 3), (back.Position.X, back.Position.Y));
            Assert.Equal(new uint[] { 5, 6, 200 }, back.Items);
            Assert.Null(back.Speed);
            Assert.Equal(UnitKind.Air, back.Kind);
            Assert.Equal(new[] { (1, -1), (0, 0) }, back.Path.Select(p => (p.X, p.Y)));
            Assert.Equal((short)9, back.Heading.Value.B);
        }

        [Fact]
        public void SignedFieldsAreZigZagVarints()
        {
            // key 1<<3|0, zigzag(-3) = 5; key 2<<3|0, zigzag(3) = 6
            Assert.Equal(new byte[] { 0x08, 0x05, 0x10, 0x06 }, ProtoSerializer<Point>.Serialize(new Point { X = -3, Y = 3 }));
        }

        [Fact]
        public void ReaderSkipsUnknownTagsAndJoinsPackedRuns()
        {
            var w = new ProtoWriter();
            w.WriteUInt64(20, ulong.MaxValue, ProtoFieldEncoding.Fixed64);
            w.WriteBytes(127, new ProtoWriter().ToBytesBuffer());
            w.WriteString(1, "a", ProtoFieldEncoding.Utf8);
            w.WriteInt64(21, -1, ProtoFieldEncoding.Varint);
            w.WriteBytes(2, ProtoSerializer<Point>.Serialize(new Point { X = 4, Y = 5 }));
            w.WritePackedUInt32s(3, new uint[] { 5, 6 }, ProtoFieldEncoding.Varint);
            w.WriteFloat(22, 1.5f);
            w.WriteUInt32(3, 7, ProtoFieldEncoding.Varint);
            w.WriteInt32(5, 1, ProtoFieldEncoding.Varint);

            var unit = ProtoSerializer<Unit>.Deserialize(w.ToBytesBuffer());

            Assert.Equal("a", unit.Name);
            Assert.Equal(5, unit.Position.Y);
            Assert.Equal(new uint[] { 5, 6, 7 }, unit.Items);
            Assert.Empty(unit.Path);
        }

        [Fact]
        public void RequiredFieldsAreEnforced()
        {
            var noName = SampleUnit();
            noName.Name = null;
            var e = Assert.Throws<ProtoMissingRequiredFieldException>(() => ProtoSerializer<Unit>.Serialize(noName));
            Assert.Equal(1, e.Tag);

            var w = new ProtoWriter();
            w.WriteString(1, "", ProtoFieldEncoding.Utf8);
            w.WriteBytes(2, ProtoSerializer<Point>.Serialize(new Point()));
            e = Assert.Throws<ProtoMissingRequiredFieldException>(() => ProtoSerializer<Unit>.Deserialize(w.ToBytesBuffer()));
            Assert.Equal((5, "Kind"), (e.Tag, e.FieldName));

            // Empty input: the first required member is reported, or a fresh message when none is required.
            e = Assert.Throws<ProtoMissingRequiredFieldException>(() => ProtoSerializer<Unit>.Deserialize(new byte[4], 4, 0));
            Assert.Equal("Name", e.FieldName);
            Assert.NotNull(ProtoSerializer<Empty>.Deserialize(new byte[4], 4, 0));
        }

        [Fact]
        public void MalformedInputThrowsProtoException()
        {
            byte[] bytes = ProtoSerializer<Unit>.Serialize(SampleUnit());
            Assert.ThrowsAny<ProtoException>(() => ProtoSerializer<Unit>.Deserialize(bytes, 0, bytes.Length - 1));
            Assert.ThrowsAny<ProtoException>(() => ProtoSerializer<Point>.Deserialize(new byte[] { 0x0B, 0x00 })); // wire type 3
            Assert.ThrowsAny<ProtoException>(() => ProtoVarint.Read(out ulong _, Enumerable.Repeat((byte)0xFF, 11).ToArray(), 0, 11));
            Assert.Throws<ArgumentOutOfRangeException>(() => ProtoSerializer<Point>.Deserialize(new byte[2], 1, 2));
        }

        [Fact]
        public void EncodingsAreChosenByGroupValue()
        {
            var w = new ProtoWriter();
            w.WriteUInt32(1, 5, ProtoFieldEncoding.Fixed32);      // key + 4 bytes
            w.WriteUInt64(2, 5, ProtoFieldEncoding.LittleEndian); // key + 8 bytes
            w.WriteInt64(3, -1, ProtoFieldEncoding.Variant);      // key + 10 bytes
            w.WriteUInt32(4, 0xFFFFFFFD, ProtoFieldEncoding.Base128Signed); // -3 zigzagged: key + 1 byte
            byte[] bytes = w.ToBytesBuffer();
            Assert.Equal(5 + 9 + 11 + 2, bytes.Length);

            var f = new ProtoReader(bytes, 0, bytes.Length).ToArray();
            Assert.Equal(5u, f[0].ToUInt32(ProtoFieldEncoding.FixedInt));
            Assert.Equal(5ul, f[1].ToUInt64(ProtoFieldEncoding.Immediate2Bytes));
            Assert.Equal(-1L, f[2].ToInt64(ProtoFieldEncoding.VarInt));
            Assert.Equal(0xFFFFFFFDu, f[3].ToUInt32(ProtoFieldEncoding.ZigZag));
        }

        [Fact]
        public void ConventionalSerializerClassWinsOverAttributes()
        {
            Assert.Same(Widget_Serializer.Instance, ProtoSerializer<Widget>.Instance);
            Assert.Equal(new byte[] { 9 }, ProtoSerializer<Widget>.Serialize(new Widget { Size = 9 }));
        }
    }
}
