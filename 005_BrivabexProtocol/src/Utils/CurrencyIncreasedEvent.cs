using System;
using static Dvm.Message;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// Protocol message of type `CurrencyIncreasedEvent`.
    /// </summary>
    /// \brief `Brivabex.Protocol.Utils.CurrencyEvent { uint ValueIncreased/* [T:1];1 */; }`<para/>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CurrencyIncreasedEvent : Brivabex.Protocol.Utils.CurrencyEvent, Brivabex.Protocol.DataAdapters.ICurrency {
        /// <summary>
        /// Gets or sets the field ValueIncreased
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint ValueIncreased;

        /// <summary>
        /// This hides the base class's s_metaInfo. Meta here returns this class's slot, not the one
        /// in CurrencyEvent.
        /// </summary>
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public CurrencyIncreasedEvent() {
        }

        /// <summary>
        /// The currency type comes from the inherited CurrencyEvent field.
        /// </summary>
        Brivabex.Protocol.CurrencyType Brivabex.Protocol.DataAdapters.ICurrency.Type { get { return CurrencyType; } }
        /// <summary>
        /// Amount is the ValueIncreased field alone and is not worked out from the before and after
        /// values. Nothing here checks that they agree, so for 100 before and 130 after, Amount is
        /// 30 only if ValueIncreased was set to 30.
        /// </summary>
        uint Brivabex.Protocol.DataAdapters.ICurrency.Amount { get { return ValueIncreased; } }
    }
}
