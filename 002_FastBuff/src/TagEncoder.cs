/*
 * Packs a per-field presence map into bits: a count byte, then for each field position a 0 bit if
 * absent, or a 1 bit followed by its 3-bit wire format if present, filled from the low bit of each
 * byte upward. GetSize predicts the written length and Write produces it. Readers call
 * ReadTagsCount before Read, which turns the bits back into numbered tags.
 */
namespace FastBuff
{
    public class TagEncoder
    {
        public const int EmptySize = 1;

        public struct Tag
        {
            public ushort Value;

            public WireFormat WireFormat;
        }

        public static int GetSize(int tagsCount, int nonEmptyTagsCount)
        {
            // Absent fields take 1 bit and present ones 4; e.g. 3 tags with 2 present is 9 bits,
            // rounded up to 2 bytes plus the count byte, 3 in all.
            int bits = (nonEmptyTagsCount << 2) + (tagsCount - nonEmptyTagsCount);
            int size = bits >> 3;
            if ((bits & 7) != 0)
                size += 1;
            return (size + 1);
        }

        public static void WriteEmpty(BuffWriter writer)
        {
            writer.Add((byte)0);
        }

        public static unsafe void Write(BuffWriter writer, byte* tags, int count)
        {
            // The count goes into a single byte, so more than 255 fields are rejected.
            if (count > byte.MaxValue)
                throw new System.ArgumentOutOfRangeException("count");

            // write tags count
            writer.Add((byte)count);

            // write tags array
            byte currentByte = 0;
            int currentByteUsedBits = 0;

            for (int tag = 0; tag < count; tag++)
            {
                byte value;
                int usedBits;

                if (tags[tag] != 0)
                {
                    // Flag bit 1 sits in bit 0 with the wire format above it; e.g. format 3 gives
                    // 0b0111.
                    value = (byte)((tags[tag] << 1) | 1);
                    usedBits = 4;
                }
                else
                {
                    value = 0;
                    usedBits = 1;
                }

                int freeBits = sizeof(byte) * 8 - currentByteUsedBits;
                if (freeBits >= usedBits)
                {
                    currentByte |= (byte)(value << currentByteUsedBits);
                    currentByteUsedBits += usedBits;
                    continue;
                }

                // freeBits < usedBits
                // complete bits in the current byte
                if (freeBits > 0)
                    currentByte |= (byte)(value << currentByteUsedBits);

                // write currently prepared byte (all bits are set or flushing)
                writer.Add(currentByte);

                // prepare next byte
                if (freeBits > 0)
                {
                    // The high bits not yet written start the next byte; e.g. with 6 bits used, 2
                    // bits go out now and the other 2 begin the next byte.
                    currentByte = (byte)(value >> freeBits);
                    currentByteUsedBits = usedBits - freeBits;
                }
                else
                {
                    currentByte = value;
                    currentByteUsedBits = usedBits;
                }
            }

            // Flushes a partly filled last byte; its unused high bits are zero.
            if (currentByteUsedBits > 0)
                writer.Add(currentByte);
        }

        public static byte ReadTagsCount(BuffReader reader)
        {
            return reader.ReadByte();
        }

        public static unsafe int Read(BuffReader reader, byte tagsCount, Tag* outputTags)
        {
            // Tags are numbered from 1 by position, so absent fields still advance the number.
            ushort tag = 1;
            ushort currentByte = 0;
            int currentBits = 0; // currentByte has only [currentBits]
            int tagsIndex = 0;

            for (int i = 0; i < tagsCount; i++)
            {
                // read message isn't empty flag
                if (currentBits == 0)
                {
                    currentByte = reader.ReadByte();
                    currentBits = 8;
                }

                bool isEmpty = ((currentByte & 1) == 0);
                currentByte >>= 1;
                currentBits--;

                if (!isEmpty)
                {
                    // Fewer than 3 bits are left for the wire format, so the next byte is placed
                    // above the remaining bits; the ushort holds up to 10 bits.
                    if (currentBits < 3)
                    {
                        const int bits = (sizeof(byte) * 8);
                        currentByte = (ushort)((reader.ReadByte() << currentBits) | currentByte);
                        currentBits += bits;
                    }
                    WireFormat wireFormat = (WireFormat)(currentByte & 7);
                    currentByte >>= 3;
                    currentBits -= 3;

                    outputTags[tagsIndex].Value = tag;
                    outputTags[tagsIndex].WireFormat = wireFormat;
                    tagsIndex++;
                }

                tag++;
            }

            // Returns how many present tags were stored; outputTags needs room for up to tagsCount
            // entries.
            return tagsIndex;
        }
    }
}
