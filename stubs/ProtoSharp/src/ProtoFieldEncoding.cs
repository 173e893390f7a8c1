// Stand-in for the ProtoSharp runtime, written from its callers: field encodings.
namespace ProtoSharp
{
    /// <summary>
    /// Encoding of a field. The callers use many names for a few encodings; names of one group share
    /// a value, so the runtime classifies by value: 0 default (varint; UTF-8 for strings), 1 varint,
    /// 2 zigzag varint, 3 fixed width, 4 length-delimited / UTF-8, 5 UTF-16 strings.
    /// </summary>
    public enum ProtoFieldEncoding
    {
        // 0: default: varint for integers, UTF-8 for strings
        Default = 0,
        // 1: varint
        AsInt = 1,
        AsUInt = 1,
        Int32 = 1,
        Integer = 1,
        Optimal64 = 1,
        Raw = 1,
        Standard = 1,
        UInt64 = 1,
        UnsignedInt32 = 1,
        Variable = 1,
        VariableInt = 1,
        VariableLength = 1,
        VariableSize = 1,
        Variant = 1,
        VariantInt = 1,
        VariantLength = 1,
        Varint = 1,
        VarInt = 1,
        Varint32 = 1,
        VarInt_NonZigZag = 1,
        VInt = 1,
        // 2: zigzag varint
        Base128Signed = 2,
        VarInt_ZigZag = 2,
        ZigZag = 2,
        ZigZag64 = 2,
        ZigzagInt = 2,
        ZigZagVariant = 2,
        ZigZagVarint = 2,
        ZInt = 2,
        // 3: fixed width
        Bits32 = 3,
        Direct32 = 3,
        Direct64 = 3,
        Fixed = 3,
        FIXED = 3,
        Fixed32 = 3,
        Fixed64 = 3,
        FIXED64 = 3,
        FixedInt = 3,
        FixedLength = 3,
        FixedLength64 = 3,
        FixedNumFromIntType = 3,
        FixedSigned = 3,
        FixedSize = 3,
        Immediate2Bytes = 3,
        LittleEndian = 3,
        // 4: length-delimited / UTF-8
        Bytes = 4,
        Chars = 4,
        Delimited = 4,
        Empty = 4,
        Length = 4,
        LengthDelimited = 4,
        LengthEncoded = 4,
        LengthPrefixed = 4,
        LengthPrefixed_String = 4,
        LengthPrefixedWithVariant = 4,
        Packed = 4,
        PrefixedByVarintLength = 4,
        SimpleString = 4,
        String = 4,
        StringReference = 4,
        TaggedLength = 4,
        UTF8 = 4,
        Utf8 = 4,
        VariableOrEmbedded = 4,
        // 5: UTF-16 (or treat as UTF-8)
        UcsString = 5,
        Utf16 = 5,
    }
}
