/*
 * Checks four things in FastBuff. BuffReader must give back what BuffWriter wrote, read in the
 * same order with the same encoding arguments. BuffWriter.GetSize and TagEncoder.GetSize must
 * agree with the bytes written. A tag bitmap must return only the present tags, and Skip must pass
 * over a field by its wire format.
 */
using System.Linq;
using System.Text;
using FastBuff;
using Xunit;

public unsafe class BuffTests
{
    [Fact]
    public void EveryKindOfValueAndSequenceReadsBackInOrder()
    {
        // Each read below must mirror the write at the same position, including the bool or
        // SignedIntegerEncoding passed with it.
        var w = new BuffWriter();
        w.Add(true);
        w.Add((byte)200);
        w.Add((sbyte)-5);
        w.Add('x');
        w.Add(1.5f);
        w.Add(-2.25);
        w.Add((ushort)60000, true);
        w.Add((short)-300, SignedIntegerEncoding.VarintZz);
        w.Add(123456u, false);
        w.Add(-7, SignedIntegerEncoding.Varint);
        w.Add(ulong.MaxValue, true);
        w.Add(-1234567890123L, SignedIntegerEncoding.Fixed);
        w.Add("héllo", Encoding.UTF8);
        w.Add(new[] { true, false, true });
        w.Add(new uint[] { 1, 300, 70000 }, true);
        w.Add(new[] { -1, 2, -3 }.AsEnumerable(), SignedIntegerEncoding.VarintZz);
        w.Add(new[] { "a", "bc" }.AsEnumerable(), Encoding.UTF8);
        w.Add(new[] { 0.5f, 2f }.AsEnumerable());

        var r = new BuffReader(new SimpleBuffer(w.OutputBuffer.ToBytes()));
        Assert.True(r.ReadBool());
        Assert.Equal(200, r.ReadByte());
        Assert.Equal(-5, r.ReadSByte());
        Assert.Equal('x', r.ReadChar());
        Assert.Equal(1.5f, r.ReadFloat());
        Assert.Equal(-2.25, r.ReadDouble());
        Assert.Equal(60000, r.ReadUShort(true));
        Assert.Equal(-300, r.ReadShort(SignedIntegerEncoding.VarintZz));
        Assert.Equal(123456u, r.ReadUInt(false));
        Assert.Equal(-7, r.ReadInt(SignedIntegerEncoding.Varint));
        Assert.Equal(ulong.MaxValue, r.ReadULong(true));
        Assert.Equal(-1234567890123L, r.ReadLong(SignedIntegerEncoding.Fixed));
        Assert.Equal("héllo", r.ReadString(Encoding.UTF8));
        Assert.Equal(new[] { true, false, true }, r.ReadBoolArray());
        Assert.Equal(new uint[] { 1, 300, 70000 }, r.ReadUIntSeq(true).ToArray());
        Assert.Equal(new[] { -1, 2, -3 }, r.ReadIntSeq(SignedIntegerEncoding.VarintZz).ToArray());
        Assert.Equal(new[] { "a", "bc" }, r.ReadStringSeq(Encoding.UTF8).ToArray());
        Assert.Equal(new[] { 0.5f, 2f }, r.ReadFloatSeq().ToArray());
        // Cursor ending at Size shows every written byte was read, with none left over.
        Assert.Equal(w.OutputBuffer.Size, r.Cursor);
    }

    [Fact]
    public void SizesAgreeWithWrittenBytes()
    {
        var w = new BuffWriter();
        w.Add(300u, true);
        w.Add(-3, SignedIntegerEncoding.VarintZz);
        w.Add("abc", Encoding.UTF8);
        w.Add(new ulong[] { 5, 1UL << 40 }.AsEnumerable(), true);
        // Sums the sizes predicted for each value, using the same arguments that wrote it.
        int expected = BuffWriter.GetSize(300u, true) + BuffWriter.GetSize(-3, SignedIntegerEncoding.VarintZz)
            + BuffWriter.GetSize("abc", Encoding.UTF8) + BuffWriter.GetSize(new ulong[] { 5, 1UL << 40 }, true);
        Assert.Equal(expected, w.OutputBuffer.Size);
    }

    [Fact]
    public void TagBitmapReadsBackPresentTagsWithTheirWireFormats()
    {
        // A zero entry marks an absent field: of the six entries only indexes 0, 3 and 5 are set,
        // and they read back as tags 1, 4 and 6.
        var formats = new byte[] { (byte)WireFormat.Varint, 0, 0, (byte)WireFormat.LengthDelimited, 0, (byte)WireFormat.Fixed4 };
        var w = new BuffWriter();
        fixed (byte* p = formats)
            TagEncoder.Write(w, p, formats.Length);
        // GetSize takes the number of entries, 6, and the number present, 3.
        Assert.Equal(TagEncoder.GetSize(formats.Length, 3), w.OutputBuffer.Size);

        var r = new BuffReader(new SimpleBuffer(w.OutputBuffer.ToBytes()));
        var count = TagEncoder.ReadTagsCount(r);
        var tags = new TagEncoder.Tag[count];
        int n;
        fixed (TagEncoder.Tag* t = tags)
            n = TagEncoder.Read(r, count, t);
        Assert.Equal(3, n);
        Assert.Equal(new ushort[] { 1, 4, 6 }, tags.Take(n).Select(t => t.Value).ToArray());
        Assert.Equal(new[] { WireFormat.Varint, WireFormat.LengthDelimited, WireFormat.Fixed4 }, tags.Take(n).Select(t => t.WireFormat).ToArray());
    }

    [Fact]
    public void SkipPassesOverUnreadFields()
    {
        var w = new BuffWriter();
        w.Add(99999u, true);
        w.Add("skipped", Encoding.UTF8);
        w.Add(7.5f);
        w.Add((byte)42);
        var r = new BuffReader(new SimpleBuffer(w.OutputBuffer.ToBytes()));
        // Each Skip uses the wire format of the value written at that spot, so after three skips
        // the cursor sits on the byte 42.
        r.Skip(WireFormat.Varint);
        r.Skip(WireFormat.LengthDelimited);
        r.Skip(WireFormat.Fixed4);
        Assert.Equal(42, r.ReadByte());
    }
}
