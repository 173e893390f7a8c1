// Plain stand-in for the Unity engine API, written from the client's calls.
// Resources and AssetBundle read assets from folders; see EngineAssets.cs for the folders and
// the file formats. Async loads finish at the start of the next frame.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)EngineAssets.ResourcesAssets.Load(path, typeof(T));

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            PlayerLoop.AddAsyncOperation(op);
            return op;
        }
    }

    /// <summary>An asset bundle: a folder of asset files, or one file, a zip archive of such a folder (as downloaded).</summary>
    public class AssetBundle : Object
    {
        AssetFolder m_folder;

        /// <summary>Opens the folder or archive at path as a bundle; null (with an error logged) when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path) && !File.Exists(path))
            {
                Debug.LogError($"Unable to open archive file: {path}");
                return null;
            }
            var folder = new AssetFolder(File.Exists(path) ? Unpack(path) : path);
            var bundle = new AssetBundle { m_folder = folder, name = Path.GetFileName(path) };
            EngineAssets.OpenFolders.Add(folder);
            return bundle;
        }

        /// <summary>The archive's files, unpacked once into a temporary folder named after the archive's MD5.</summary>
        static string Unpack(string path)
        {
            var bytes = File.ReadAllBytes(path);
            var folder = Path.Combine(Path.GetTempPath(), "UnityBundles", Convert.ToHexString(MD5.HashData(bytes)));
            if (!Directory.Exists(folder))
            {
                using (var archive = new ZipArchive(new MemoryStream(bytes)))
                    archive.ExtractToDirectory(folder, true);
            }
            return folder;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            request.m_onActivate = () => request.assetBundle = LoadFromFile(path);
            PlayerLoop.AddAsyncOperation(request);
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        Object LoadAsset(string name, Type type)
        {
            if (m_folder == null) return null;
            return m_folder.Load(name, type);
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            var request = new AssetBundleRequest();
            request.m_onActivate = () => request.asset = LoadAsset(name, typeof(T));
            PlayerLoop.AddAsyncOperation(request);
            return request;
        }

        /// <summary>Closes the bundle; with unloadAllLoadedObjects its loaded assets are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_folder == null) return;
            if (unloadAllLoadedObjects) m_folder.UnloadAll();
            EngineAssets.OpenFolders.Remove(m_folder);
            m_folder = null;
            m_destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>The bundles' dependencies, read from an .asset file whose m_Bundles lists each bundle's name and dependencies.</summary>
    public class AssetBundleManifest : Object
    {
        [Serializable]
        class Entry
        {
            public string name;
            public string[] dependencies;
        }

        [SerializeField] Entry[] m_Bundles = new Entry[0];

        public string[] GetDirectDependencies(string assetBundleName) =>
            m_Bundles.FirstOrDefault(b => b.name == assetBundleName)?.dependencies ?? new string[0];
    }
}
