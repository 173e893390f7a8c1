// QR code plugin: a small working stand-in for the QR code components, written from the client's calls. The
// encoder draws a code into a new texture and hands it to onQREncodeFinished; the decoder reads the frames of
// a DeviceCameraController and raises onQRScanFinished with the first code it finds. The work is handed on to
// the NuGet package ZXing.Net (see QrCodec).
using System;
using UnityEngine;

public delegate void QREncodeFinished(Texture2D code);
public delegate void QRScanFinished(string value);

public class QRCodeEncodeController : MonoBehaviour
{
    public const int Ok = 0;
    public const int EmptyText = 1;
    public const int TooLong = 2;

    /// <summary>Width and height, in pixels, of the texture made.</summary>
    public int codeSize = 512;

    public event QREncodeFinished onQREncodeFinished;

    /// <summary>
    /// Makes the code texture and raises onQREncodeFinished with it before returning. Returns Ok (0), or
    /// EmptyText / TooLong, with no event, when no code could be made.
    /// </summary>
    public int Encode(string text)
    {
        if (string.IsNullOrEmpty(text))
            return EmptyText;
        ZXing.Common.BitMatrix matrix;
        try
        {
            matrix = QrCodec.Encode(text, codeSize);
        }
        catch (ZXing.WriterException)
        {
            return TooLong;
        }

        int width = matrix.Width, height = matrix.Height;
        var pixels = new Color[width * height];
        var dark = Color.black;
        var light = Color.white;
        // Texture rows run from the bottom up.
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
                pixels[(height - 1 - y) * width + x] = matrix[x, y] ? dark : light;
        }
        var texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        texture.SetPixels(pixels);
        texture.Apply();

        onQREncodeFinished?.Invoke(texture);
        return Ok;
    }
}

public class QRCodeDecodeController : MonoBehaviour
{
    /// <summary>Frames between two decoding tries.</summary>
    public int framesBetweenScans = 5;

    public DeviceCameraController e_DeviceController;

    public event QRScanFinished onQRScanFinished;

    bool m_working;
    int m_framesToScan;

    /// <summary>Starts the camera and scans its frames until a code is found or StopWork is called.</summary>
    public void StartWork()
    {
        m_working = true;
        m_framesToScan = 0;
        if (e_DeviceController != null)
            e_DeviceController.StartWork();
    }

    public void StopWork()
    {
        m_working = false;
        if (e_DeviceController != null)
            e_DeviceController.StopWork();
    }

    void Update()
    {
        if (!m_working || e_DeviceController == null || !e_DeviceController.isPlaying)
            return;
        if (m_framesToScan-- > 0)
            return;
        m_framesToScan = framesBetweenScans;

        var value = Decode(e_DeviceController.Preview);
        if (value == null)
            return;
        m_working = false;
        onQRScanFinished?.Invoke(value);
    }

    static string Decode(Texture2D frame)
    {
        int width = frame.width, height = frame.height;
        var pixels = frame.GetPixels();
        var luminance = new byte[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var c = pixels[(height - 1 - y) * width + x];
                float grey = Mathf.Clamp01(c.r * 0.299f + c.g * 0.587f + c.b * 0.114f);
                luminance[y * width + x] = (byte)Math.Round(grey * 255f);
            }
        }
        return QrCodec.Decode(luminance, width, height);
    }
}
