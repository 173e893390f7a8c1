/*
 * Runs a camera-based QR scan inside a popup. Start connects the decode controller to its camera
 * controller and starts MainCoroutine. That coroutine hides the preview until the camera plays,
 * sizes it to the camera's aspect, shows the scan overlay and then waits. A decoded value or the
 * close button sets m_waitForDispose, after which the coroutine disposes the window and OnDispose
 * stops the decoder. ScaneValue holds the decoded text, or stays null when the user closes without
 * a scan.
 */
using UnityEngine;
using UnityEngine.UI;
using Brivabex.UI;
using System.Collections;

namespace Brivabex.Main
{
    class QRScanWindow : PopupWindow
    {
        QRCodeDecodeController m_decodeConrtoller;
        DeviceCameraController m_deviceCameraController;
        RawImage m_cameraImage;
        /// <summary>
        /// Holds the last screen orientation seen by Update; a change triggers rotating the preview
        /// again.
        /// </summary>
        ScreenOrientation orientation;
        bool m_waitForDispose;

        public string ScaneValue { get; private set; }

        protected override void Start()
        {
            base.Start();

            m_decodeConrtoller = transform.Find("QRCodeDecodeController").GetComponent<QRCodeDecodeController>();
            m_deviceCameraController = m_decodeConrtoller.transform.Find("DeviceCameraController").GetComponent<DeviceCameraController>();
            m_cameraImage = transform.Find("CameraImage").GetComponent<RawImage>();
            m_cameraImage.texture = m_deviceCameraController.Preview;

            m_decodeConrtoller.e_DeviceController = m_deviceCameraController;
            m_decodeConrtoller.onQRScanFinished += OnQRScanFinished;
            StartCoroutine(MainCoroutine());
        }

        protected override void OnDispose()
        {
            m_decodeConrtoller.StopWork();
                         base.OnDispose();
        }

        void Update()
        {
            // Only landscape orientations rotate the preview: LandscapeRight turns it 180 degrees
            // and LandscapeLeft resets it, while any other orientation keeps the last rotation.
            if (orientation != Screen.orientation)
            {
                orientation = Screen.orientation;
                //根据屏幕方向决定当前相机改旋转的方向
                if (orientation == ScreenOrientation.LandscapeLeft)
                {
                    m_cameraImage.rectTransform.localRotation = Quaternion.identity;
                }
                else if (orientation == ScreenOrientation.LandscapeRight)
                {
                    m_cameraImage.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                }
            }
        }

        IEnumerator MainCoroutine()
        {
            m_decodeConrtoller.StartWork();

            // Transparent until the camera is playing, so the preview stays invisible while the
            // camera starts.
            m_cameraImage.color = Color.clear;
            while (!m_deviceCameraController.isPlaying)
                yield return null;

            var cameraSize = new Vector2(m_deviceCameraController.Preview.width, m_deviceCameraController.Preview.height);
            // The width is kept and the height follows the camera's aspect ratio; for example, a
            // 1280x720 preview in an 800-wide rect gives 800 / (1280/720) = 450.
            var textureSize = new Vector2(m_cameraImage.rectTransform.rect.width, m_cameraImage.rectTransform.rect.width / (cameraSize.x / cameraSize.y));
            var anchor = new Vector2(0.5f, 0.5f);
            m_cameraImage.rectTransform.anchorMin = anchor;
            m_cameraImage.rectTransform.anchorMax = anchor;
            m_cameraImage.rectTransform.sizeDelta = textureSize;
            m_cameraImage.color = Color.white;

            transform.Find("ScanAnimation").gameObject.SetActive(true);
            transform.Find("ButtonClose").gameObject.SetActive(true);
            transform.Find("Tips").gameObject.SetActive(true);

            while (!m_waitForDispose)
                yield return null;

            Dispose();
        }

        void OnQRScanFinished(string value)
        {
            ScaneValue = value;
            m_waitForDispose = true;
        }



        public void Event_OnClickClose()
        {
            m_waitForDispose = true;
        }
    }
}
