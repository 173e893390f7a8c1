// Plain stand-in for the Unity engine API, written from the client's calls.
// Cameras and renderers hold their settings; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();

        internal Camera() { s_cameras.Add(this); }

        static IEnumerable<Camera> Live() => s_cameras.FindAll(c => c != null && c.isActiveAndEnabled);

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                s_cameras.RemoveAll(c => c.m_destroyed);
                foreach (var c in Live())
                {
                    if (c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                s_cameras.RemoveAll(c => c.m_destroyed);
                return new List<Camera>(Live()).ToArray();
            }
        }

        public static int allCamerasCount => allCameras.Length;

        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        float Aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        /// <summary>Orthographic mapping of a screen point (pixels) to the world, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Always maps orthographically across the full Screen size, whereas Unity uses the
            // camera's own projection and pixel rect, which for a targetTexture is the texture's
            // size.
            float unitsPerPixel = Screen.height == 0 ? 0f : orthographicSize * 2f / Screen.height;
            var local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>Orthographic mapping of a world point to the screen (pixels).</summary>
        internal Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = orthographicSize == 0f ? 0f : Screen.height / (orthographicSize * 2f);
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * pixelsPerUnit + Screen.width / 2f, local.y * pixelsPerUnit + Screen.height / 2f, local.z);
        }

        /// <summary>The screen point as fractions of the screen (0..1).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            return new Vector3(Screen.width == 0 ? 0f : s.x / Screen.width, Screen.height == 0 ? 0f : s.y / Screen.height, s.z);
        }

    }

    public class Renderer : Component
    {
        bool m_enabled = true;

        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get; set; }

        public Material[] sharedMaterials
        {
            // Only one material is kept: the getter returns at most one and the setter stores only
            // the first, where Unity keeps the whole array.
            get => sharedMaterial != null ? new[] { sharedMaterial } : new Material[0];
            set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null;
        }

        public Material material
        {
            // Returns the shared material itself, not the per-renderer copy Unity makes, so edits
            // reach every renderer holding it; a new Material is made only when none is set.
            get => sharedMaterial ?? (sharedMaterial = new Material());
            set => sharedMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get => m_positions.Length;
            set => Array.Resize(ref m_positions, Math.Max(0, value));
        }

        public float widthMultiplier { get; set; } = 1f;
        public float startWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// Empty, as no trail points are kept here; in Unity this removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    /// <summary>The root of a UI tree; it holds its settings.</summary>
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class PolygonCollider2D : Behaviour
    {
        [SerializeField] Vector2[] m_Points = new Vector2[0];

        /// <summary>Whether the point lies inside the polygon (even-odd rule), in this object's local space.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            var local = (Vector2)transform.InverseTransformPoint(point);
            var p = m_Points;
            bool inside = false;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
            {
                if ((p[i].y > local.y) != (p[j].y > local.y) &&
                    local.x < (p[j].x - p[i].x) * (local.y - p[i].y) / (p[j].y - p[i].y) + p[i].x)
                    inside = !inside;
            }
            return inside;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem m_system;
            internal MainModule(ParticleSystem system) { m_system = system; }
            public float duration => m_system.m_duration;
        }

        [SerializeField] internal float m_duration = 5f;
        bool m_playing;

        public MainModule main => new MainModule(this);
        /// <summary>
        /// Only holds what is set, since Play does not advance it as Unity's playback does.
        /// </summary>
        public float time { get; set; }
        public bool isPlaying => m_playing;

        public void Play() => m_playing = true;
        public void Stop() => m_playing = false;
        public void Clear() { }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
