/*
 * Reads the device CPU description and total RAM from a native Android plugin class, and checks or
 * requests runtime permissions. GrantPermission creates a listener object that holds the caller's
 * callback, then asks the plugin for the permission. PermissionRequestCallback turns the plugin's
 * string reply into a bool, invokes the callback and disposes the helper.
 */
using System;
using UnityEngine;

namespace Brivabex
{
    public class AndroidHelper : CmBehaviour
    {
        /// <summary>
        /// Only GrantPermission sets this, on the helper it has just created; on other instances it
        /// stays null.
        /// </summary>
        private Action<bool> m_permissionRequestCallback = null;

        /// <summary>
        /// 获取硬件CPU信息
        /// </summary>
        public static string GetCPU()
        {
            string info = string.Empty;
            try
            {
                AndroidJavaClass plugin = new AndroidJavaClass("com.cm.androidplugins.AndroidPlugins");
                info = plugin.CallStatic<string>("GetCPU");
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }
            // Keeps the text after the first colon and trims it, so "Hardware : X" yields "X".
            // With no colon, IndexOf gives -1, so the whole string is trimmed. A failed or empty
            // reply gives an empty string.
            return string.IsNullOrEmpty(info) ? string.Empty : info.Substring(info.IndexOf(':') + 1).Trim();
        }

        /// <summary>
        /// 获取总内存
        /// </summary>
        public static int GetMemorySize()
        {
            int info = 0;
            try
            {
                AndroidJavaClass plugin = new AndroidJavaClass("com.cm.androidplugins.AndroidPlugins");
                info = plugin.CallStatic<int>("GetTotalRam");
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }
            // Stays 0 when the plugin call throws.
            return info;
        }

        public enum Permission
        {
            Camera = 0,
            Microphone = 1,
            ReadWriteExternalStorage = 2,
        }

        public static void GrantPermission(Permission permission, Action<bool> callBack)
        {
            var go = new GameObject("RequestPermissionsListener");
            AndroidHelper helper = go.AddComponent<AndroidHelper>();
            helper.m_permissionRequestCallback = callBack;

            // The helper exists before the native request, so a reply has an object that holds the
            // callback.
            AndroidJavaClass plugin = new AndroidJavaClass("com.cm.androidplugins.AndroidPlugins");
            plugin.CallStatic("GrantPermission", GetPermission(permission));
        }

        public static bool CheckPermission(Permission permission)
        {
            AndroidJavaClass plugin = new AndroidJavaClass("com.cm.androidplugins.AndroidPlugins");
            return plugin.CallStatic<bool>("CheckPermission", GetPermission(permission));
        }

        /// <summary>
        /// 获取权限的android权限标签
        /// </summary>
        private static string GetPermission(Permission permission)
        {
            switch (permission)
            {
                case Permission.Camera:
                    return "android.permission.CAMERA";
                case Permission.ReadWriteExternalStorage:
                    // The combined read/write value maps only to the write permission tag.
                    return "android.permission.WRITE_EXTERNAL_STORAGE";
                case Permission.Microphone:
                    return "android.permission.RECORD_AUDIO";
                default:
                    // Undefined enum values, such as casts from other integers, throw here.
                    throw new ArgumentOutOfRangeException("permission", permission, null);
            }
        }

        public void PermissionRequestCallback(string message)
        {
            // Only the exact reply "PERMISSION_GRANTED" counts as granted; any other string, null
            // included, means denied.
            bool isGranted = message == "PERMISSION_GRANTED";
            if (m_permissionRequestCallback != null)
            {
                m_permissionRequestCallback(isGranted);
            }
            // Runs whether or not a callback was set.
            Dispose();
        }
    }
}
