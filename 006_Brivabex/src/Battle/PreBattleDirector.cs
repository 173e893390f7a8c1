/*
 * Runs the loading stage before a battle and then starts character selection when it is needed.
 * CoMain starts CoLogin alongside the loading window in network mode, or marks login complete at
 * once in other modes, and then waits for CoLoading. CoLoading gives a LoadingWindow an ordered
 * task list: missing character atlases, the characters bundle, the scene bundle, the scene, scene
 * setup and the wait for player connections. The m_loginCompleted flag is shared between these
 * steps, because InitializeSceneTask waits on it until CoLogin sets it. In tutorial mode the last
 * task pauses the simulator, and it resumes once loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol.Battle;
using Brivabex.UI;

namespace Brivabex.Battle
{
  class PreBattleDirector : BaseBattleDirector
  {
    /// <summary>
    /// Scene and Tutorial both show an intro image, with Tutorial also passing true as the window's
    /// last flag; None shows no image.
    /// </summary>
    public enum LoadingImageType
    {
      Scene,
      Tutorial,
      None
    }

    IBundleLoading m_sceneBundleLoading;
    string m_sceneName;
    LoadingImageType m_loadingImageType;
    /// <summary>
    /// Sprite shown on the loading window, held until OnDispose releases it.
    /// </summary>
    AssetRef<Sprite> m_loadingImageAr;
    // 标记是否执行连接和登录成功。主要用于战斗时切换手机后台导致连接断开或者服务器状态不正常无法登录时，在Loading界面显示这些
    bool m_loginCompleted;

    public static PreBattleDirector Create(
        BattleUser user,
        IBundleLoading sceneBundleLoading,
        string sceneName,
        LoadingImageType loadingImageType)
    {
      var director = GameDirector.Create<PreBattleDirector>();
      director.Initialize(user, sceneBundleLoading, sceneName, loadingImageType);
      return director;
    }

    void Initialize(
        BattleUser user,
        IBundleLoading sceneBundleLoading,
        string sceneName,
        LoadingImageType loadingImageType)
    {
      Initialize(user);
      m_sceneBundleLoading = sceneBundleLoading;
      m_sceneName = sceneName;
      m_loadingImageType = loadingImageType;
      // The main coroutine starts here, so the fields above must be set before this call.
      CreateMainCoroutine(CoMain());
    }

    protected override void OnDispose()
    {
      Dvm.DisposableObject.SafeDispose(ref m_loadingImageAr);
      base.OnDispose();
    }

    IEnumerator CoMain()
    {
      if (User.Mode == BattleMode.Network)
      {
        // 登录放在异步里做，这样可以保留当前BGM，并且按照Loading流程显示“连接中”状态。
        CreateCoroutine(CoLogin());
      }
      else
      {
        // Other modes need no login, so the flag is set at once and scene setup is not held back.
        m_loginCompleted = true;
      }

      yield return CreateCoroutine(CoLoading());

      if (User.IsLoginOk)
      {
        // If the game is already over on joining, only a message is shown and no selection
        // follows.
        if (User.Scene.GameManager.ProcessController.IsGameOver)
        {
          yield return MessageBox.Show(AppRuntime.StringTable["PreBattleDirector.GameOver"]);
        }
        else if (RequireSelectCharacter)
        {
          while (IsReloginRequesting) yield return null;

          // Selection starts only after any pending relogin request has cleared.
          var selection = GameDirector.Create<CharacterSelectionDirector>();
          selection.Initialize(User);
          yield return selection;
        }
      }
    }

    /// <summary>
    /// Retries connect and login until one succeeds or the battle turns out to be complete. Each
    /// failed attempt shows a message, then CompleteLobbyBattle runs before IsBattleCompleted is
    /// checked. When the battle is over, the flag is set so that the loop ends and the tasks
    /// waiting on the flag go on.
    /// </summary>
    IEnumerator CoLogin()
    {
      yield return AppRuntime.User.ChangeInBattleView(true);
      while (!m_loginCompleted)
      {
        yield return CreateCoroutine(User.Connect());

        // 执行新生成的连接的登录
        if (User.NetStream == null)
        {
          yield return MessageBox.Show(AppRuntime.StringTable["LoginBattleUserAck.Result.ConnectionFailed"]);
        }
        else
        {
          yield return CreateCoroutine(User.Login());
          // 网络连接中断等状态
          if (User.LoginAck == null)
          {
            yield return MessageBox.Show(AppRuntime.StringTable["LoginBattleUserAck.Result.ConnectionFailed"]);
          }
          else if (User.LoginAck.R != LoginBattleUserAck.Result.Ok)
          {
            // The string key is "LoginBattleUserAck.Result." followed by the name of the returned
            // result value.
            yield return MessageBox.Show(AppRuntime.StringTable[string.Format("LoginBattleUserAck.Result.{0}", User.LoginAck.R)]);
          }
          else
          {
            m_loginCompleted = true;
            break;
          }
        }
        yield return AppRuntime.User.CompleteLobbyBattle();
        if (User.IsBattleCompleted)
        {
          yield return MessageBox.Show(AppRuntime.StringTable["BattleReloginDirector.BattleComplete"]);
          m_loginCompleted = true;
        }
      }
    }

    /// <summary>
    /// Builds the task list in display order and then waits until the window reports that every
    /// task is finished.
    /// </summary>
    IEnumerator CoLoading()
    {
      var charactersBundleLoading = AppRuntime.AssetDepot.LockBundleAsync("characters");
      var tasks = new List<LoadingTask>();

      var spriteAtlasLoadings = new List<IAssetLoading<SpriteAtlas>>();

      foreach (var characterAtlas in AppRuntime.ClientConfig.CharacterAtlases)
      {
        // Atlases the app director already holds are skipped, and new ones are recorded only after
        // the window finishes.
        if (!GameApp.Instance.AppDirector.ContainsPreloadedAtlas(characterAtlas.Name))
        {
          var assetLoading = AppRuntime.AssetDepot.LoadAsync<SpriteAtlas>(string.Format("SpriteAtlases/{0}.spriteatlas", characterAtlas.Name));
          tasks.Add(new AsyncLoadingTask(assetLoading, 1.0f, AppRuntime.StringTable["Loading.CharacterSpriteAtlas"]));
          spriteAtlasLoadings.Add(assetLoading);
        }
      }

      tasks.Add(new AsyncLoadingTask(charactersBundleLoading, 1.0f, AppRuntime.StringTable["Loading.Resource"]));
      tasks.Add(new AsyncLoadingTask(m_sceneBundleLoading, 1.0f, AppRuntime.StringTable["Loading.Resource"]));
      tasks.Add(AsyncOperationTask.LoadScene(m_sceneName, 1.0f, AppRuntime.StringTable["Loading.Scene"]));

      tasks.Add(new InitializeSceneTask(this, User, 1.0f, AppRuntime.StringTable["Loading.SceneElements"]));
      // Added after scene setup, with a cost of 0.1 against 1.0 for each other task.
      tasks.Add(new WaitForPlayerConnectionTask(this, 0.1f, AppRuntime.StringTable["Loading.Connections"]));

      // The characters bundle stays locked for as long as the window runs. Leaving the blocks
      // releases the lock and disposes the window.
      using (charactersBundleLoading.BundleLocker)
      {
        using (var window = (LoadingWindow)Window)
        {
          if (m_loadingImageType == LoadingImageType.None)
          {
            window.Initialize(tasks, null, false, false);
          }
          else
          {
            // Only the Tutorial type with Pass gameplay uses the CheeseTutorial image. For
            // example, a scene named Kitchen gives Maps/Scenes/KitchenIntro.png.
            var isTrainingMode = m_loadingImageType == LoadingImageType.Tutorial && User.SceneSettings.BattleGameplay == BattleGameplay.Pass;
            var imagePath = string.Format("Maps/Scenes/{0}Intro.png", isTrainingMode ? "CheeseTutorial" : m_sceneName);
            m_loadingImageAr = AppRuntime.AssetDepot.Load<Sprite>(imagePath);
            // A missing intro image stops loading with an exception that names the path.
            if (m_loadingImageAr == null || m_loadingImageAr.Asset == null)
            {
              throw new System.ArgumentNullException(imagePath);
            }
            window.Initialize(tasks, m_loadingImageAr.Asset, true, m_loadingImageType == LoadingImageType.Tutorial);
          }

          while (!window.Finished)
          {
            yield return null;
          }
        }
      }

      // Atlases are registered only now, so a later director skips them in the check above.
      foreach (var loading in spriteAtlasLoadings)
      {
        GameApp.Instance.AppDirector.AddPreloadedAtlas(loading.AssetRef);
      }

      // WaitForPlayerConnectionTask paused the tutorial simulator, and it resumes only once the
      // window is done.
      if (User.Mode == BattleMode.Tutorial)
      {
        User.PauseSimulator(false);
      }
    }

    /// <summary>
    /// True outside replays when characters are not chosen automatically, a process controller
    /// exists, and either the local player has no character yet or the game has not started.
    /// </summary>
    bool RequireSelectCharacter
    {
      get
      {
        return User.Mode != BattleMode.Replay && !User.Scene.Settings.AutoChooseCharacter
          && User.Scene.GameManager.ProcessController != null
          && (User.LocalPlayer.CharacterManager.CurrentCharacter == null || !User.Scene.GameManager.ProcessController.IsGameStarted);
      }
    }

    // 初始化场景
    class InitializeSceneTask : LoadingTask
    {
      PreBattleDirector m_director;
      BattleUser m_user;
      float m_progress;

      public InitializeSceneTask(PreBattleDirector director, BattleUser user, float cost, string description)
          : base(cost, description)
      {
        m_director = director;
        m_user = user;
      }

      /// <summary>
      /// Progress moves in fixed steps: 0.05 before StartSimulator, 0.1 after it, and 0.15 once the
      /// GameManager exists. Entity spawning then fills it up to 0.9, and the end sets 1.0. With no
      /// SceneSettings it jumps straight to 1.0.
      /// </summary>
      public override IEnumerator AsyncRun()
      {
        // 连接中断时，不要继续往下执行
        while (!m_director.m_loginCompleted)
        {
          yield return null;
        }

        if (m_user.SceneSettings != null)
        {
          m_progress += 0.05f;
          m_user.StartSimulator();
          m_progress += 0.05f;

          // 网络连接时，Login要返回才创建Scene
          while (m_user.Scene.GameManager == null)
          {
            yield return null;
          }

          m_progress += 0.05f;

          var startProgress = m_progress;
          var scenePawn = (ScenePawn)m_user.Scene.Context;
          var totalCount = m_user.Scene.Entities.Count(ScenePawn.HasEntityPawn);
          while (scenePawn.SpawnEntityPawnQueue > 0)
          {
            var spawnedCount = totalCount - scenePawn.SpawnEntityPawnQueue;
            // Maps spawned entities onto the range from startProgress to 0.9 and never lets the
            // value fall. For example, with a start of 0.15, 20 entities and 10 still queued, the
            // result is 0.15 + 0.75 × 10 / 20 = 0.525.
            m_progress = Mathf.Clamp(startProgress + (0.9f - startProgress) * spawnedCount / totalCount, m_progress, 0.9f);
            yield return null;
          }

        }
        m_progress = 1.0f;
      }

      public override float Progress
      {
        get { return m_progress; }
      }
    }

    // 等待本地玩家完成所有其他玩家的连接
    class WaitForPlayerConnectionTask : LoadingTask
    {
      BattleUser m_user;
      float m_progress;

      public WaitForPlayerConnectionTask(PreBattleDirector director, float cost, string description)
          : base(cost, description)
      {
        m_user = director.User;
      }

      /// <summary>
      /// After the connection wait, each mode waits for its own sign of readiness. Replay waits for
      /// the countdown and network waits for a net stream. Tutorial pauses the simulator, which
      /// CoLoading resumes later.
      /// </summary>
      public override IEnumerator AsyncRun()
      {
        if (m_user.SceneSettings != null)
        {
          // The null checks end this wait when the GameManager or its process controller is
          // missing.
          while (m_user.Scene.GameManager != null
            && m_user.Scene.GameManager.ProcessController != null
            && m_user.Scene.GameManager.ProcessController.IsWaitingPlayerConnections)
          {
            yield return null;
          }
          if (m_user.Mode == BattleMode.Replay)
          {
            while (m_user.Scene.GameManager == null
              || m_user.Scene.GameManager.ProcessController == null
              || !m_user.Scene.GameManager.ProcessController.IsCountdown)
            {
              yield return null;
            }
          }
          else if (m_user.Mode == BattleMode.Network)
          {
            while (m_user.NetStream == null)
            {
              yield return null;
            }
          }
          else if (m_user.Mode == BattleMode.Tutorial)
          {
            m_user.PauseSimulator(true);
          }
        }
        m_progress = 1.0f;
      }

      public override float Progress
      {
        get { return m_progress; }
      }
    }
  }
}
