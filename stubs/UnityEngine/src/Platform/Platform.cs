// Plain stand-in for the Unity engine API, written from the client's calls.
// Android Java bridge: there is no Java VM here, so a static call goes to the public static member of
// the .NET type whose full name is the Java class name (a plug-in's stand-in); without one it returns
// the default value of its type and is written to the log. GUI/GUILayout (the debug menu drawn in OnGUI) draw nothing; the
// clipboard is kept in memory. GL and ScreenCapture have nothing to draw or capture.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        internal string ClassName { get; }

        /// <summary>The .NET type whose full name is the Java class name (a plug-in's stand-in), or null.</summary>
        Type PluginType => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(ClassName, false)).FirstOrDefault(t => t != null)
            ?? Type.GetType(ClassName + ", Plugins", false);

        object Call(string methodName, object[] args)
        {
            var method = PluginType?.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (method == null)
            {
                Debug.Log($"AndroidJavaClass {ClassName}.{methodName}: no Java VM");
                return null;
            }
            return method.Invoke(null, args);
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call(methodName, args) is T value ? value : default(T);

        public T GetStatic<T>(string fieldName)
        {
            var type = PluginType;
            object value = type?.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                ?? type?.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            return value is T t ? t : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool Button(Rect position, string text) => false;
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption();
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class ScreenCapture
    {
        /// <summary>A blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
    }

    /// <summary>The engine's built-in layers by name (no project layers are set up here).</summary>
    public struct LayerMask
    {
        static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A set of sprites packed together; the client only hands atlases on.</summary>
    public class SpriteAtlas : Object { }

    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
