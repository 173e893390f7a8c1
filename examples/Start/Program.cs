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
using System.IO;
using System.Reflection;
using Brivabex.App;
using Brivabex.Protocol;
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
    }

    /// <summary>
    /// The editor's bundle build for the config tables: each table is read from its XML file (as
    /// DataConfig names it) and written as the ProtoSharp bytes the client's loader reads.
    /// </summary>
    static void PackDataConfig(string xmlDirectory, string bundleDirectory)
    {
        Directory.CreateDirectory(bundleDirectory);
        var packer = new TablePacker(xmlDirectory);
        DataConfig.Initialize(packer, packer, true, true);
        foreach (var table in packer.Tables)
            File.WriteAllBytes(Path.Combine(bundleDirectory, table.Key + ".proto.bytes"), table.Value);
    }

    sealed class TablePacker : DataConfig.ILoader, DataConfig.IKeywordsLoader
    {
        readonly DataConfig.ILoader m_xml;
        readonly DataConfig.IKeywordsLoader m_keywords;
        public readonly Dictionary<string, byte[]> Tables = new Dictionary<string, byte[]>();

        public TablePacker(string directory)
        {
            m_xml = new DataConfigXmlLoader(directory);
            m_keywords = new KeywordsTxtLoader(directory);
        }

        T DataConfig.ILoader.Load<T>(string path)
        {
            var table = m_xml.Load<T>(path);
            Tables[path] = ProtoSerializer<T>.Serialize(table);
            return table;
        }

        KeywordFilter DataConfig.IKeywordsLoader.Load(string path)
        {
            var filter = m_keywords.Load(path);
            Tables[path] = filter.Serialize();
            return filter;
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
