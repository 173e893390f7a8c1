/*
 * Popup offering share targets, placed next to a target transform with its arrow pointing up or
 * down. ShareInvite and ShareScreenshot load the prefab and call Initialize, which switches on the
 * buttons for the chosen share type. For screenshots it also binds the QQ, QZone, WeChat and
 * WeChatTimeline actions to the ShareScreenShot coroutine; for invites the caller assigns the
 * actions. Click handlers run the bound action, with QQ and QZone first asking for storage
 * permission. They close the window except during a screenshot share, which closes the window
 * itself when it finishes.
 */
using System;
using System.Collections;
using Brivabex.App;
using Brivabex.Platforms;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

using MsPlat = Msdk.ePlatform;
using PicturePlatform = Brivabex.Platforms.Sharing.PicturePlatform;

namespace Brivabex.Main
{
    internal class ShareWindow : PopupWindow
    {
        enum ShareType
        {
            Invite,
            Screenshot,
        }
        CmButton m_worldInviteButton;
        ShareType m_shareType;
        public Action ShareToWordChat;
        public Action ShareToQrCode;
        public Action ShareToQQ;
        public Action ShareToWeChat;
        /// <summary>
        /// Private, so only the screenshot branch of Initialize can bind these two actions.
        /// </summary>
        Action ShareToQZone;
        Action ShareToWeChatTimeline;

        [SerializeField]
        float m_yOffset = 20f;
        [SerializeField]
        int m_photoHeight = 720;

        public static ShareWindow ShareInvite(Transform target, bool arrowUp, bool showWorldInvitation = false)
        {
            return Create(target, arrowUp, showWorldInvitation, ShareType.Invite);
        }

        public static ShareWindow ShareScreenshot(Transform target, bool arrowUp)
        {
            var window = Create(target, arrowUp, false, ShareType.Screenshot);

            return window;
        }

        static ShareWindow Create(Transform target, bool arrowUp, bool showWorldInvitation, ShareType shareType)
        {
            var window = Window.Load<ShareWindow>("Prefabs/UI/ShareWindow.prefab");
            window.Initialize(target, arrowUp, showWorldInvitation, shareType);

            return window;
        }

        void Initialize(Transform target, bool arrowUp, bool showWorldInvitation, ShareType shareType)
        {
            m_shareType = shareType;
            transform.Find("QQ").gameObject.SetActive(true);
            transform.Find("WeChat").gameObject.SetActive(true);
            if (m_shareType == ShareType.Screenshot)
            {
                transform.Find("QZone").gameObject.SetActive(true);
                transform.Find("WeChatTimeline").gameObject.SetActive(true);
                ShareToQQ = () => { StartCoroutine(ShareScreenShot(PicturePlatform.QQSession)); };
                ShareToQZone = () => { StartCoroutine(ShareScreenShot(PicturePlatform.QZone)); };
                ShareToWeChat = () => { StartCoroutine(ShareScreenShot(PicturePlatform.WeChatSession)); };
                ShareToWeChatTimeline = () => { StartCoroutine(ShareScreenShot(PicturePlatform.WeChatTimeline)); };
            }
            if (m_shareType == ShareType.Invite)
            {
                transform.Find("QRCode").gameObject.SetActive(true);
            }
            if (showWorldInvitation)
            {
                m_worldInviteButton = transform.Find("WordInvite").GetComponent<CmButton>();
                m_worldInviteButton.gameObject.SetActive(true);
            }
            // Picks the background variant whose arrow sits on the matching side; its height
            // drives the offset computed below.
            var background = transform.Find(arrowUp ? "Bg/Up" : "Bg/Down").GetComponent<RectTransform>();
            background.gameObject.SetActive(true);
            var self = GetComponent<RectTransform>();
            // With the arrow up, the pivot is the top edge and the offset is negative, so the
            // window hangs below the target. E.g. a 200-unit background with the default 20 offset
            // gives a y translation of -220, or +220 when the pivot is at the bottom.
            self.pivot = new Vector2(0.5f, arrowUp ? 1 : 0);
            var constraint = GetComponent<PositionConstraint>();
            constraint.AddSource(new ConstraintSource() { sourceTransform = target, weight = 1f });
            constraint.translationOffset = Vector3.up * (background.rect.height + m_yOffset) * (arrowUp ? -1 : 1);
        }

        IEnumerator ShareScreenShot(PicturePlatform platform)
        {
            // QQSession and QZone need the QQ platform app; every other picture platform is
            // checked against the WeChat one.
            var msPlatform = platform == PicturePlatform.QQSession || platform == PicturePlatform.QZone ? MsPlat.QQPlatform : MsPlat.WechatPlatform;
            if (!TencentShareHelper.CheckPlatformInstalled(msPlatform))
            {
                yield break;
            }
            // Input is blocked and every child of the window is hidden, so the capture shows the
            // game screen without this popup; both the encode-error path and the success path
            // restore input at the end.
            UIRoot.GetInstance().GraphicRaycaster.EnableRaycast = false;
            foreach (Transform childTransform in transform)
            {
                childTransform.gameObject.SetActive(false);
            }
            Texture2D qrCode = null;
            QRCodeEncodeController encodeController =
                transform.Find("QRCodeEncodeController").GetComponent<QRCodeEncodeController>();
            encodeController.gameObject.SetActive(true);
            // The QR texture arrives through a callback, so the coroutine polls qrCode each frame
            // until it is set.
            encodeController.onQREncodeFinished += (Texture2D code) => { qrCode = code; };
            string url = string.Format("{0}?uid={1}", AppRuntime.ClientConfig.DefaultAppSourceUrl,
                AppRuntime.User.Entity.UserId);
            int result = encodeController.Encode(url);
            // Any non-zero Encode result counts as a failure: it is logged, the user sees a tip
            // and nothing is shared.
            if (result != 0)
            {
                this.LogError("ShareScreenShot encode qr error: {0}", result);
                TipsBox.Show(AppRuntime.StringTable["ShareWindow.ShareFailure"]);
            }
            else
            {
                while (qrCode == null)
                    yield return null;
                ShareWaterMask waterMask = ShareWaterMask.Create(qrCode);
                // Waits until the watermark reports its portrait as loaded, then until the end of
                // the frame, so the frame is fully rendered before it is read back.
                while (!waterMask.IsPortraitLoaded())
                    yield return null;
                yield return new WaitForEndOfFrame();

                Texture2D screenShot = ScreenCapture.CaptureScreenshotAsTexture();
                // Only captures taller than m_photoHeight are shrunk, keeping the aspect ratio;
                // e.g. 1920x1080 with 720 becomes 1280x720. ScaleTexture destroys the original, so
                // the reassigned variable holds the texture destroyed after sharing.
                if (screenShot.height > m_photoHeight)
                {
                    screenShot = ScaleTexture(screenShot, (screenShot.width * m_photoHeight) / screenShot.height, m_photoHeight);
                }

                Sharing.Instance.SharePhoto(screenShot, platform);
                waterMask.Dispose();
                UnityEngine.Object.Destroy(screenShot);
            }
            UIRoot.GetInstance().GraphicRaycaster.EnableRaycast = true;
            Dispose();
        }

        // 缩放图片尺寸
        private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            // Samples the source bilinearly at normalized coordinates j/width and i/height, so any
            // target size works. The result is RGB24 without mipmaps. The source texture is
            // destroyed, so callers must not use it afterwards.
            Texture2D result = new Texture2D(targetWidth, targetHeight, TextureFormat.RGB24, false);
            for (int i = 0; i < result.height; i++)
            {
                for (int j = 0; j < result.width; j++)
                {
                    Color newColor = source.GetPixelBilinear((float)j / result.width, (float)i / result.height);
                    result.SetPixel(j, i, newColor);
                }
            }
            result.Apply();
            UnityEngine.Object.Destroy(source);
            return result;
        }

        public void Event_OnClickShareToWordChat()
        {
            if (ShareToWordChat != null)
            {
                ShareToWordChat();
            }
            Dispose();
        }

        public void Event_OnClickShareToQRCode()
        {
            if (ShareToQrCode != null)
            {
                ShareToQrCode();
            }
            Dispose();
        }

        public void Event_OnClickShareToQQ()
        {
            if (ShareToQQ != null)
            {
                // QQ sharing waits for the storage permission first; with no action bound, the
                // window simply closes.
                StartCoroutine(CheckWritePermission(ShareToQQ));
            }
            else
            {
                Dispose();
            }
        }

        public void Event_OnClickShareToQZone()
        {
            if (ShareToQZone != null)
            {
                StartCoroutine(CheckWritePermission(ShareToQZone));
            }
            else
            {
                Dispose();
            }
        }

        private IEnumerator CheckWritePermission(Action action)
        {
            AskForPermission askPermission = new AskForPermission(AndroidHelper.Permission.ReadWriteExternalStorage,
                AppRuntime.StringTable["PermissionDenied.ReadWriteExternalStorage.ShareWindow"]);
            yield return askPermission;
            // Granted may be false or unset; in both cases the action is skipped and the window is
            // left open.
            if (askPermission.Granted != true)
            {
                yield break;
            }

            action();
            // Screenshot shares are not closed here, because ShareScreenShot calls Dispose itself
            // once it finishes.
            if (m_shareType != ShareType.Screenshot)
            {
                Dispose();
            }
        }

        public void Event_OnClickShareToWeChat()
        {
            if (ShareToWeChat != null)
            {
                // WeChat sharing runs without the permission request used for QQ and QZone.
                ShareToWeChat();
            }
            if (m_shareType != ShareType.Screenshot)
            {
                Dispose();
            }
        }

        public void Event_OnClickShareToWeChatTimeline()
        {
            if (ShareToWeChatTimeline != null)
            {
                ShareToWeChatTimeline();
            }
            if (m_shareType != ShareType.Screenshot)
            {
                Dispose();
            }
        }

        public CmButton WoldInviteButton
        {
            get { return m_worldInviteButton; }
        }
    }
}
