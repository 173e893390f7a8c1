using Dvm.Message;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// Protocol message of type `ExpIncreasedEvent`.
    /// </summary>
    /// \brief `Brivabex.Protocol.EventSourcing.Event { uint ExpIncreased/* [P:-1];1 */; uint LevelIncreased/* [P:-1];2 */; uint ExpAfterIncreased/* [P:-1];3 */; uint LevelAfterIncreased/* [P:-1];4 */; }`<para/>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class ExpIncreasedEvent : Brivabex.Protocol.EventSourcing.Event {
        /// <summary>
        /// Gets or sets the field ExpIncreased
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint ExpIncreased;
        /// <summary>
        /// Gets or sets the field LevelIncreased
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint LevelIncreased;
        /// <summary>
        /// Gets or sets the field ExpAfterIncreased
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint ExpAfterIncreased;
        /// <summary>
        /// Gets or sets the field LevelAfterIncreased
        /// </summary>
        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public uint LevelAfterIncreased;

        /// <summary>
        /// This is the class's own static slot. Meta overrides the base to return it, so it is
        /// separate from any other message's MetaInfo.
        /// </summary>
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ExpIncreasedEvent() {
        }
    }
}
