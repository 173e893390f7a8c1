/*
 * Describes an RGBA colour that can be read from XML attributes and carries one field number per
 * component for each of two field-tagged formats. Validate enforces the unit range on all four
 * values. RandomColor builds an opaque colour by converting a random HSV triple to RGB.
 */
using ProtoSharp;
using FastBuff;
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol
{
    /// <summary>
    /// A colour as four floats in the range 0 to 1.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ColorDesc : DataConfig.IConfg
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public float R;

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public float G;

        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public float B;

        [XmlAttribute]
        [ProtoField(4)]
        [FbField(4)]
        public float A;

        /// <summary>
        /// Each component must lie in [0, 1].
        /// </summary>
        public void Validate()
        {
            // The test is written as a negated conjunction so that a NaN component, which fails
            // every comparison, is rejected too.
            if (!(R >= 0f && R <= 1f && G >= 0f && G <= 1f && B >= 0f && B <= 1f && A >= 0f && A <= 1f))
                throw new ValidationException(string.Format("颜色超出范围: {0}, {1}, {2}, {3}", R, G, B, A));
        }

        /// <summary>
        /// An opaque colour of random hue, with saturation and brightness (HSV value) drawn from
        /// [minSaturation, 1] and [minBrightness, 1].
        /// </summary>
        public static ColorDesc RandomColor(Random random, float minSaturation, float minBrightness)
        {
            var h = (float)random.NextDouble() * 6f;
            var s = minSaturation + (float)random.NextDouble() * (1f - minSaturation);
            var v = minBrightness + (float)random.NextDouble() * (1f - minBrightness);
            // h lies in [0, 6), but the float cast can round it up to 6. The % 6 then maps that to
            // sector 0, which with f of 0 gives the same colour as hue 0.
            var sector = (int)h % 6;
            var f = h - (int)h;
            var p = v * (1f - s);
            var q = v * (1f - s * f);
            var t = v * (1f - s * (1f - f));
            // Example: h = 2.5, s = 1 and v = 1 give sector 2, f = 0.5, p = 0, q = 0.5 and t =
            // 0.5, so the result is R 0, G 1, B 0.5.
            switch (sector)
            {
                case 0: return new ColorDesc { R = v, G = t, B = p, A = 1f };
                case 1: return new ColorDesc { R = q, G = v, B = p, A = 1f };
                case 2: return new ColorDesc { R = p, G = v, B = t, A = 1f };
                case 3: return new ColorDesc { R = p, G = q, B = v, A = 1f };
                case 4: return new ColorDesc { R = t, G = p, B = v, A = 1f };
                default: return new ColorDesc { R = v, G = p, B = q, A = 1f };
            }
        }
    }
}
