/*
 * Handles completed lobby battles for the freestyle match mode and turns each one into experience
 * and daily-mission progress. OnApplyEvent forwards only LobbyBattleCompletedEvent. The override
 * then passes only Ok results whose lobby is a FreestyleMatch entry to the MatchContext handling.
 * CompleteLobbyBattle, an override of a MatchContext hook, first runs the base handling. It then
 * computes the local player's rank and win flag and writes the experience and mission results into
 * the same event, using the Player and Missions contexts.
 */
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Event = Brivabex.Protocol.EventSourcing.Event;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Lobbies;
using System.Linq;
using System;


namespace Brivabex.Protocol.Users
{
    public sealed class FreestyleMatchContext : MatchContext<FreestyleMatchSnapshot>
    {
        internal FreestyleMatchContext(UserEntity user, FreestyleMatchSnapshot snapshot) : base(user, snapshot)
        {
        }

        internal override void OnApplyEvent(Event @event)
        {
            switch ((object)@event)
            {
                case LobbyBattleCompletedEvent e:
                    OnLobbyBattleCompletedEvent(e);
                    break;
            }
        }

        protected override void OnLobbyBattleCompletedEvent(LobbyBattleCompletedEvent e)
        {
            if (e.R == LobbyBattleCompletedEvent.Result.Ok && e.LobbyUid?.BattleEntry == BattleEntry.FreestyleMatch)
                base.OnLobbyBattleCompletedEvent(e);
        }

        protected internal override void CompleteLobbyBattle(LobbyBattleCompletedEvent e, BattleSnapshot.Battle battle, GameResult.Player localPlayer, GameResult result)
        {
            base.CompleteLobbyBattle(e, battle, localPlayer, result);
            // Rank is one plus the number of players with a strictly higher score, so ties share a
            // rank. With scores 80, 80 and 50, both 80s rank 1 and the 50 ranks 3.
            uint rank = (uint)(result.Players.Count(p => p.PlayerScore > localPlayer.PlayerScore) + 1);
            GameResult.Team team = result.GetTeam(localPlayer.TeamId);
            bool winner = team.Result == GameResultType.Win;
            // Must run before UpdateEveryDayMission, which reads e.ExpIncreased for the level
            // reached after this battle.
            IncreaseExpGoldReward(e, localPlayer, rank, winner);
            UpdateEveryDayMission(e, localPlayer, rank, winner);
        }

        void IncreaseExpGoldReward(LobbyBattleCompletedEvent e, GameResult.Player localPlayer, uint rank, bool isWinner)
        {
            uint exp, gold;
            DataConfig.User.LadderTournament.CalculateBaseReward(localPlayer.PlayerScore, out exp, out gold);
            uint addExp, addGold;
            // Base experience is always granted; the rank and winner bonuses are added only when
            // their calculation returns true.
            if (DataConfig.User.LadderTournament.CalculateRankReward(localPlayer.PlayerScore, rank, out addExp, out addGold))
            {
                exp += addExp;
            }
            if (DataConfig.User.LadderTournament.CalculateWinnerReward(localPlayer.PlayerScore, isWinner, out addExp, out addGold))
            {
                exp += addExp;
            }
            e.ExpIncreased = User.Player.IncreaseExp(exp);
        }

        private void UpdateEveryDayMission(LobbyBattleCompletedEvent e, GameResult.Player localPlayer, uint rank, bool isWinner)
        {
            // Daily missions are reset against the post-battle level before the counters below are
            // added.
            e.EveryDayMissionReset = Missions.ResetEveryDayMission(new ResetEveryDayMission {Level = e.ExpIncreased.LevelAfterIncreased}, false);
            var addInfos = new System.Collections.Generic.List<EveryDayMissionIncreasedEvent>();
            var item = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.GamePoint, localPlayer.PlayerScore);
            if(item != null)
                addInfos.Add(item);
            // Rank 1 also meets rank <= 2 below, so a top finisher advances both the top-one and
            // top-two counters. Null items are skipped.
            if (rank == 1)
            {
                item = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.TopOneCount, 1);
                if(item != null)
                    addInfos.Add(item);
            }
            if (isWinner)
            {
                item = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.WinnerCount, 1);
                if(item != null)
                    addInfos.Add(item);
            }
            if(rank <= 2)
            {
                item = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.TopTwoCount, 1);
                if(item != null)
                    addInfos.Add(item);
            }
            // The event's list is created only when needed and then appended to, so entries
            // already present are kept.
            if (addInfos.Count > 0)
            {
                if (e.EveryDayMissionIncreaseds == null)
                    e.EveryDayMissionIncreaseds = new System.Collections.Generic.List<EveryDayMissionIncreasedEvent>();
                e.EveryDayMissionIncreaseds.AddRange(addInfos);
            }
        }

        /// <summary>
        /// Walks the stored lobby results and counts those where this user played the given role.
        /// It returns false once the count reaches NewbieBattles.TotalCount; with a total of 3, the
        /// third matching result stops it.
        /// </summary>
        public bool CanStartNewbieBattle(Brivabex.Protocol.Characters.CharacterRole characterRole)
        {
            int n = 0;
            foreach (var lobbyGameResult in State.LobbyGameResults)
            {
                var p = lobbyGameResult.GameResult.GetPlayer(User.UserId);
                if(p.CharacterRole == characterRole && (++n >= DataConfig.User.NewbieBattles.TotalCount))
                    return false;
            }
            return true;
        }
    }
}
