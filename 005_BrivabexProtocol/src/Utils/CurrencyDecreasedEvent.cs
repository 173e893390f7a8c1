using System;
using Dvm.Message;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// Protocol message of type `CurrencyDecreasedEvent`.
    /// </summary>
    /// \brief `Brivabex.Protocol.Utils.CurrencyEvent { uint ValueDecreased/* [T:1];1 */; }`<para/>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class CurrencyDecreasedEvent : Brivabex.Protocol.Utils.CurrencyEvent, Brivabex.Protocol.DataAdapters.ICurrency {
        /// <summary>
        /// Gets or sets the field ValueDecreased
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint ValueDecreased;

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public CurrencyDecreasedEvent() {
        }

        Brivabex.Protocol.CurrencyType Brivabex.Protocol.DataAdapters.ICurrency.Type { get { return CurrencyType; } }
        /// <summary>
        /// Amount is a positive size, since the field is a uint. A decrease of 30 reports Amount
        /// 30, not -30, so callers must tell the direction from the type.
        /// </summary>
        uint Brivabex.Protocol.DataAdapters.ICurrency.Amount { get { return ValueDecreased; } }
    }
}
