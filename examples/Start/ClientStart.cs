// The engine's part of a start, shared by the start program and the client's tests: lays out the
// player's folders as a build would (the client's shipped streaming assets copied outside the
// repository, the config tables and maps of 005_BrivabexProtocol/data packed into the
// "dataconfig" and "maps" bundles in the form in which the client loads them), registers the
// scene "Launcher" (the Launcher behaviour and the GameApp prefab it instantiates, with the
// serialized fields the scene would hold) and one scene per map, and loads "Launcher".
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ClientStart
{
    /// <summary>The repository: the folder that holds 006_Brivabex.</summary>
    public static string Root => FindRepositoryRoot();

    /// <summary>
    /// Lays out the player's folders and loads the scene "Launcher"; the frame loop then runs the
    /// client. lobbyAddress ("IPv4:port"), when given, replaces the shipped lobby address setting;
    /// updateUrl, when given, sets the AppDirector's UpdateVersion and the UpdateUrl setting.
    /// </summary>
    public static void Load(string lobbyAddress = null, string updateUrl = null)
    {
        var root = FindRepositoryRoot();
        var assets = Path.Combine(root, "006_Brivabex", "Assets");
        var data = Path.Combine(root, "005_BrivabexProtocol", "data");
        var player = Path.Combine(Path.GetTempPath(), "Brivabex", "player-" + Environment.ProcessId);
        var streaming = Path.Combine(player, "StreamingAssets");
        CopyFolder(Path.Combine(assets, "StreamingAssets"), streaming);
        var bundles = Path.Combine(streaming, "ab");
        PackDataConfig(data, Path.Combine(bundles, "dataconfig", "Assets", "DataConfig", "Data"));
        PackMaps(Path.Combine(data, "Maps"), Path.Combine(bundles, "maps", "Assets", "Maps", "Scenes"));
        if (lobbyAddress != null)
        {
            var login = Path.Combine(bundles, "main", "Assets", "Prefabs", "Directors", "LoginDirector.prefab");
            File.WriteAllText(login, File.ReadAllText(login).Replace("127.0.0.1:9100", lobbyAddress));
        }
        if (updateUrl != null)
        {
            var config = Path.Combine(bundles, "main", "Assets", "DataConfig", "ClientConfig.asset");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "(?m)^  UpdateUrl =.*$", "  UpdateUrl = " + updateUrl));
        }
        Application.streamingAssetsPath = streaming;
        // A start keeps the player's data between runs, as a device does; each test run keeps its own.
        Application.persistentDataPath = lobbyAddress == null ? Path.Combine(Path.GetTempPath(), "Brivabex", "persistent") : Path.Combine(player, "persistent");
        EngineAssets.ResourcesFolder = Path.Combine(assets, "Resources");

        SceneManager.RegisterScene("Launcher", () => BuildLauncherScene(updateUrl != null));
        SceneManager.LoadScene("Launcher");
    }

    /// <summary>The scene "Launcher": one object with the Launcher behaviour, which holds the GameApp prefab.</summary>
    static void BuildLauncherScene(bool updateVersion)
    {
        var appDirector = EngineAssets.CreatePrefab("AppDirector").AddComponent<AppDirector>();
        appDirector.UpdateVersion = updateVersion;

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

    /// <summary>
    /// The build's packing of the maps: each map (a SceneTemplate, XML) written as the ProtoSharp
    /// bytes SceneTemplate's loader reads, and an engine scene of the map's name that puts the
    /// map's art (its prefab in the maps bundle) in as "LevelStatics".
    /// </summary>
    static void PackMaps(string xmlDirectory, string bundleDirectory)
    {
        Directory.CreateDirectory(bundleDirectory);
        DataConfig.ILoader xml = new DataConfigXmlLoader(xmlDirectory);
        foreach (var file in Directory.GetFiles(xmlDirectory, "*.xml"))
        {
            var name = Path.GetFileNameWithoutExtension(file);
            File.WriteAllBytes(Path.Combine(bundleDirectory, name + ".bytes"), ProtoSerializer<SceneTemplate>.Serialize(xml.Load<SceneTemplate>(name)));
            SceneManager.RegisterScene(name, () =>
            {
                using (var scene = AppRuntime.AssetDepot.Load<GameObject>("Maps/Scenes/" + name + ".prefab"))
                    UnityEngine.Object.Instantiate(scene.Asset).name = "LevelStatics";
            });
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

    /// <summary>
    /// A bundle holding the replay file and, beside it, BattleRootDirector in replay mode, as a
    /// developer's scene holds it (m_replay naming the file).
    /// </summary>
    public static AssetBundle ReplayBundle(string file)
    {
        var folder = Directory.CreateTempSubdirectory("replay").FullName;
        File.Copy(file, Path.Combine(folder, "replay.bytes"));
        File.WriteAllText(Path.Combine(folder, "BattleRootDirector.prefab"),
            "GameObject BattleRootDirector\n  Component Brivabex.Battle.BattleRootDirector\n    m_mode = Replay\n    m_replay = @replay.bytes\n  Component Brivabex.Battle.BattleUser\n");
        return AssetBundle.LoadFromFile(folder);
    }

    static string FindRepositoryRoot()
    {
        var built = typeof(ClientStart).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RepositoryRoot").Value;
        foreach (var start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory, built })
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
