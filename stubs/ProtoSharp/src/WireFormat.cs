// Stand-in for the ProtoSharp runtime, written from its callers: wire types and encoding groups.
namespace ProtoSharp
{
    /// <summary>Key = varint((tag &lt;&lt; 3) | wire type).</summary>
    internal static class WireType
    {
        public const int Varint = 0;
        public const int Fixed64 = 1;
        public const int LengthDelimited = 2;
        public const int Fixed32 = 5;
    }

    /// <summary>Encodings are classified by value, never by name (names of one group alias one value).</summary>
    internal static class EncodingGroup
    {
        public static bool IsZigZag(ProtoFieldEncoding e) => (int)e == 2;
        public static bool IsFixed(ProtoFieldEncoding e) => (int)e == 3;
        public static bool IsUtf16(ProtoFieldEncoding e) => (int)e == 5;
    }
}
