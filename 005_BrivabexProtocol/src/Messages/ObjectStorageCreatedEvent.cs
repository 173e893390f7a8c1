/*
 * Events for the object storage workflow: storage creation, arrival of each chunk's data, and icon
 * status changes, including thumbnail generation. The creation and chunk events echo the fields of
 * CreateObjectStorage and UpdateObjectStorageChunkData. The icon events carry an IconStatus that
 * IsCompleted can classify.
 */
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ObjectStorageCreatedEvent : Event
    {
        /// <summary>
        /// Members are numbered implicitly from 0, so Ok is 0 and MaxFileBytes is 5. Inserting a
        /// member before the end renumbers every member after it.
        /// </summary>
        public enum Result
        {
            Ok,
            
            CreateObjectFailure,
            
            AlreadyInitialized,
            
            InvalidObjectType,

            ZeroFileBytes,
            
            MaxFileBytes, 
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        [ProtoField(2)]
        [FbField(2)]
        public ObjectStorageType ObjectType;

        [ProtoField(3)]
        [FbField(3)]
        public uint FileBytes;

        /// <summary>
        /// Defaults to true like the request's EnableChunks, so an event built without copying the
        /// value still reports chunking as on.
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public bool EnableChunks = true;

        /// <summary>
        /// ObjectId and ChunkSize are nullable and optional, so they stay null unless set.
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public ulong? ObjectId;

        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public uint? ChunkSize;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class ObjectStorageChunkDataUpdatedEvent : Event
    {
        public enum Result
        {
            Ok,
            
            InvalidChunkIndex,

            InvalidChunkBytes,
            
            ChunkDataAlreadyExists,
            
            AllChunkDataExist,

            WriteChunkFileFailure,
        }
        
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        /// <summary>
        /// An int, like the request's ChunkIndex, so the same range of values can be echoed back.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public int ChunkIndex;
        
        /// <summary>
        /// Optional, and stays null unless the event sets a path.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public string ChunkFilePath;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class IconProcessStatusChangedEvent : Event
    {
        public enum Result
        {
            Ok,
        }
        
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        [ProtoField(2)]
        [FbField(2)]
        public IconStatus ProcessStatus;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class ThumbnailsGeneratedEvent : Event
    {
        /// <summary>
        /// Ok plus five failure results, numbered 0 to 5 in declaration order.
        /// </summary>
        public enum Result
        {
            Ok,
            
            IllegalImageFormat, 
            
            IllegalImageSize, 
            
            CreateDirectoryFailure, 
            
            CreateThumbnailFailure, 
            
            ReadChunkFailure, 
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public IconStatus ProcessStatus;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
