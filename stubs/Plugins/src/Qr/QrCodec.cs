// QR code plugin: a wrapper handing on to the NuGet package ZXing.Net, which does the encoding and the
// decoding; the plugin's components (QRCodeEncodeController, QRCodeDecodeController) call it.
using System.Collections.Generic;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

internal static class QrCodec
{
    /// <summary>The code as dark (true) and light modules, top row first, scaled to about size pixels.</summary>
    internal static BitMatrix Encode(string text, int size)
    {
        var hints = new Dictionary<EncodeHintType, object>
        {
            { EncodeHintType.CHARACTER_SET, "UTF-8" },
            { EncodeHintType.MARGIN, 1 },
        };
        return new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, size, size, hints);
    }

    /// <summary>The text of a QR code found in a grey image (one byte a pixel, top row first), or null.</summary>
    internal static string Decode(byte[] luminance, int width, int height)
    {
        var source = new RGBLuminanceSource(luminance, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
        var hints = new Dictionary<DecodeHintType, object>
        {
            { DecodeHintType.TRY_HARDER, true },
            { DecodeHintType.CHARACTER_SET, "UTF-8" },
        };
        try
        {
            return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source)), hints)?.Text;
        }
        catch (ReaderException)
        {
            return null;
        }
    }
}
