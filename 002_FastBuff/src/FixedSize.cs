namespace FastBuff
{
    /// <summary>
    /// Size of a fixed-width 2-byte value on the wire.
    /// </summary>
    public static class Fixed16
    {
        public const int ByteCount = 2;
    }

    /// <summary>
    /// Size of a fixed-width 4-byte value on the wire.
    /// </summary>
    public static class Fixed32
    {
        public const int ByteCount = 4;
    }

    /// <summary>
    /// Size of a fixed-width 8-byte value on the wire.
    /// </summary>
    public static class Fixed64
    {
        public const int ByteCount = 8;
    }
}
