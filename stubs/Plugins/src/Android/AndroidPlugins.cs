// Android plugin: a plain stand-in for the Java plugin class com.cm.androidplugins.AndroidPlugins, written
// from the client's calls (AndroidJavaClass("com.cm.androidplugins.AndroidPlugins").CallStatic(...)). It
// answers for this machine: the CPU and memory read from /proc, no screen notch, every permission granted
// (a desktop has no runtime permission prompt), and a picture folder under Application.persistentDataPath.
// For the engine stand-in to reach it, AndroidJavaObject has to hand CallStatic/GetStatic on to the public
// static members of the .NET type whose full name is the Java class name.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace com.cm.androidplugins
{
    public static class AndroidPlugins
    {
        const string PermissionListener = "RequestPermissionsListener";
        const string PermissionCallback = "PermissionRequestCallback";
        const string Granted = "PERMISSION_GRANTED";

        /// <summary>The processor line of /proc/cpuinfo ("name : value"); without one, the architecture and core count.</summary>
        public static string GetCPU()
        {
            try
            {
                foreach (var line in File.ReadLines("/proc/cpuinfo"))
                {
                    if (line.StartsWith("Hardware", StringComparison.Ordinal) || line.StartsWith("model name", StringComparison.Ordinal))
                        return line;
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return string.Format("Hardware : {0} x{1}", System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture, Environment.ProcessorCount);
        }

        /// <summary>Total memory in MB, from /proc/meminfo (0 when it cannot be read).</summary>
        public static int GetTotalRam()
        {
            try
            {
                var line = File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith("MemTotal:", StringComparison.Ordinal));
                if (line != null && long.TryParse(new string(line.Where(char.IsDigit).ToArray()), out var kb))
                    return (int)(kb / 1024);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return 0;
        }

        public static bool CheckPermission(string permission) => true;

        /// <summary>
        /// Answers the request as the Java side does, by calling PermissionRequestCallback on the object named
        /// RequestPermissionsListener (UnitySendMessage, which the engine delivers on the next frame, not within
        /// the call); always granted.
        /// </summary>
        public static void GrantPermission(string permission)
        {
            var listener = GameObject.Find(PermissionListener);
            if (listener != null)
                listener.GetComponent<MonoBehaviour>().StartCoroutine(SendMessage(listener));
        }

        static IEnumerator SendMessage(GameObject listener)
        {
            yield return null;
            foreach (var behaviour in listener.GetComponents<MonoBehaviour>())
            {
                var method = behaviour.GetType().GetMethod(PermissionCallback,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                method?.Invoke(behaviour, new object[] { Granted });
            }
        }

        /// <summary>There is no gallery to tell about a new picture.</summary>
        public static void ScanFile(string path) { }

        public static string GetCameraDirectory()
        {
            var path = Path.Combine(Application.persistentDataPath, "Pictures");
            Directory.CreateDirectory(path);
            return path;
        }

        // This machine's screen has no notch, whoever made it.
        public static bool HasNotchInHuawei(object activity) => false;
        public static bool HasNotchInXiaomi(object activity) => false;
        public static bool HasNotchInOppo(object activity) => false;
        public static bool HasNotchInVivo(object activity) => false;
    }
}
