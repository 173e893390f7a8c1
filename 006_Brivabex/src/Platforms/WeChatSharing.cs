/*
 * Shares to the Weixin platform through WGPlatform, for both the structured-message and photo
 * sharing interfaces. Each path first checks that the platform is installed and returns quietly if
 * it isn't. It then encodes the texture as JPEG and checks sizes against the constants below; a
 * failed check throws before anything is sent. A structured message sends the image bytes
 * directly. A photo is first saved to disk through TencentShareHelper.SaveImage and is then sent
 * by its file path. The interface methods forward to the public overloads with Invite and the
 * other defaults.
 */
using System;
using Brivabex.App;
using Brivabex.UI;
using Msdk;
using UnityEngine;

namespace Brivabex.Platforms
{
    class WeChatSharing : IShareStructure, ISharePhoto
    {
        /// <summary>
        /// Each value is turned into its message tag string by GetEnumText.
        /// </summary>
        public enum MediaTagName
        {
            Invite,
            ShareMomentHighScore,
            ShareMomentBestScore,
            ShareMomentCrown,
            ShareFriendHighScore,
            ShareFriendBestScore,
            ShareFriendCrown,
            FriendExceed,
            HeartSend,
        }

        public enum JumpType
        {
            ShowRank,
            Url,
            App
        }

        /// <summary>
        /// At the send, this is cast to eWechatScene by number, so Session is passed as 0 and
        /// Timeline as 1.
        /// </summary>
        public enum WeChatScene
        {
            Session,
            Timeline
        }

        /// <summary>
        /// A value that has no case here throws rather than sending an empty tag.
        /// </summary>
        static string GetEnumText(MediaTagName value)
        {
            switch (value)
            {
                case MediaTagName.Invite:
                    return "MSG_INVITE";
                case MediaTagName.ShareMomentHighScore:
                    return "MSG_SHARE_MOMENT_HIGH_SCORE";
                case MediaTagName.ShareMomentBestScore:
                    return "MSG_SHARE_MOMENT_BEST_SCORE";
                case MediaTagName.ShareMomentCrown:
                    return "MSG_SHARE_MOMENT_CROWN";
                case MediaTagName.ShareFriendHighScore:
                    return "MSG_SHARE_FRIEND_HIGH_SCORE";
                case MediaTagName.ShareFriendBestScore:
                    return "MSG_SHARE_FRIEND_BEST_SCORE";
                case MediaTagName.ShareFriendCrown:
                    return "MSG_SHARE_FRIEND_CROWN";
                case MediaTagName.FriendExceed:
                    return "MSG_friend_exceed";
                case MediaTagName.HeartSend:
                    return "MSG_heart_send";
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        void IShareStructure.ShareStructure(Texture2D icon, string title, string desc)
        {
            ShareStructure(icon, title, desc, MediaTagName.Invite);
        }

        public void ShareStructure(Texture2D icon, string title, string desc, MediaTagName mediaTagName = MediaTagName.Invite, string messageExt = "")
        {
            if (!TencentShareHelper.CheckPlatformInstalled(ePlatform.ePlatform_Weixin))
            {
                return;
            }

            // The whole icon is encoded at the default quality, and its byte length must stay
            // under StructureImageSize, which is 32768 bytes.
            byte[] imageData = icon.EncodeToJPG();
            // The checks run in order: the title (512 bytes), then the description (1024 bytes),
            // then the image. The first one that fails throws.
            TencentShareHelper.CheckTextSize(title, StructureTitleSize);
            TencentShareHelper.CheckTextSize(desc, StructureDescSize);
            TencentShareHelper.CheckImgDataSize(imageData.Length, StructureImageSize);
            WGPlatform.Instance.WGSendToWeixin(title, desc, GetEnumText(mediaTagName), imageData, imageData.Length, messageExt);
        }

        static string GetEnumText(JumpType value)
        {
            // The text is built from the enum name: JumpType.App becomes "WECHAT_SNS_JUMP_APP".
            return "WECHAT_SNS_JUMP_" + value.ToString().ToUpper();
        }

        void ISharePhoto.SharePhoto(Texture2D photo)
        {
            SharePhoto(photo, WeChatScene.Session, MediaTagName.Invite, JumpType.App);
        }

        public void SharePhoto(Texture2D photo, WeChatScene scene = WeChatScene.Session, MediaTagName mediaTagName = MediaTagName.Invite, JumpType jumpType = JumpType.App, string messageExt = "")
        {
            if (!TencentShareHelper.CheckPlatformInstalled(ePlatform.ePlatform_Weixin))
            {
                return;
            }

            // This encoding is only used to measure the size. SaveImage encodes the texture again
            // when it writes the file.
            byte[] imageData = photo.EncodeToJPG();
            // The limit is 3 * 1024 * 1024 = 3145728 bytes.
            TencentShareHelper.CheckImgDataSize(imageData.Length, PhotoAndroidImageSize);
            string filePathTmp = TencentShareHelper.SaveImage(photo);
            WGPlatform.Instance.WGSendToWeixinWithPhotoPath((eWechatScene)scene, GetEnumText(mediaTagName), filePathTmp, messageExt, GetEnumText(jumpType));
        }

        /// <summary>
        /// A single shared instance; the class holds no per-instance state.
        /// </summary>
        public static readonly WeChatSharing Instance = new WeChatSharing();

        const int StructureTitleSize = 512;
        const int StructureDescSize = 1024;
        const int StructureImageSize = 32 * 1024;
        const int PhotoAndroidImageSize = 3 * 1024 * 1024;
        const int PhotoIosImageSize = 1 * 1024 * 1024; //ios微信分享的图片大小限制是1048576byte
    }
}
