/*
 * Shows the app's default source URL as a QR code in a popup and lets the user copy that URL to
 * the clipboard or open it in a browser. Encoding starts in Awake, and the finished texture
 * arrives through the encoder's callback, which makes the image visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Brivabex.UI;
using Brivabex.App;

namespace Brivabex.Main
{
    class QRCodeWindow : PopupWindow
    {
        RawImage m_codeImage;
        QRCodeEncodeController m_encodeController;
        string m_url;

        void Awake()
        {
            m_url = AppRuntime.ClientConfig.DefaultAppSourceUrl;
            m_codeImage = transform.Find("Code").GetComponent<RawImage>();
            m_encodeController = transform.Find("QRCodeEncodeController").GetComponent<QRCodeEncodeController>();
            // Subscribed before Encode so that the finished texture is received whenever the
            // encoder raises the event.
            m_encodeController.onQREncodeFinished += OnEncodeFinished;

            var res = m_encodeController.Encode(m_url);
            // Any non-zero result counts as a failure: it is logged and a share-failure tip is
            // shown.
            if (res != 0)
            {
                this.LogError("QRCodeWindow encode qr error: {0}",res);
                TipsBox.Show(AppRuntime.StringTable["ShareWindow.ShareFailure"]);
            }
        }

        void OnEncodeFinished(Texture2D code)
        {
            m_codeImage.texture = code;
            m_codeImage.gameObject.SetActive(true);
        }

        public void Event_OnClickCopy()
        {
            GUIUtility.systemCopyBuffer = m_url;
            TipsBox.Show(AppRuntime.StringTable["QRCodeWindow.CopySuccess"]);
        }

        public void Event_OnClickOpen()
        {
            Application.OpenURL(m_url);
        }
    }
}
