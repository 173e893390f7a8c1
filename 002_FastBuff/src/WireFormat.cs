using System;

namespace FastBuff
{
    /// <summary>
    /// Field wire format type.
    /// </summary>
    public enum WireFormat : byte
    {
        /// <summary>
        /// 1 byte.
        /// </summary>
        Fixed1 = 1,

        /// <summary>
        /// 2 bytes.
        /// </summary>
        Fixed2 = 2,

        /// <summary>
        /// 4 bytes.
        /// </summary>
        Fixed4 = 3,

        /// <summary>
        /// 8 bytes, SFixed64, Double.
        /// </summary>
        Fixed8 = 4,

        /// <summary>
        /// Varint32, Int32, Int64, UInt32, UInt64, SInt32, SInt64, Bool, Enum.
        /// </summary>
        Varint = 5,

        /// <summary>
        /// String, Bytes, message, packed repeated field.
        /// </summary>
        LengthDelimited = 6
    }
}
