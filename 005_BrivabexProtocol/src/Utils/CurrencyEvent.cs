using static Dvm.Message;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// Protocol message of type `CurrencyEvent`.
    /// </summary>
    /// \brief `{ Brivabex.Protocol.CurrencyType CurrencyType/* [T:1];1 */; uint ValueBeforeChanged/* [T:2];2 */; uint ValueAfterChanged/* [T:3];3 */; }`<para/>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CurrencyEvent : Brivabex.Protocol.EventSourcing.Event {
        /// <summary>
        /// Gets or sets the field CurrencyType
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Brivabex.Protocol.CurrencyType CurrencyType;
        /// <summary>
        /// Gets or sets the field ValueBeforeChanged
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint ValueBeforeChanged;
        /// <summary>
        /// Gets or sets the field ValueAfterChanged
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint ValueAfterChanged;

        /// <summary>
        /// Each message class declares its own static slot, and Meta returns this class's slot.
        /// Subclasses that declare their own s_metaInfo therefore do not share it. It starts out
        /// null.
        /// </summary>
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public CurrencyEvent() {
        }
    }
}
