/*
 * Sends structured link messages and photos to QQ through the MSDK WGPlatform, either through the
 * IShareStructure and ISharePhoto interfaces or through public overloads that add an ad tag or a
 * scene. Both paths return without doing anything when QQ isn't installed. Both save the image to
 * a file and pass its path to WGPlatform.
 */
using Msdk;
using UnityEngine;
using Brivabex.App;

namespace Brivabex.Platforms
{
    class QQSharing : IShareStructure, ISharePhoto
    {
        public static readonly QQSharing Instance = new QQSharing();

        #region IShareStructure

        /// <summary>
        /// Limits handed to TencentShareHelper size checks; the image limit is 1024 * 1024 =
        /// 1,048,576.
        /// </summary>
        private const int StructureAndroidTitleSize = 80;
        private const int StructureAndroidDescSize = 130;
        private const int StructureImageSize = 1024 * 1024;
        private const int StructureIosTitleLength = 128;
        private const int StructureIosDescLength = 512;

        public enum AdTag
        {
            Invite,
            Exceed,
            Heart,
            Pvp,
            Show
        }

        /// <summary>
        /// Turns a tag into its lower-case message name, for example AdTag.Pvp gives
        /// "gameobj.msg_pvp".
        /// </summary>
        private static string GetEnumText(AdTag value)
        {
            return "gameobj.msg_" + value.ToString().ToLower();
        }

        void IShareStructure.ShareStructure(Texture2D icon, string title, string desc)
        {
            ShareStructure(icon, title, desc, QQSharing.AdTag.Invite, string.Empty, string.Empty);
        }

        public void ShareStructure(Texture2D icon, string title, string desc, AdTag adTag = AdTag.Invite, string gameData = "", string platformData = "")
        {
            if (!TencentShareHelper.CheckPlatformInstalled(ePlatform.ePlatform_QQ))
				return;

            // The JPG bytes are used only to measure the encoded size against StructureImageSize;
            // the file sent is the one SaveImage writes.
            var rawData = icon.EncodeToJPG();
            TencentShareHelper.CheckImgDataSize(rawData.Length, StructureImageSize);

            var iconPath = TencentShareHelper.SaveImage(icon);
            // Fills the configured game-center URL with "androidqq", the tag text, the open id
            // from the current login record, gameData and platformData as {0} to {4}.
            var targetUrl = string.Format( AppRuntime.ClientConfig.QQGameCenterUrl,"androidqq",GetEnumText(adTag), WGPlatform.Instance.WGGetLoginRecord()._open_id, gameData,platformData);

            TencentShareHelper.CheckTextSize(title, StructureAndroidTitleSize);
            TencentShareHelper.CheckTextSize(desc, StructureAndroidDescSize);

            WGPlatform.Instance.WGSendToQQ(eQQScene.QQScene_Session, title, desc, targetUrl, iconPath, iconPath.Length);
        }

        #endregion

        #region ISharePhoto

        const int PhotoAndroidQqMaxDims = 640;

        void ISharePhoto.SharePhoto(Texture2D photo)
        {
            SharePhoto(photo, QQSharing.QQScene.Session);
        }

        public enum QQScene
        {
            None,
            QZone,
            Session,
        }

        public void SharePhoto(Texture2D photo, QQScene scene = QQScene.Session)
        {
            if (!TencentShareHelper.CheckPlatformInstalled(ePlatform.ePlatform_QQ))
                return;

            // Over 640 px on either side only a warning is logged; no resizing happens in this
            // method.
            if (photo.width > PhotoAndroidQqMaxDims || photo.height > PhotoAndroidQqMaxDims)
            {
				Debug.LogWarningFormat("The width or height of the texture is more than {0}px,will compress the texture.", PhotoAndroidQqMaxDims);
            }
            var photoPath = TencentShareHelper.SaveImage(photo);
            // The cast maps QQScene to eQQScene by numeric value, so the two enums must keep the
            // same order.
            WGPlatform.Instance.WGSendToQQWithPhoto((eQQScene)scene, photoPath);
        }
        #endregion
    }
}
