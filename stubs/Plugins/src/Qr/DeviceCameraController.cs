// Web camera: a plain stand-in for the QR plugin's camera component, written from the client's calls. This
// machine has no camera: once started, the stand-in "plays" a blank frame texture (Preview), which the host
// can draw into (Texture2D.SetPixels) to show the camera a picture.
using UnityEngine;

public class DeviceCameraController : MonoBehaviour
{
    public int frameWidth = 640;
    public int frameHeight = 480;

    Texture2D m_preview;

    /// <summary>The current frame.</summary>
    public Texture2D Preview
    {
        get
        {
            if (m_preview == null)
            {
                m_preview = new Texture2D(frameWidth, frameHeight, TextureFormat.RGBA32, false);
                var pixels = new Color[frameWidth * frameHeight];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = Color.white;
                m_preview.SetPixels(pixels);
                m_preview.Apply();
            }
            return m_preview;
        }
    }

    public bool isPlaying { get; private set; }

    public void StartWork() => isPlaying = true;

    public void StopWork() => isPlaying = false;

    void OnDisable() => StopWork();
}
