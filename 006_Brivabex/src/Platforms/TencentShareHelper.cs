/*
 * Static helpers for the sharing classes. SaveImage writes a texture as a JPEG into a folder under
 * the Android camera directory and asks the Android plugin to scan the file. The size checks throw
 * ArgumentOutOfRangeException when a limit is passed, which stops the caller before anything is
 * sent. CheckPlatformInstalled shows a localized tip and returns false when the platform app is
 * missing.
 */
using System;
using System.IO;
using System.Text;
using Brivabex.App;
using Brivabex.UI;
using Msdk;
using UnityEngine;

namespace Brivabex.Platforms
{
    class TencentShareHelper
    {
        /// <summary>
        /// Cache for ImageSavePath; it is filled on first use and reused after that.
        /// </summary>
        static string m_imageSavePath;

        internal static string SaveImage(Texture2D texture2D)
        {
            if (!Directory.Exists(ImageSavePath))
            {
                Directory.CreateDirectory(ImageSavePath);
            }

            // The file name comes from the texture's name, so two textures with the same name
            // write to the same file and the second overwrites the first.
            string filePath = Path.Combine(ImageSavePath, texture2D.name + ".jpg");
            File.WriteAllBytes(filePath, texture2D.EncodeToJPG());

            AndroidJavaClass androidPlugin = new AndroidJavaClass("com.cm.androidplugins.AndroidPlugins");
            // The saved path is returned so the caller can share the file by its path.
            androidPlugin.CallStatic("ScanFile", filePath);
            return filePath;
        }

        static string ImageSavePath
        {
            get
            {
                if (string.IsNullOrEmpty(m_imageSavePath))
                {
                    AndroidJavaClass androidPlugin = new AndroidJavaClass("com.cm.androidplugins.AndroidPlugins");
                    string externalStoragePath = androidPlugin.CallStatic<string>("GetCameraDirectory");
                    m_imageSavePath = Path.Combine(externalStoragePath, "CmGame");
                }

                return m_imageSavePath;
            }
        }

        internal static void CheckTextSize(string text, int maxSize)
        {
            // The limit is counted in UTF-8 bytes, not characters: 200 characters of three bytes
            // each count as 600.
            if (Encoding.UTF8.GetByteCount(text) > maxSize)
            {
                throw new ArgumentOutOfRangeException(text, string.Format("More than max size:{0} byte", maxSize));
            }
        }

        internal static void CheckImgDataSize(int imgDataLen, int maxSize)
        {
            if (imgDataLen > maxSize)
            {
                throw new ArgumentOutOfRangeException("imgDataLen", string.Format("More than max size:{0} byte", maxSize));
            }
        }

        internal static bool CheckPlatformInstalled(ePlatform platform)
        {
            if (!WGPlatform.Instance.WGIsPlatformInstalled(platform))
            {
                // The platform's display name is read from the key "Sharing.Platform." followed by
                // the enum value's name.
                TipsBox.Show(String.Format(AppRuntime.StringTable["Sharing.PlatformNotInstalled"], AppRuntime.StringTable[String.Format("Sharing.Platform.{0}", platform)]));
                return false;
            }

            return true;
        }
    }
}
