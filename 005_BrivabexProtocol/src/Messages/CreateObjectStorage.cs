/*
 * Two request messages for object storage: one declares an object's type, total size and whether
 * to use chunks, the other carries one chunk's bytes by index. Every field has the same number
 * under both the ProtoField and FbField attributes.
 */
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class CreateObjectStorage : Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ObjectStorageType ObjectType;
        
        [ProtoField(2)]
        [FbField(2)]
        public uint FileBytes;

        /// <summary>
        /// A new instance asks for chunked storage unless the sender sets this to false.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public bool EnableChunks = true;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class UpdateObjectStorageChunkData : Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public int ChunkIndex;
        
        [ProtoField(2)]
        [FbField(2)]
        public byte[] ChunkData;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
