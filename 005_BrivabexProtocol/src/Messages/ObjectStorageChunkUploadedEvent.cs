/*
 * Defines the event reporting one uploaded chunk of a stored object: a result, the object type and
 * id, and the chunk index, all plain fields.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ObjectStorageChunkUploadedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit, from Ok 0 to AllChunkDataExist 6, so inserting a member renumbers
        /// every member after it.
        /// </summary>
        public enum Result
        {
            Ok,

            ObjectManifestNotExist,
            InvalidChunkIndex,
            ChunkAlreadyUploaded,
            ChunkDataAlreadyExists,
            InvalidChunkBytes,
            AllChunkDataExist,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ObjectStorageType ObjectType;

        [ProtoField(3)]
        [FbField(3)]
        public ulong ObjectId;

        /// <summary>
        /// A signed int, so the type alone does not exclude negative indices.
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public int ChunkIndex;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public ObjectStorageChunkUploadedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
