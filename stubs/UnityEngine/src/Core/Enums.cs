// Plain stand-in for the Unity engine API, written from the client's calls: enums the scripts name.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
    public enum TouchScreenKeyboardType { Default = 0, NumberPad = 4 }
    public enum TextureFormat { ARGB4444 = 2, RGB24 = 3, RGBA32 = 4 }
    public enum FilterMode { Point = 0, Bilinear = 1 }
    public enum TextureWrapMode { Clamp = 1 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }
}
