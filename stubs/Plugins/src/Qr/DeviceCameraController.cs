// Web camera: a plain stand-in for the QR plugin's camera component, written from the client's calls. This
// machine has no camera: once started, the stand-in "plays" the JPEG picture that the host names
// (DeviceCameraController.PictureFile), or a blank frame when none is named, as its frame texture (Preview).
using System.IO;
using UnityEngine;

public class DeviceCameraController : MonoBehaviour
{
    /// <summary>Host: the JPEG file the camera plays; null or empty for a blank frame.</summary>
    public static string PictureFile;

    public int frameWidth = 640;
    public int frameHeight = 480;

    Texture2D m_preview;

    /// <summary>The current frame.</summary>
    public Texture2D Preview
    {
        get
        {
            if (m_preview == null)
                m_preview = string.IsNullOrEmpty(PictureFile) ? Blank() : Picture(PictureFile);
            return m_preview;
        }
    }

    Texture2D Blank()
    {
        var texture = new Texture2D(frameWidth, frameHeight, TextureFormat.RGBA32, false);
        var pixels = new Color[frameWidth * frameHeight];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = Color.white;
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }

    /// <summary>The picture's pixels, bottom row first as textures hold them.</summary>
    static Texture2D Picture(string file)
    {
        using (var stream = File.OpenRead(file))
        using (var image = new BitMiracle.LibJpeg.JpegImage(stream))
        {
            var texture = new Texture2D(image.Width, image.Height, TextureFormat.RGBA32, false);
            var pixels = new Color[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                var row = image.GetRow(y);
                for (int x = 0; x < image.Width; x++)
                {
                    var sample = row.GetAt(x);
                    float r = sample.GetComponent(0) / 255f;
                    pixels[(image.Height - 1 - y) * image.Width + x] = sample.ComponentCount >= 3
                        ? new Color(r, sample.GetComponent(1) / 255f, sample.GetComponent(2) / 255f)
                        : new Color(r, r, r);
                }
            }
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }
    }

    public bool isPlaying { get; private set; }

    public void StartWork() => isPlaying = true;

    public void StopWork() => isPlaying = false;

    void OnDisable() => StopWork();
}
