/*
 * End-of-battle summary that can be serialized with ProtoSharp or FastBuff. It holds battle-level
 * settings, elapsed time and per-team and per-player records. The nested Team and Player
 * constructors copy those records from the live battle Team and Player entities at the moment they
 * are called. The parameterless constructors leave every field at its default. GetPlayer and the
 * two GetTeam overloads search the finished arrays, and each returns null when nothing matches.
 */
using System;
using System.Linq;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
  [ProtoMessage, FbMessage]
  public class GameResult
  {
    [ProtoMessage, FbMessage]
    public class Team
    {
      public Team()
      {
      }

      /// <summary>
      /// Takes a snapshot of the live team's id, outcome, win reason and score. Later changes to
      /// the team are not reflected here.
      /// </summary>
      public Team(Brivabex.Protocol.Battle.Team team)
      {
        this.TeamId = team.TeamId;
        this.Result = team.GameResult.Value;
        this.WinReason = team.GameWinReason.Value;
        this.Score = team.Score;
      }

      [ProtoField(1), FbField(1)]
      public BattleTeamId TeamId;

      [ProtoField(2), FbField(2)]
      public GameResultType Result;

      [ProtoField(3), FbField(3)]
      public GameWinReason WinReason;

      [ProtoField(4), FbField(4)]
      public uint Score;
    }

    [ProtoMessage, FbMessage]
    public class Player
    {
      public Player()
      {
      }

      /// <summary>
      /// Copies identity, team, score counters, character and skin, and rune page data from the
      /// live player and its current character. All of the scoring counters are read from the
      /// player's ScoreManager.
      /// </summary>
      public Player(Brivabex.Protocol.Battle.Player player)
      {
        var character = player.CharacterManager.CurrentCharacter;
        this.UserId = player.UserId;
        this.TeamId = player.Team.TeamId;
        this.IsAI = player.IsAI;
        this.PlayerScore = player.ScoreManager.PlayerScore;
        this.TeamScore = player.ScoreManager.TeamScore;
        this.CharacterTemplateId = character.Template.Id;
        this.CharacterRole = character.Template.Role;
        this.CharacterSkinTemplateId = character.CurrentSkinTemplate.Id;
        this.KillCount = player.ScoreManager.KillCount;
        this.CheeseTransportCount = player.ScoreManager.CheeseTransportCount;
        this.EatCheeseCount = player.ScoreManager.EatCheeseCount;
        this.EatEnergyPotionCount = player.ScoreManager.EatEnergyPotionCount;
        // A character without an EnergyPotionPicker records 0 for both picked and transported
        // potions.
        this.PickEnergyPotionCount = character.EnergyPotionPicker?.PickCount ?? 0;
        this.AttackTreasureCount = player.ScoreManager.OpenAttackTreasureCount;
        this.SupplyTreasureCount = player.ScoreManager.OpenSupplyTreasureCount;
        this.DeathCount = player.CharacterManager.CurrentCharacter.Life.DeathCount;
        this.TransportEnergyPotionCount = character.EnergyPotionPicker?.TransportCount ?? 0;
        this.RunePageIndex = player.CharacterManager.RunePageIndex;
        // UsedRunePage is set only when the player has at least one rune page; otherwise it stays
        // null. The page is chosen by RunePageIndex cast to int, so with three pages and an index
        // of 1 the second page is stored.
        if (player?.RunePages?.Count > 0) this.UsedRunePage = player.RunePages[(int)player.CharacterManager.RunePageIndex];
      }

      [ProtoField(1), FbField(1)]
      public UInt64 UserId;

      [ProtoField(2), FbField(2)]
      public Boolean IsAI;

      [ProtoField(3), FbField(3)]
      public BattleTeamId TeamId;

      [ProtoField(4), FbField(4)]
      public UInt32 PlayerScore;

      [ProtoField(5), FbField(5)]
      public UInt32 TeamScore;

      [ProtoField(6), FbField(6)]
      public String CharacterTemplateId;

      [ProtoField(7), FbField(7)]
      public Characters.CharacterRole CharacterRole;

      [ProtoField(8), FbField(8)]
      public String CharacterSkinTemplateId;

      [ProtoField(9), FbField(9)]
      public UInt32 KillCount;

      [ProtoField(10), FbField(10)]
      public UInt32 CheeseTransportCount;

      [ProtoField(11), FbField(11)]
      public UInt32 EatCheeseCount;

      [ProtoField(12), FbField(12)]
      public UInt32 EatEnergyPotionCount;

      [ProtoField(13), FbField(13)]
      public UInt32 PickEnergyPotionCount;

      [ProtoField(14), FbField(14)]
      public UInt32 AttackTreasureCount;

      [ProtoField(15), FbField(15)]
      public UInt32 SupplyTreasureCount;

      [ProtoField(16), FbField(16)]
      public UInt32 DeathCount;

      [ProtoField(17), FbField(17)]
      public UInt32 TransportEnergyPotionCount;

      [ProtoField(18), FbField(18)]
      public UInt32 RunePageIndex;

      [ProtoField(19, Rule = ProtoFieldRule.Array), FbField(19, Rule = FbFieldRule.Array)]
      public PlayerSettings.RunePage UsedRunePage;
    }

    [ProtoField(1), FbField(1)]
    public GameCompletionType CompletionType;

    [ProtoField(2), FbField(2)]
    public BattleEntry BattleEntry;

    [ProtoField(3), FbField(3)]
    public BattleGameplay BattleGameplay;

    [ProtoField(4), FbField(4)]
    public BattleRoomSize BattleRoomSize;

    [ProtoField(5), FbField(5)]
    public BattleFlags BattleFlags;

    [ProtoField(6), FbField(6)]
    public String SceneName;

    [ProtoField(7, Rule = ProtoFieldRule.Array), FbField(7, Rule = FbFieldRule.Array)]
    public Team[] Teams;

    [ProtoField(8, Rule = ProtoFieldRule.Array), FbField(8, Rule = FbFieldRule.Array)]
    public Player[] Players;

    [ProtoField(9), FbField(9)]
    public UInt32 ElapsedTime;

    /// <summary>
    /// Skips AI entries, so only a human player with this user id can match. Returns the first
    /// match, or null if there is none.
    /// </summary>
    public Player GetPlayer(UInt64 userId)
    {
      return this.Players.Where(p => p.UserId == userId && !p.IsAI).FirstOrDefault();
    }

    public Team GetTeam(BattleTeamId teamId)
    {
      return this.Teams.Where(t => t.TeamId == teamId).FirstOrDefault();
    }

    /// <summary>
    /// Finds the team of the human player with this user id. Returns null when there is no such
    /// human player or no team has that player's TeamId.
    /// </summary>
    public Team GetTeam(UInt64 userId)
    {
      var player = this.GetPlayer(userId);
      if (player == null) return null;
      return this.Teams.Where(t => t.TeamId == player.TeamId).FirstOrDefault();
    }
  }
}
