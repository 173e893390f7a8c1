/*
 * Stores a DateTime as one DateTimeKind byte followed by its ticks as a ZigZag varint; the size
 * method and the reader must keep that same layout.
 */
using System;

namespace FastBuff.CustomSerializers
{
    [FbCustomSerializer(typeof(DateTime))]
    public static class DateTimeSerializer
    {
        public static void Serialize_Static(BuffWriter bw, DateTime m)
        {
            if (bw == null)
                throw new ArgumentNullException("bw");

            bw.Add((byte)m.Kind);
            bw.Add(m.Ticks, SignedIntegerEncoding.VarintZz);
        }

        public static int GetSerializationSize_Static(DateTime m)
        {
            // Sizes the ZigZag form of the ticks, as Serialize_Static writes it; e.g. ticks 0 take
            // 1 byte, so the total is 2.
            ulong ticks = Varint.EncodeZigZag(m.Ticks);
            int size = Varint.GetSize(ticks);
            return size + 1; // + 1 byte for DateTimeKind
        }

        public static DateTime Deserialize_Static(BuffReader br)
        {
            if (br == null)
                throw new ArgumentNullException("br");

            var kind = (DateTimeKind)br.ReadByte();
            var ticks = br.ReadLong(SignedIntegerEncoding.VarintZz);
            
            return new DateTime(ticks, kind);
        }
    }
}
