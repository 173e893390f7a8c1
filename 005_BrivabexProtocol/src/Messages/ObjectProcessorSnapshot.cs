/*
 * The processing snapshot for a stored object. It holds the object's id and total size, an
 * optional array of chunks each with a byte count and an optional file path, and creation and
 * update timestamps.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Cdn/ObjectProcessorObject的业务逻辑快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ObjectProcessorSnapshot: Snapshot
    {
        [ProtoMessage]
        [FbMessage]
        public class Chunk
        {
            [ProtoField(1)]
            [FbField(1)]
            public uint Bytes;

            [ProtoField(2, Rule = ProtoFieldRule.Optional)]
            [FbField(2, Rule = FbFieldRule.Optional)]
            public string FilePath;
        }

        [ProtoField(1)]
        [FbField(1)]
        public ulong ObjectId;

        [ProtoField(2)]
        [FbField(2)]
        public uint FileBytes;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public Chunk[] Chunks;

        /// <summary>
        /// Both timestamps default to ServerTimeHelper.TimestampNow, evaluated separately at
        /// construction. A new instance is therefore stamped with its construction time, and the
        /// two values can differ slightly.
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public long CreateTime = ServerTimeHelper.TimestampNow;

        [ProtoField(5)]
        [FbField(5)]
        public long UpdateTime = ServerTimeHelper.TimestampNow;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
