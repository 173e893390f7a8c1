// Plain stand-in for the Unity engine API, written from the client's calls.
// Asset types: they hold their values; art is a blank placeholder (no pixels, no sound).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    /// <summary>A data file: its bytes, and its text read as UTF-8.</summary>
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes => (byte[])m_bytes.Clone();
        public string text => Encoding.UTF8.GetString(m_bytes);
        public override string ToString() => text;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never fails here: a new Shader of that name always comes back, where Unity returns null
        /// for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader is dropped and never exposed, unlike Unity's Material, which keeps it in its
        /// shader property.
        /// </summary>
        public Material(Shader shader) { }
        internal Material() { }

        readonly System.Collections.Generic.Dictionary<string, float> m_floats = new System.Collections.Generic.Dictionary<string, float>();

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public void SetFloat(string name, float value) => m_floats[name] = value;
        public float GetFloat(string name) => m_floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A texture with real pixel storage (so that QR images and screenshots can be read back); nothing shows it.</summary>
    public class Texture2D : Texture
    {
        Color[] m_pixels;

        internal Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[Math.Max(0, width * height)];
        }

        internal Texture2D() : this(0, 0) { }


        Color GetPixel(int x, int y) => m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = color;
        }
        public Color GetPixelBilinear(float u, float v)
        {
            if (width == 0 || height == 0) return Color.clear;
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            var bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            var top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        public Color[] GetPixels() => (Color[])m_pixels.Clone();
        public void SetPixels(Color[] colors) => m_pixels = (Color[])colors.Clone();
        /// <summary>
        /// A no-op here, since SetPixel and SetPixels write straight into the readable pixel array;
        /// Unity uses Apply to upload the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>The pixels as a JPEG file (quality 75), rows from the top as image files hold them.</summary>
        public byte[] EncodeToJPG()
        {
            var rows = new BitMiracle.LibJpeg.SampleRow[Math.Max(1, height)];
            int w = Math.Max(1, width);
            for (int y = 0; y < rows.Length; y++)
            {
                var row = new byte[w * 3];
                for (int x = 0; x < w; x++)
                {
                    var c = width == 0 || height == 0 ? Color.black : m_pixels[(height - 1 - y) * width + x];
                    row[x * 3] = (byte)Mathf.Clamp(Mathf.RoundToInt(c.r * 255f), 0, 255);
                    row[x * 3 + 1] = (byte)Mathf.Clamp(Mathf.RoundToInt(c.g * 255f), 0, 255);
                    row[x * 3 + 2] = (byte)Mathf.Clamp(Mathf.RoundToInt(c.b * 255f), 0, 255);
                }
                rows[y] = new BitMiracle.LibJpeg.SampleRow(row, w, 8, 3);
            }
            using (var image = new BitMiracle.LibJpeg.JpegImage(rows, BitMiracle.LibJpeg.Colorspace.RGB))
            using (var stream = new System.IO.MemoryStream())
            {
                image.WriteJpeg(stream);
                return stream.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public void Release() { }
    }

    public class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }
        internal Rect rect { get; private set; }
        public Rect textureRect => rect;

        /// <summary>
        /// pivot and pixelsPerUnit are ignored here; Unity's Sprite keeps both as properties.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : string.Empty };
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
