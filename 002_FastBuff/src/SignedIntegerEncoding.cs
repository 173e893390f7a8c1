namespace FastBuff
{
    /// <summary>
    /// Fixed keeps the full width, Varint suits non-negative values, and VarintZz keeps small
    /// negatives short.
    /// </summary>
    public enum SignedIntegerEncoding
    {
        Fixed = 0,

        Varint = 1,
        /// <summary>
        /// ZigZag
        /// </summary>
        VarintZz = 2
    }
}
