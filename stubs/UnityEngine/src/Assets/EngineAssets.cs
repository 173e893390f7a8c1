// Plain stand-in for the Unity engine API: how assets are loaded from folders.
//
// Folders. An asset bundle is a folder: AssetBundle.LoadFromFile(path) opens the folder at path
// (or, where path is a file, the folder packed in that zip archive, as bundles are downloaded),
// and its assets are the files under it, named by their path relative to the folder with '/'
// ("Assets/Prefabs/Directors/AppDirector.prefab"); LoadAsset also finds a file by its name
// without folders and/or extension ("AssetsMap" finds "AssetsMap.asset"), and case does not
// matter. Resources.Load(path) looks under EngineAssets.ResourcesFolder in the same way.
//
// Files, by extension:
//   .prefab                           a prefab (GameObject) in the text format below
//   .asset                            a ScriptableObject (or other engine asset) in the text format below
//   .png .jpg .jpeg .psd .tga         a blank Sprite or Texture2D (the size is read from a PNG header)
//   .wav .mp3 .ogg                    a blank AudioClip
//   .mat                              a blank Material
//   .spriteatlas                      a blank SpriteAtlas
//   anything else                     a TextAsset holding the file's bytes (.bytes, .txt, .json, .csv ...)
// Loading a component type from a .prefab gives that component of the prefab's root object.
// A loaded prefab is an asset: it is in no scene and nothing in it runs; Instantiate makes live clones.
//
// Text format (UTF-8; blank lines and lines starting with '#' are skipped; indentation nests):
//
//   GameObject GameApp                    the first GameObject line is the root; "inactive" may follow the name
//     Component Brivabex.App.GameApp      adds a component (full or simple type name); "disabled" may follow
//       m_entryDirectorType = Brivabex.App.AppDirector
//       m_appDirectorPrefab = @Assets/Prefabs/Directors/AppDirector.prefab
//       m_defaultCamera = ./DefaultCamera
//     GameObject DefaultCamera            a child object (deeper indentation than its parent)
//       Component UnityEngine.Camera
//
//   Asset Brivabex.Bundles.AssetsMap      (in .asset files) the asset's type, then its fields
//     m_bundles = [{"m_name": "main", "m_assets": ["Prefabs/Directors/AppDirector.prefab"]}]
//
// A GameObject line may also set "tag = X" or "layer = N" on the next, deeper lines. Field values:
//   null                    nothing
//   @path                   another asset, loaded by path from the same folder (then from the open
//                           bundles and the Resources folder); for a component type, that component
//                           of the prefab's root
//   ./Child/Sub  or  .      an object of this prefab by its path from the root (GameObject, or the
//                           field type's component on it)
//   new                     a blank object of the field's type (for a component type: on a new child
//                           object named after the field)
//   [..] {..} "..."         JSON, read by the JsonUtility rules; strings in it stand for engine
//                           object references in the forms above
//   1, 2  /  1, 2, 3 (, 4)  a Vector2, Vector3, Color or Rect
//   anything else           the text itself, a number, true/false, or an enum member's name
// After a prefab is read, each serialized field still holding null gets what the engine's
// serialization would give: an empty string, array or list, a new [Serializable] class value
// (also inside the elements of an array or list);
// and a field of the component or asset itself (not inside a [Serializable] value, where it stays
// null) of an engine component type (Text, Image, Button, Transform ...) or of
// GameObject, Sprite, Texture2D, AudioClip or Material gets a blank object of its type, the
// components on a new child object named after the field (a Toggle's group stays null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class EngineAssets
    {
        static string s_resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host: the folder that Resources.Load reads.</summary>
        public static string ResourcesFolder
        {
            get => s_resourcesFolder;
            set { s_resourcesFolder = value; s_resources = null; }
        }

        static AssetFolder s_resources;
        internal static AssetFolder ResourcesAssets => s_resources ?? (s_resources = new AssetFolder(s_resourcesFolder));
        internal static readonly List<AssetFolder> OpenFolders = new List<AssetFolder>();

        /// <summary>Host: an empty prefab asset to fill in code (add children with SetParent, then components); it never runs, its clones do.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        // ---------------------------------------------------------------- type names

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (s_types)
            {
                if (s_types.TryGetValue(name, out var found)) return found;
                Type match = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                    {
                        if (t.FullName == name || t.FullName?.Replace('+', '.') == name) { match = t; break; }
                        if (match == null && t.Name == name && typeof(Object).IsAssignableFrom(t)) match = t;
                    }
                    if (match != null && (match.FullName == name || match.FullName?.Replace('+', '.') == name)) break;
                }
                if (match == null) throw new InvalidDataException($"Unknown type '{name}'.");
                s_types[name] = match;
                return match;
            }
        }

        // ---------------------------------------------------------------- loading one file

        static readonly string[] s_images = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };
        static readonly string[] s_sounds = { ".wav", ".mp3", ".ogg" };

        /// <summary>Reads a file as an asset of (or usable as) the given type; null when it can't be one.</summary>
        internal static Object LoadFile(string path, Type type, AssetFolder folder)
        {
            var ext = Path.GetExtension(path).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(path);
            Object asset;
            if (ext == ".prefab") asset = new TextReader(path, folder).ReadPrefab();
            else if (ext == ".asset") asset = new TextReader(path, folder).ReadAsset();
            else if (s_images.Contains(ext))
            {
                var size = PngSize(path);
                var texture = new Texture2D(size.Item1, size.Item2) { name = name };
                asset = type == typeof(Texture2D) || type == typeof(Texture)
                    ? (Object)texture
                    : Sprite.Create(texture, new Rect(0f, 0f, size.Item1, size.Item2), new Vector2(0.5f, 0.5f), 100f);
            }
            else if (s_sounds.Contains(ext)) asset = new AudioClip();
            else if (ext == ".mat") asset = new Material();
            else if (ext == ".spriteatlas") asset = new U2D.SpriteAtlas();
            else asset = new TextAsset(File.ReadAllBytes(path));
            asset.name = name;
            return asset;
        }

        /// <summary>The asset itself if it is of the type, or the component of that type on a prefab's root.</summary>
        internal static Object As(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface)) return go.GetComponent(type);
            return null;
        }

        static Tuple<int, int> PngSize(string path)
        {
            try
            {
                using (var f = File.OpenRead(path))
                {
                    var head = new byte[24];
                    if (f.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                    {
                        int w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                        int h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
                        return Tuple.Create(w, h);
                    }
                }
            }
            catch (IOException) { }
            return Tuple.Create(4, 4);
        }

        // ---------------------------------------------------------------- blank values

        static readonly Type[] s_blankAssetTypes = { typeof(Sprite), typeof(Texture2D), typeof(AudioClip), typeof(Material) };

        /// <summary>What the engine's serialization leaves in a field instead of null (see the top comment).</summary>
        internal static void FillNulls(object target, GameObject owner, int depth)
        {
            foreach (var f in SerializedFields.Of(target.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(target);
                if (value != null)
                {
                    if (value is System.Collections.IList list && depth < 8)
                    {
                        foreach (var element in list)
                            if (element != null && !element.GetType().IsValueType && !(element is Object) && !(element is string))
                                FillNulls(element, owner, depth + 1);
                    }
                    else if (!t.IsValueType && !(value is Object) && !(value is string) && depth < 8)
                        FillNulls(value, owner, depth + 1);
                    continue;
                }
                if (t == typeof(string)) f.SetValue(target, string.Empty);
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    // A toggle that the prefab puts in no group has none, as in the engine.
                    if (depth > 0 || t == typeof(UI.ToggleGroup)) continue;
                    bool needsOwner = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
                    if (IsEngineType(t) && (owner != null || !needsOwner)) f.SetValue(target, Blank(t, BlankName(f.Name), owner));
                }
                else if (!t.IsValueType && depth < 8)
                {
                    var v = SerializedFields.CreateInstance(t);
                    FillNulls(v, owner, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        static bool IsEngineType(Type t) =>
            t.Assembly == typeof(Object).Assembly && (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || s_blankAssetTypes.Contains(t)) && !t.IsAbstract;

        static string BlankName(string field) => field.StartsWith("m_") ? field.Substring(2) : field.TrimStart('_');

        /// <summary>A blank object of the type: a component on a new child of owner, a child object, or an empty asset.</summary>
        internal static Object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(name, true);
                if (owner.transform is RectTransform) child.EnsureRectTransform();
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return child;
                return child.AddComponent(type);
            }
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 100f);
            var asset = (Object)SerializedFields.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        // ---------------------------------------------------------------- text format reader

        sealed class TextReader
        {
            readonly string m_path;
            readonly AssetFolder m_folder;
            readonly List<(int indent, string text, int number)> m_lines = new List<(int, string, int)>();
            readonly List<(object target, FieldInfo field, string value, GameObject owner, int line)> m_fields = new List<(object, FieldInfo, string, GameObject, int)>();
            GameObject m_root;

            public TextReader(string path, AssetFolder folder)
            {
                m_path = path;
                m_folder = folder;
                int n = 0;
                foreach (var raw in File.ReadAllLines(path))
                {
                    n++;
                    var trimmed = raw.Trim();
                    if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                    int indent = raw.Length - raw.TrimStart().Length;
                    m_lines.Add((indent, trimmed, n));
                }
            }

            Exception Error(int line, string message) => new InvalidDataException($"{m_path}({line}): {message}");

            public GameObject ReadPrefab()
            {
                // A stack of (indent, object) for GameObjects and components in reading order.
                var stack = new List<(int indent, object node)>();
                foreach (var (indent, text, number) in m_lines)
                {
                    while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                    var parent = stack.Count > 0 ? stack[stack.Count - 1].node : null;
                    var (keyword, rest) = Split(text);
                    if (keyword == "GameObject")
                    {
                        var parentGo = parent as GameObject;
                        if (parent != null && parentGo == null) throw Error(number, "a GameObject must be nested under a GameObject");
                        if (parentGo == null && m_root != null) throw Error(number, "a prefab has one root GameObject");
                        var (goName, flag) = NameAndFlag(rest, "inactive");
                        var go = new GameObject(goName, true);
                        if (parentGo != null)
                        {
                            if (parentGo.transform is RectTransform) go.EnsureRectTransform();
                            go.transform.SetParent(parentGo.transform, false);
                        }
                        else m_root = go;
                        go.m_activeSelf = !flag;
                        stack.Add((indent, go));
                    }
                    else if (keyword == "Component")
                    {
                        if (!(parent is GameObject go)) throw Error(number, "a Component must be nested under a GameObject");
                        var (typeName, flag) = NameAndFlag(rest, "disabled");
                        var type = FindType(typeName);
                        var component = go.GetComponent(type) is Transform t && type.IsInstanceOfType(t) ? t : go.AddComponent(type);
                        if (flag && component is Behaviour b) b.m_enabled = false;
                        stack.Add((indent, component));
                    }
                    else if (parent is GameObject owner && (keyword == "tag" || keyword == "layer"))
                    {
                        var value = FieldValue(text, number);
                        if (keyword == "tag") owner.tag = value;
                        else owner.layer = int.Parse(value, CultureInfo.InvariantCulture);
                    }
                    else if (parent is Component c) AddField(c, c.gameObject, text, number);
                    else throw Error(number, $"unexpected line '{text}'");
                }
                if (m_root == null) throw Error(0, "no GameObject");
                m_folder?.Cache(m_path, m_root);
                ApplyFields();
                foreach (var c in AllComponents(m_root)) FillNulls(c, c.gameObject, 0);
                return m_root;
            }

            public Object ReadAsset()
            {
                Object asset = null;
                foreach (var (indent, text, number) in m_lines)
                {
                    var (keyword, rest) = Split(text);
                    if (asset == null)
                    {
                        if (keyword != "Asset") throw Error(number, "an .asset file starts with 'Asset <type>'");
                        asset = (Object)SerializedFields.CreateInstance(FindType(rest.Trim()));
                        asset.name = Path.GetFileNameWithoutExtension(m_path);
                        m_folder?.Cache(m_path, asset);
                    }
                    else AddField(asset, null, text, number);
                }
                if (asset == null) throw Error(0, "empty asset file");
                ApplyFields();
                FillNulls(asset, null, 0);
                return asset;
            }

            static IEnumerable<Component> AllComponents(GameObject go)
            {
                foreach (var c in go.m_components.ToArray()) yield return c;
                foreach (var child in go.transform.m_children.ToArray())
                {
                    foreach (var c in AllComponents(child.m_gameObject)) yield return c;
                }
            }

            static (string, string) Split(string text)
            {
                int space = text.IndexOfAny(new[] { ' ', '\t', '=' });
                if (space < 0) return (text, string.Empty);
                return (text.Substring(0, space).Trim(), text.Substring(space).Trim());
            }

            static (string, bool) NameAndFlag(string rest, string flag)
            {
                if (rest.EndsWith(" " + flag)) return (rest.Substring(0, rest.Length - flag.Length - 1).Trim(), true);
                return (rest, false);
            }

            string FieldValue(string text, int number)
            {
                int eq = text.IndexOf('=');
                if (eq < 0) throw Error(number, $"expected 'name = value': '{text}'");
                return text.Substring(eq + 1).Trim();
            }

            void AddField(object target, GameObject owner, string text, int number)
            {
                int eq = text.IndexOf('=');
                if (eq < 0) throw Error(number, $"expected 'field = value': '{text}'");
                var name = text.Substring(0, eq).Trim();
                var field = SerializedFields.Of(target.GetType()).FirstOrDefault(f => f.Name == name);
                if (field == null) throw Error(number, $"{target.GetType().FullName} has no serialized field '{name}'");
                m_fields.Add((target, field, text.Substring(eq + 1).Trim(), owner, number));
            }

            // Fields are set once the whole hierarchy stands, so that "./path" finds objects below.
            void ApplyFields()
            {
                foreach (var (target, field, value, owner, line) in m_fields)
                {
                    try { field.SetValue(target, Parse(value, field.FieldType, field.Name, owner)); }
                    catch (Exception e) when (!(e is InvalidDataException)) { throw Error(line, $"bad value for {field.Name}: {e.Message}"); }
                }
            }

            object Parse(string value, Type type, string fieldName, GameObject owner)
            {
                if (value == "null") return null;
                if (typeof(Object).IsAssignableFrom(type)) return Reference(value, type, fieldName, owner);
                if (value.StartsWith("[") || value.StartsWith("{") || (value.StartsWith("\"") && value.EndsWith("\"") && value.Length > 1))
                {
                    using (var doc = JsonDocument.Parse(value))
                    {
                        return SerializedJson.Convert(doc.RootElement, type, null, (s, t) => Reference(s, t, fieldName, owner));
                    }
                }
                if (type == typeof(string)) return value;
                if (type == typeof(bool)) return bool.Parse(value);
                if (type.IsEnum) return Enum.Parse(type, value, true);
                if (type.IsPrimitive) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Rect))
                {
                    var n = value.Split(',').Select(s => float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    float At(int i, float d) => i < n.Length ? n[i] : d;
                    if (type == typeof(Vector2)) return new Vector2(At(0, 0f), At(1, 0f));
                    if (type == typeof(Vector3)) return new Vector3(At(0, 0f), At(1, 0f), At(2, 0f));
                    if (type == typeof(Color)) return new Color(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 1f));
                    return new Rect(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 0f));
                }
                throw new InvalidDataException($"can't read '{value}' as {type.Name}");
            }

            object Reference(string value, Type type, string fieldName, GameObject owner)
            {
                if (value == "null" || value.Length == 0) return null;
                if (value == "new")
                {
                    if (owner == null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                        throw new InvalidDataException("'new' components need a prefab");
                    return Blank(type, BlankName(fieldName), owner);
                }
                if (value == "." || value.StartsWith("./"))
                {
                    if (m_root == null) throw new InvalidDataException("'./' paths need a prefab");
                    var t = value == "." ? m_root.transform : m_root.transform.Find(value.Substring(2));
                    if (t == null) throw new InvalidDataException($"no object '{value}' in the prefab");
                    if (type.IsInstanceOfType(t.gameObject)) return t.gameObject;
                    var c = t.gameObject.GetComponent(type);
                    if (c == null) throw new InvalidDataException($"'{value}' has no {type.Name}");
                    return c;
                }
                if (value.StartsWith("@"))
                {
                    var asset = LoadByPath(value.Substring(1), type);
                    if (asset == null) throw new InvalidDataException($"asset '{value}' not found");
                    return asset;
                }
                throw new InvalidDataException($"'{value}' is not a reference (null, new, ./path or @asset)");
            }

            Object LoadByPath(string path, Type type)
            {
                if (m_folder != null)
                {
                    var a = m_folder.Load(path, type);
                    if (a != null) return a;
                }
                foreach (var folder in OpenFolders.ToArray())
                {
                    if (folder == m_folder) continue;
                    var a = folder.Load(path, type);
                    if (a != null) return a;
                }
                return ResourcesAssets.Load(path, type);
            }
        }
    }

    /// <summary>A folder of asset files (an open bundle, or the Resources folder) with the assets loaded from it.</summary>
    internal sealed class AssetFolder
    {
        readonly string m_root;
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        string[] m_files;

        public AssetFolder(string root) { m_root = Path.GetFullPath(root); }

        public string Root => m_root;

        string[] Files => m_files ?? (m_files = Directory.Exists(m_root)
            ? Directory.GetFiles(m_root, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(m_root, f).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToArray()
            : new string[0]);

        public string[] AssetNames => Files;

        /// <summary>The file an asset name stands for: the relative path, or the path without extension, or the file name with or without extension.</summary>
        public string Find(string name)
        {
            name = name.Replace('\\', '/').TrimStart('/');
            var files = Files;
            var cmp = StringComparison.OrdinalIgnoreCase;
            return files.FirstOrDefault(f => string.Equals(f, name, cmp))
                ?? files.FirstOrDefault(f => string.Equals(StripExtension(f), name, cmp))
                ?? files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, cmp))
                ?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, cmp));
        }

        static string StripExtension(string f)
        {
            var ext = Path.GetExtension(f);
            return ext.Length == 0 ? f : f.Substring(0, f.Length - ext.Length);
        }

        internal void Cache(string fullPath, Object asset) => m_loaded[Path.GetRelativePath(m_root, fullPath).Replace('\\', '/')] = asset;

        public Object Load(string name, Type type)
        {
            var file = Find(name);
            if (file == null) return null;
            if (!m_loaded.TryGetValue(file, out var asset) || asset == null)
            {
                asset = EngineAssets.LoadFile(Path.Combine(m_root, file), type, this);
                m_loaded[file] = asset;
            }
            else if (!(asset is GameObject) && !type.IsInstanceOfType(asset) && (type == typeof(Texture2D) || type == typeof(Sprite)))
            {
                // An image asked for as another kind of picture.
                return EngineAssets.LoadFile(Path.Combine(m_root, file), type, this);
            }
            return EngineAssets.As(asset, type);
        }

        public void UnloadAll()
        {
            foreach (var a in m_loaded.Values)
            {
                if (a != null && !a.m_destroyed) a.DestroyNow();
            }
            m_loaded.Clear();
        }
    }
}
