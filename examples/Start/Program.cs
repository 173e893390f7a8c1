// The start of the client. The client is a set of engine scripts, so this program does the
// engine's part of a run and no more:
//   - makes the player's data folder as a build would: copies the client's shipped streaming
//     assets (006_Brivabex/Assets/StreamingAssets) into a folder outside the repository and packs
//     the config tables (005_BrivabexProtocol/data, XML) into its "dataconfig" bundle, the form
//     in which the client loads them; points the engine stand-in at it and at the Resources folder;
//   - builds the objects of the scene "Launcher": the Launcher behaviour and the GameApp prefab it
//     instantiates, with the serialized fields the scene would hold;
//   - runs the frame loop until the client quits.
// Usage: dotnet run --project examples/Start [-- frames]   (frames: stop after that many frames)
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        var root = FindRepositoryRoot();
        var assets = Path.Combine(root, "006_Brivabex", "Assets");
        var streaming = Path.Combine(Path.GetTempPath(), "Brivabex", "player", "StreamingAssets");
        CopyFolder(Path.Combine(assets, "StreamingAssets"), streaming);
        PackDataConfig(Path.Combine(root, "005_BrivabexProtocol", "data"),
            Path.Combine(streaming, "ab", "dataconfig", "Assets", "DataConfig", "Data"));
        Application.streamingAssetsPath = streaming;
        EngineAssets.ResourcesFolder = Path.Combine(assets, "Resources");

        SceneManager.RegisterScene("Launcher", BuildLauncherScene);
        SceneManager.LoadScene("Launcher");
        TraceRun();

        PlayerLoop.RealTime = true;
        if (args.Length > 0)
            PlayerLoop.Run(int.Parse(args[0]));
        else
            PlayerLoop.Run();
        return 0;
    }

    /// <summary>The scene "Launcher": one object with the Launcher behaviour, which holds the GameApp prefab.</summary>
    static void BuildLauncherScene()
    {
        var appDirector = EngineAssets.CreatePrefab("AppDirector").AddComponent<AppDirector>();
        appDirector.UpdateVersion = false;

        var gameApp = EngineAssets.CreatePrefab("GameApp");
        var camera = EngineAssets.CreatePrefab("DefaultCamera");
        camera.AddComponent<Camera>();
        camera.transform.SetParent(gameApp.transform, false);
        var listener = EngineAssets.CreatePrefab("DefaultListener");
        listener.AddComponent<AudioListener>();
        listener.transform.SetParent(gameApp.transform, false);
        var app = gameApp.AddComponent<GameApp>();
        app.m_appDirectorPrefab = appDirector;
        SetField(app, "m_entryDirectorType", "RootDirector");

        var launcher = new GameObject("Launcher").AddComponent<Launcher>();
        SetField(launcher, "m_gameAppPrefab", app);
        Debug.Log("[start] scene Launcher: Launcher holding the GameApp prefab (AppDirector prefab, entry director RootDirector)");
    }

    /// <summary>
    /// What an engine's hierarchy view would show, written to the log once a frame: each object
    /// that joins the app (directors, the user) or the UI (windows, with their texts), and when the
    /// client has registered its serializers and loaded its config tables.
    /// </summary>
    static void TraceRun()
    {
        var seen = new HashSet<GameObject>();
        bool app = false, serializers = false, tables = false;
        PlayerLoop.Updating += () =>
        {
            if (!app && GameApp.Instance)
            {
                app = true;
                Debug.Log("[start] GameApp");
            }
            if (!serializers && ProtocolMessages.Initialized)
            {
                serializers = true;
                Debug.Log("[start] serializers registered");
            }
            if (!tables && DataConfig.IsInitialized)
            {
                tables = true;
                Debug.Log("[start] config tables loaded");
            }
            if (GameApp.Instance)
                Trace(GameApp.Instance.transform, "GameApp", seen);
            var ui = GameObject.Find("UIRoot");
            if (ui)
            {
                Trace(ui.transform.Find("Normal"), "UI", seen);
                Trace(ui.transform.Find("Topmost"), "UI", seen);
            }
        };
    }

    static void Trace(Transform parent, string where, HashSet<GameObject> seen)
    {
        if (parent == null)
            return;
        foreach (Transform child in parent)
        {
            if (!seen.Add(child.gameObject))
                continue;
            var texts = child.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
            Debug.Log($"[start] {where}/{child.name} {string.Join(" | ", texts)}".TrimEnd());
        }
    }

    /// <summary>
    /// The build's packing of the config tables: each table that DataConfig names is read from its
    /// XML file and written as the ProtoSharp bytes the client's loader reads (the type of each
    /// table is that of the DataConfig property of the same name).
    /// </summary>
    static void PackDataConfig(string xmlDirectory, string bundleDirectory)
    {
        Directory.CreateDirectory(bundleDirectory);
        DataConfig.ILoader xml = new DataConfigXmlLoader(xmlDirectory);
        DataConfig.IKeywordsLoader keywords = new KeywordsTxtLoader(xmlDirectory);
        var load = typeof(DataConfig.ILoader).GetMethod(nameof(DataConfig.ILoader.Load));
        foreach (var name in DataConfig.GetFiles(true, true))
        {
            var type = typeof(DataConfig).GetProperty(name, BindingFlags.Public | BindingFlags.Static).PropertyType;
            byte[] bytes;
            if (type == typeof(KeywordFilter))
                bytes = keywords.Load(name).Serialize();
            else
            {
                var table = load.MakeGenericMethod(type).Invoke(xml, new object[] { name });
                var serializer = typeof(ProtoSerializer<>).MakeGenericType(type).GetMethod("Serialize", new[] { type });
                bytes = (byte[])serializer.Invoke(null, new[] { table });
            }
            File.WriteAllBytes(Path.Combine(bundleDirectory, name + ".proto.bytes"), bytes);
        }
    }

    static void CopyFolder(string from, string to)
    {
        if (Directory.Exists(to))
            Directory.Delete(to, true);
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    /// <summary>Sets a serialized field as the scene file would.</summary>
    static void SetField(object target, string name, object value)
    {
        var field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            ?? throw new MissingFieldException(target.GetType().FullName, name);
        field.SetValue(target, value);
    }

    static string FindRepositoryRoot()
    {
        foreach (var start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "006_Brivabex", "Assets")))
                    return dir.FullName;
            }
        }
        throw new DirectoryNotFoundException("Run the start from the repository (the folder holding 006_Brivabex).");
    }
}
