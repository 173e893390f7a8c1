/*
 * Adds an icon processing status, which starts at Initial, to the object processor snapshot.
 */
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class IconProcessorSnapshot : ObjectProcessorSnapshot
    {
        [ProtoField(1)]
        [FbField(1)]
        public IconStatus ProcessStatus = IconStatus.Initial;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        /// <summary>
        /// new hides the base class's static, so Meta here returns this class's own slot and not
        /// the base one's.
        /// </summary>
        public new static MetaInfo s_metaInfo = null;
    }
}
