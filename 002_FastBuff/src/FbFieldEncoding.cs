namespace FastBuff
{
    /// <summary>
    /// The encoding style to use for an int.
    /// </summary>
    public enum FbFieldEncoding
    {
        /// <summary>
        /// Default automatically selects encoding type for value type, see <see cref="FbSerializationFieldInfo.SelectFixedEncoding" /> and <see cref="FbSerializationFieldInfo.SelectVarintEncoding" />.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Encode as Varint.
        /// </summary>
        Varint = 1,

        /// <summary>
        /// Encode as ZigZag Varint.
        /// </summary>
        VarintZz = 2,

        /// <summary>
        /// Encode as fix32/fixed64 (e.g. <see cref="uint"/>: fixed32, <see cref="ulong"/>: fixed64).
        /// </summary>
        Fixed = 3,

        /// <summary>
        /// Encode as UTF-8.
        /// </summary>
        Utf8 = 4,

        /// <summary>
        /// Encode as UTF-16.
        /// </summary>
        Utf16 = 5
    }
}
