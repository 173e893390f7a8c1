/*
 * Tracks a user's icons as upload manifests within a gameplay snapshot. A Manifest describes a
 * file by id, total size in bytes, chunk size, the indices of chunks uploaded so far and a
 * creation time. IconManifest adds an upload status.
 */
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ObjectStorageSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<IconManifest> Icons = new List<IconManifest>();

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Manifest
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public ulong Id; //Id of a file

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public uint FileBytes;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public uint ChunkSize;

            /// <summary>
            /// Holds individual chunk indices rather than a count, so the chunks already received
            /// can be told apart.
            /// </summary>
            [ProtoSharp.ProtoField(4)]
            [FastBuff.FbField(4)]
            public List<int> UploadedChunkIndices;

            [ProtoSharp.ProtoField(5)]
            [FastBuff.FbField(5)]
            public long CreateTime;
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class IconManifest : Manifest
        {
            /// <summary>
            /// A new icon manifest starts in ManifestCreated.
            /// </summary>
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public IconStatus Status = IconStatus.ManifestCreated;
        }
    }
}
