/*
 * Sets up the battle's top-level state when the entity initializes. It resolves the gameplay and
 * room templates from the scene settings, then adds a ProcessController, one Team component per
 * room team, an optional tutorial controller and a ViewManager, and publishes each through a
 * read-only property. Order matters: the teams are built from RoomTemplate.Teams, so both template
 * lookups must succeed first. GameManagerComponent gives other battle components the same objects
 * by reading them from their GameManager.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
  public sealed class GameManager : BattleEntity
  {
    private Team[] m_teams;

    /// <summary>
    /// Throws InvalidOperationException when the gameplay or room size has no config entry, and
    /// NotSupportedException for any gameplay other than Cheese and Sym3v3.
    /// </summary>
    protected override void OnInitialize()
    {
      base.OnInitialize();

      this.GameplayTemplate = DataConfig.Battle.FindGameplay(this.Scene.Settings.BattleGameplay);
      if (this.GameplayTemplate == null) throw new InvalidOperationException(string.Format("Invalid gameplay {0}", this.Scene.Settings.BattleGameplay));

      // The room is looked up inside the gameplay template, which is why the gameplay check has to
      // pass first.
      this.RoomTemplate = this.GameplayTemplate.FindRoom(this.Scene.Settings.BattleRoomSize);
      if (this.RoomTemplate == null) throw new InvalidOperationException(string.Format("Invalid room size {0}", this.Scene.Settings.BattleRoomSize));


      this.ProcessController = this.AddComponent<ProcessController>();


      // Builds one Team per team in the room template, in template order. A positive MaxScore in
      // the scene's team settings overrides the template, so a template value of 5 with a setting
      // of 0 stays 5, while a setting of 8 gives 8. EnableEnemyDeathWin is true only if the
      // template allows it and the settings are either absent or also allow it.
      this.m_teams = Array.ConvertAll(this.RoomTemplate.Teams, t =>
      {
        var teamSettings = this.Scene.Settings.FindTeamSettings(t.Id);
        return this.AddComponent<Team>(new TeamSettings()
        {
          TeamId = t.Id,
          MaxScore = (teamSettings != null && teamSettings.MaxScore > 0) ? teamSettings.MaxScore : t.MaxScore,
          EnableEnemyDeathWin = (teamSettings == null || teamSettings.EnableEnemyDeathWin) && t.EnableEnemyDeathWin
        });
      });

      // Team1 and Team2 give gameplay-neutral access to the two sides. Only the named pair for the
      // current gameplay is filled: Cat/Mouse for Cheese, Red/Blue for Sym3v3. If the room lacks
      // one of those ids, FindTeam returns null and the property stays null.
      Team t1, t2;
      switch (this.Scene.Settings.BattleGameplay)
      {
        case BattleGameplay.Cheese:
          this.Team1 = t1 = this.FindTeam(BattleTeamId.Cat);
          this.TeamCat = t1;
          this.Team2 = t2 = this.FindTeam(BattleTeamId.Mouse);
          this.TeamMouse = t2;
          break;

        case BattleGameplay.Sym3v3:
          this.Team1 = t1 = this.FindTeam(BattleTeamId.Red);
          this.TeamRed = t1;
          this.Team2 = t2 = this.FindTeam(BattleTeamId.Blue);
          this.TeamBlue = t2;
          break;

        default:
          throw new NotSupportedException(this.Scene.Settings.BattleGameplay.ToString());
      }

      if (this.Scene.Settings.TutorialChapterId != null)
      {
        // The chapter's controller type is resolved by name through reflection and added as a
        // component, then cast to TutorialController.
        var chapter = DataConfig.Battle.Tutorial.FindElement(this.Scene.Settings.TutorialChapterId.Value);
        var type = this.FindControllerType(chapter.ControllerTypeName);
        this.TutorialController = (Brivabex.Protocol.Battle.Tutorials.TutorialController)this.AddComponent(type);
      }



      this.ViewManager = this.AddComponent<ViewManager>();
    }

    /// <summary>
    /// Goes through the loaded assemblies in order and returns the first one whose GetType finds
    /// the name, so the name must be namespace-qualified. Throws if no assembly has it.
    /// </summary>
    private Type FindControllerType(string typeName)
    {
      foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        var type = assembly.GetType(typeName);
        if (type != null) return type;
      }

      throw new InvalidOperationException("Controller '" + typeName + "' not found");
    }


    public GameplayTemplate GameplayTemplate { get; private set; }

    public GameplayTemplate.Room RoomTemplate { get; private set; }

    public ProcessController ProcessController { get; private set; }

    public Brivabex.Protocol.Battle.Tutorials.TutorialController TutorialController { get; private set; }

    public ViewManager ViewManager { get; private set; }

    /// <summary>
    /// Returns the first team with a matching id, or null if there is none.
    /// </summary>
    public Team FindTeam(BattleTeamId teamId)
    {
      return Array.Find(this.m_teams, t => t.TeamId == teamId);
    }

    public IEnumerable<Team> Teams { get { return this.m_teams; } }

    public int TeamCount { get { return this.m_teams.Length; } }

    public Team Team1 { get; private set; }

    public Team Team2 { get; private set; }

    public Team TeamCat { get; private set; }

    public Team TeamMouse { get; private set; }

    public Team TeamRed { get; private set; }

    public Team TeamBlue { get; private set; }
  }

  /// <summary>
  /// Each property reads through to the owning GameManager on every access rather than caching, so
  /// it reflects whatever GameManager has set at that moment.
  /// </summary>
  public abstract class GameManagerComponent : BattleComponent
  {
    public GameplayTemplate GameplayTemplate
    {
      get { return this.GameManager.GameplayTemplate; }
    }

    public GameplayTemplate.Room RoomTemplate
    {
      get { return this.GameManager.RoomTemplate; }
    }

    public ProcessController ProcessController
    {
      get { return this.GameManager.ProcessController; }
    }

    public Brivabex.Protocol.Battle.Tutorials.TutorialController TutorialController
    {
      get { return this.GameManager.TutorialController; }
    }

    public ViewManager ViewManager
    {
      get { return this.GameManager.ViewManager; }
    }

    public IEnumerable<Team> Teams
    {
      get { return this.GameManager.Teams; }
    }

    public int TeamCount
    {
      get { return this.GameManager.TeamCount; }
    }

    public Team Team1
    {
      get { return this.GameManager.Team1; }
    }

    public Team Team2
    {
      get { return this.GameManager.Team2; }
    }

    public Team TeamCat
    {
      get { return this.GameManager.TeamCat; }
    }

    public Team TeamMouse
    {
      get { return this.GameManager.TeamMouse; }
    }

    public Team TeamRed
    {
      get { return this.GameManager.TeamRed; }
    }

    public Team TeamBlue
    {
      get { return this.GameManager.TeamBlue; }
    }
  }

}
