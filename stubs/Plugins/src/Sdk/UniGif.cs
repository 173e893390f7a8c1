// UniGif: a small working stand-in for the GIF loader, written from the client's call UniGif.Load(bytes,
// filterMode, wrapMode, ...). It decodes the first frame of a GIF (colour tables, LZW data, interlacing,
// transparency) into a texture; later frames of an animation are not played.
using System;
using System.IO;
using UnityEngine;

public static class UniGif
{
    /// <summary>The first frame of the GIF as a texture, or null when the bytes are not a GIF.</summary>
    public static Texture2D Load(byte[] bytes, FilterMode filterMode, TextureWrapMode wrapMode, bool debugLog)
    {
        try
        {
            return Decode(bytes, filterMode, wrapMode);
        }
        catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            if (debugLog)
                Debug.LogWarning("UniGif: cannot decode: " + e.Message);
            return null;
        }
    }

    static Texture2D Decode(byte[] b, FilterMode filterMode, TextureWrapMode wrapMode)
    {
        if (b == null || b.Length < 13 || b[0] != 'G' || b[1] != 'I' || b[2] != 'F')
            throw new InvalidDataException("not a GIF");
        int width = b[6] | b[7] << 8;
        int height = b[8] | b[9] << 8;
        int pos = 13;
        Color[] globalTable = null;
        if ((b[10] & 0x80) != 0)
            globalTable = ReadTable(b, ref pos, 2 << (b[10] & 7));

        int transparent = -1;
        var canvas = new Color[width * height];
        while (pos < b.Length)
        {
            byte block = b[pos++];
            if (block == 0x3B)
                break;
            if (block == 0x21)
            {
                byte label = b[pos++];
                // Of a graphic control extension only the transparency flag and index are used;
                // its delay time and disposal method are skipped. The real UniGif keeps a delay
                // for each frame and reports a loop count, neither of which this stub produces.
                if (label == 0xF9 && b[pos] >= 4 && (b[pos + 1] & 1) != 0)
                    transparent = b[pos + 4];
                SkipSubBlocks(b, ref pos);
                continue;
            }
            if (block != 0x2C)
                throw new InvalidDataException("unknown block");

            int left = b[pos] | b[pos + 1] << 8, top = b[pos + 2] | b[pos + 3] << 8;
            int w = b[pos + 4] | b[pos + 5] << 8, h = b[pos + 6] | b[pos + 7] << 8;
            byte flags = b[pos + 8];
            pos += 9;
            var table = (flags & 0x80) != 0 ? ReadTable(b, ref pos, 2 << (flags & 7)) : globalTable;
            if (table == null)
                throw new InvalidDataException("no colour table");
            int minCodeSize = b[pos++];
            var data = new MemoryStream();
            while (b[pos] != 0)
            {
                data.Write(b, pos + 1, b[pos]);
                pos += b[pos] + 1;
            }
            var indices = Lzw(data.ToArray(), minCodeSize, w * h);
            bool interlaced = (flags & 0x40) != 0;
            for (int i = 0; i < h; i++)
            {
                int row = interlaced ? InterlacedRow(i, h) : i;
                for (int x = 0; x < w; x++)
                {
                    int index = indices[i * w + x];
                    int cx = left + x, cy = top + row;
                    if (index == transparent || cx >= width || cy >= height)
                        continue;
                    // Texture rows run from the bottom up.
                    canvas[(height - 1 - cy) * width + cx] = table[index];
                }
            }
            break;
        }

        var texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        texture.filterMode = filterMode;
        texture.wrapMode = wrapMode;
        texture.SetPixels(canvas);
        texture.Apply();
        return texture;
    }

    static Color[] ReadTable(byte[] b, ref int pos, int count)
    {
        var table = new Color[count];
        for (int i = 0; i < count; i++, pos += 3)
            table[i] = new Color(b[pos] / 255f, b[pos + 1] / 255f, b[pos + 2] / 255f, 1f);
        return table;
    }

    static void SkipSubBlocks(byte[] b, ref int pos)
    {
        while (b[pos] != 0)
            pos += b[pos] + 1;
        pos++;
    }

    static int InterlacedRow(int i, int h)
    {
        int pass1 = (h + 7) / 8, pass2 = (h + 3) / 8, pass3 = (h + 1) / 4;
        if (i < pass1) return i * 8;
        i -= pass1;
        if (i < pass2) return i * 8 + 4;
        i -= pass2;
        if (i < pass3) return i * 4 + 2;
        return (i - pass3) * 2 + 1;
    }

    /// <summary>Variable-length LZW as GIF uses it: codes packed from the low bit, clear and end codes.</summary>
    static byte[] Lzw(byte[] data, int minCodeSize, int pixelCount)
    {
        var output = new byte[pixelCount];
        int clear = 1 << minCodeSize, end = clear + 1;
        var prefix = new int[4096];
        var suffix = new byte[4096];
        for (int i = 0; i < clear; i++)
        {
            prefix[i] = -1;
            suffix[i] = (byte)i;
        }
        int codeSize = minCodeSize + 1, next = end + 1, previous = -1, written = 0;
        int bitPos = 0;
        var stack = new byte[4096];
        while (written < pixelCount && bitPos + codeSize <= data.Length * 8)
        {
            int code = 0;
            for (int i = 0; i < codeSize; i++, bitPos++)
                code |= ((data[bitPos >> 3] >> (bitPos & 7)) & 1) << i;
            if (code == clear)
            {
                codeSize = minCodeSize + 1;
                next = end + 1;
                previous = -1;
                continue;
            }
            if (code == end)
                break;

            int entry = code;
            byte first;
            if (code >= next)
            {
                // The code being defined now: the previous string plus its own first byte.
                if (previous < 0)
                    throw new InvalidDataException("bad LZW code");
                entry = previous;
            }
            int n = 0;
            for (int c = entry; c >= 0; c = prefix[c])
                stack[n++] = suffix[c];
            first = stack[n - 1];
            while (n > 0 && written < pixelCount)
                output[written++] = stack[--n];
            if (code >= next && written < pixelCount)
                output[written++] = first;

            if (previous >= 0 && next < 4096)
            {
                prefix[next] = previous;
                suffix[next] = first;
                next++;
                if (next == 1 << codeSize && codeSize < 12)
                    codeSize++;
            }
            previous = code;
        }
        return output;
    }
}
