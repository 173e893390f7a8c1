/*
 * Defines the event reporting the creation of an object storage manifest: a result, object type,
 * requested file size, and a nullable object id and chunk size that stay null until set.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ObjectStorageManifestCreatedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit: Ok 0, ZeroFileSize 1, MaxFileBytes 2, CreateManifestFailure 3.
        /// </summary>
        public enum Result
        {
            Ok,

            ZeroFileSize,
            MaxFileBytes,
            CreateManifestFailure,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ObjectStorageType ObjectType;

        /// <summary>
        /// A uint, so the size spans 0 to 4294967295 bytes.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public uint FileBytes;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public ulong? ObjectId;

        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Required)]
        public uint? ChunkSize;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public ObjectStorageManifestCreatedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
