/*
 * Round-trips Ping messages through the Dvm framing and serializer lookup. Ping is tied to id 7 by
 * its MetaInfo, and a SerializerSet holding that one entry decodes it. Blocks are prefixed with
 * their size, pushed in three-byte pieces, and must come back whole and equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dvm;
using ProtoSharp;
using Xunit;

[ProtoMessage]
public class Ping : Message
{
    [ProtoField(1)] public uint Seq { get; set; }
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] public string Text { get; set; }

    public static readonly MetaInfo Info = new MetaInfo { Id = 7, Serializer = ProtoSerializer<Ping>.Instance };
    protected override MetaInfo Meta => Info;
}

public class MessageTests
{
    static SerializerSet Set()
    {
        var set = new SerializerSet();
        set.RegisterSerializer(Ping.Info.Id, Ping.Info.Serializer);
        return set;
    }

    [Fact]
    public void MessageIsFramedSplitAndFetchedBackEqual()
    {
        var blocks = new[] { new Ping { Seq = 1, Text = "a" }, new Ping { Seq = 300, Text = "bé" } }
            .Select(m => m.BasicMessage.ToBytes()).ToArray();
        var stream = blocks.SelectMany(b => MessageBlockBuffer.MessageSizeData(b).Concat(b)).ToArray();

        var buffer = new MessageBlockBuffer();
        var fetched = new List<byte[]>();
        // Three-byte pieces cut size prefixes and bodies across pushes, so FetchMessages must hold
        // partial blocks until the rest arrives.
        for (int i = 0; i < stream.Length; i += 3)
        {
            buffer.PushData(stream.Skip(i).Take(3).ToArray());
            fetched.AddRange(buffer.FetchMessages());
        }

        Assert.Equal(2, fetched.Count);
        var set = Set();
        var back = fetched.Select(b => (Ping)set.Deserialize(BasicMessage.Create(b))).ToArray();
        Assert.Equal(new uint[] { 1, 300 }, back.Select(p => p.Seq));
        Assert.Equal(new[] { "a", "bé" }, back.Select(p => p.Text));
    }

    [Fact]
    public void ZeroLengthBlockIsRefused()
    {
        var buffer = new MessageBlockBuffer();
        buffer.PushData(new byte[] { 0, 1 });
        // The pushed bytes begin with a size of zero, which FetchMessage refuses with its own
        // exception.
        Assert.Throws<ZeroLengthMessageBlock>(() => buffer.FetchMessage());
    }

    [Fact]
    public void SerializerSetDeserializesByIdAndFailsForOthers()
    {
        var set = Set();
        var basic = new Ping { Seq = 5 }.BasicMessage;
        Assert.Equal(5u, set.Deserialize<Ping>(basic).Seq);
        // Id 99 has no serializer, so Deserialize throws, while TryDeserialize with a body that
        // does not decode gives null.
        Assert.Throws<KeyNotFoundException>(() => set.Deserialize(new BasicMessage(99, basic.Data)));
        Assert.Null(set.TryDeserialize(new BasicMessage(7, new byte[] { 0x08 })));
    }
}
