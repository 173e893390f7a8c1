// The start of the client. The client is a set of engine scripts, so this program does the
// engine's part of a run and no more:
//   - lays out the player's folders and loads the scene "Launcher" (ClientStart.cs);
//   - runs the frame loop until the client quits, writing each step to the log.
// Usage: dotnet run --project examples/Start [-- [frames] [--wakeup MESSAGE [--wakeup-account OPEN_ID]] [--camera PICTURE.jpg] [--update URL]]
//   frames: stop after that many frames; URL: check for a new version at that update server; --wakeup: the message the QQ app hands the game as it starts it,
//   from the QQ account OPEN_ID (default: the one signed in here); --camera: the picture the camera plays.
//        dotnet run --project examples/Start -- replay FILE   (watch a replay the battle server saved)
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = 0;
        string wakeup = null, wakeupAccount = null, update = null, replay = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--wakeup": wakeup = args[++i]; break;
                case "--wakeup-account": wakeupAccount = args[++i]; break;
                case "--camera": DeviceCameraController.PictureFile = args[++i]; break;
                case "--update": update = args[++i]; break;
                case "replay": replay = args[++i]; break;
                default: frames = int.Parse(args[i]); break;
            }
        }
        Msdk.WGPlatform.SetWakeup(wakeup, wakeupAccount);
        ClientStart.Load(updateUrl: update);
        TraceRun();

        PlayerLoop.RealTime = true;
        if (replay != null)
            WatchReplay(replay);
        else if (frames > 0)
            PlayerLoop.Run(frames);
        else
            PlayerLoop.Run();
        return 0;
    }

    /// <summary>
    /// Once the client has loaded, BattleRootDirector in replay mode, as a developer's scene holds
    /// it (m_replay naming the file), plays the replay to its end.
    /// </summary>
    static void WatchReplay(string file)
    {
        PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<RootDirector>() != null, int.MaxValue);
        var director = GameDirector.CreateClone(ClientStart.ReplayBundle(file).LoadAsset<Brivabex.Battle.BattleRootDirector>("BattleRootDirector.prefab"));
        var stack = new DirectorStack(director);
        var user = director.GetComponent<Brivabex.Battle.BattleUser>();
        PlayerLoop.RunUntil(() => !stack.Tick() || user.Scene?.GameManager?.ProcessController.IsGameOver == true, int.MaxValue);
        Debug.Log("[start] replay ended at " + user.Simulator.Time + " ms: " + string.Join(", ", user.Scene.Players.Select(p => p.UserDisplayName + " " + p.ScoreManager.PlayerScore)));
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




}
