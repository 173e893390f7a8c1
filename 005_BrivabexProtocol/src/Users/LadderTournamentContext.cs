/*
 * Handles the ladder-tournament side of a user's match data: it validates manual tier changes,
 * computes the results of a completed ladder lobby battle, and applies the resulting events to
 * per-season state. Completing a battle runs CompleteLobbyBattle, which fills a
 * LobbyBattleCompletedEvent with a nested LadderBattleCompletedEvent, currency and experience
 * gains, world-ranking scores and daily-mission counters. Applying that event later through
 * OnApplyEvent writes the precomputed tier, cups and best tier into the season record.
 * EnsureSeason creates that record on first use. FindSeason and CurrentSeason only read it and
 * never create it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
    public sealed class LadderTournamentContext : MatchContext<LadderTournamentSnapshot>
    {
        #region Constructors
        internal LadderTournamentContext(UserEntity user, LadderTournamentSnapshot snapshot)
            : base(user, snapshot)
        {
        }
        #endregion

        /// <summary>
        /// Builds the event without changing state; the snapshot changes only when the event is
        /// applied. On a failed check only R is set, and Tier and Cups keep their defaults.
        /// </summary>
        public LadderTierSetEvent SetLadderTier(SetLadderTier request)
        {
            var e = User.CreateEvent<LadderTierSetEvent>();

            if (!Enum.IsDefined(typeof (LadderTier), request.Tier))
            {
                e.R = LadderTierSetEvent.Result.InvalidTier;
            }
            else
            {
                // Bronze0 is accepted only with zero cups, and the requested cup count is ignored.
                // Any other tier needs 1 to tier.Cups cups; for example, with a limit of 20, a
                // request for 0 or 21 is rejected.
                if (request.Tier == LadderTier.Bronze0)
                {
                    e.Tier = request.Tier;
                    e.Cups = 0;
                }
                else
                {
                    LadderTournamentConfig.TierTemplate tier = DataConfig.User.LadderTournament.Tiers.FindElement(request.Tier);
                    if (request.Cups < 1 || request.Cups > tier.Cups)
                    {
                        e.R = LadderTierSetEvent.Result.InvalidCups;
                    }
                    else
                    {
                        e.Tier = request.Tier;
                        e.Cups = request.Cups;
                    }
                }
            }

            return e;
        }

        #region Event handling
        /// <summary>
        /// Event types other than these two fall through and leave the state unchanged.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case LobbyBattleCompletedEvent e:
                    OnLobbyBattleCompletedEvent(e);
                    break;
                case LadderTierSetEvent e:
                    OnLadderTierSetEvent(e);
                    break;
            }
        }

        protected override void OnLobbyBattleCompletedEvent(LobbyBattleCompletedEvent e)
        {
            // Only successful battles entered through the ladder tournament are recorded here. A
            // null LobbyUid makes the comparison false, so the event is ignored.
            if (e.R == LobbyBattleCompletedEvent.Result.Ok && e.LobbyUid?.BattleEntry == global::Brivabex.Protocol.Battle.BattleEntry.LadderTournament)
            {
                // Call the base method at first
                base.OnLobbyBattleCompletedEvent(e);

                // Handle ladder tournament
                if (e.LadderBattleCompleted != null)
                {
                    OnLadderBattleCompletedEvent(e.LadderBattleCompleted);
                }
            }
        }

        /// <summary>
        /// Copies the values that UpdateTierCups computed instead of recomputing them, so replaying
        /// the event restores exactly the recorded outcome.
        /// </summary>
        private void OnLadderBattleCompletedEvent(LadderBattleCompletedEvent e)
        {
            if (e.R != LadderBattleCompletedEvent.Result.Ok)
                return;

            LadderTournamentSnapshot.Season season = EnsureSeason(e.SeasonId);
            season.TotalCups = e.CupsAfterChanged;
            season.Tier = e.Tier;
            // A null BestTier compares as false, so the stored best tier only ever rises.
            if (e.BestTier > season.BestTier)
                season.BestTier = e.BestTier.Value;

            if (e.ItemIncreased != null)
                User.Package.OnApplyEvent(e.ItemIncreased);
        }

        private void OnLadderTierSetEvent(LadderTierSetEvent e)
        {
            if (e.R != LadderTierSetEvent.Result.Ok)
                return;
            // The season comes from the event's own timestamp, not the current time, so replaying
            // the event puts it in the same season. If no season covers that time, the event is
            // dropped.
            LadderTournamentConfig.SeasonTemplate seasonTemplate = DataConfig.User.LadderTournament.Seasons.FindSeason(e.Timestamp.ToUtcTime());
            if (seasonTemplate == null)
                return;
            LadderTournamentSnapshot.Season season = EnsureSeason(seasonTemplate.Id);
            // Bronze0 resets the cups but leaves BestTier untouched.
            if (e.Tier == LadderTier.Bronze0)
            {
                season.Tier = e.Tier;
                season.TotalCups = 0;
            }
            else
            {
                LadderTournamentConfig.TierTemplate tier = DataConfig.User.LadderTournament.Tiers.FindElement(e.Tier);
                season.Tier = e.Tier;
                // The cups in the event are relative to the tier's base total; for example, a base
                // of 30 with 5 cups gives 35.
                season.TotalCups = tier.TotalCups + e.Cups;
                if (e.Tier > season.BestTier)
                    season.BestTier = e.Tier;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates the list and the season entry on first use, so the caller always gets a record
        /// it can write to.
        /// </summary>
        private LadderTournamentSnapshot.Season EnsureSeason(uint seasonId)
        {
            if (State.Seasons == null)
                State.Seasons = new List<LadderTournamentSnapshot.Season>();

            LadderTournamentSnapshot.Season season = State.Seasons.Find(s => s.Id == seasonId);
            if (season == null)
            {
                season = new LadderTournamentSnapshot.Season { Id = seasonId };
                State.Seasons.Add(season);
            }
            return season;
        }
        /// <summary>
        /// Returns null instead of creating anything, either when no season has been recorded yet
        /// or when the list itself is still null.
        /// </summary>
        public LadderTournamentSnapshot.Season FindSeason(uint seasonId)
        {
            if (State.Seasons == null)
                return null;
            return State.Seasons.Find(s => s.Id == seasonId);
        }
        #endregion

        #region MatchContext Overrides
        /// <summary>
        /// The steps run in a fixed order. CompleteLadderBattle sets e.LadderBattleCompleted, which
        /// the ranking and mission steps read. IncreaseExpGoldReward sets e.ExpIncreased, whose
        /// level the mission reset needs.
        /// </summary>
        protected internal override void CompleteLobbyBattle(LobbyBattleCompletedEvent e, BattleSnapshot.Battle battle, Battle.GameResult.Player localPlayer, Battle.GameResult result)
        {
            // Call the base method
            base.CompleteLobbyBattle(e, battle, localPlayer, result);

            // Calculate rank by PlayerScore
            uint rank = (uint)(result.Players.Count(p => p.PlayerScore > localPlayer.PlayerScore) + 1);

            // Rank is one more than the number of players with a strictly higher score, so tied
            // players share a rank. For example, with scores 80, 80, 50 and 30, both players on 80
            // are rank 1 and the player on 50 is rank 3.
            Battle.GameResult.Team teamScore = result.GetTeam(localPlayer.TeamId);
            bool isWinner = teamScore.Result == global::Brivabex.Protocol.Battle.GameResultType.Win;

            // Handle ladder battle
            CompleteLadderBattle(e, rank, teamScore);

            // Increase experience and gold rewards
            IncreaseExpGoldReward(e, localPlayer, rank, isWinner);

            // Update world ranking scores
            UpdateRankingScores(e, rank);

            // Update every day mission
            UpdateEveryDayMission(e, localPlayer, rank, isWinner, result);
        }

        private void CompleteLadderBattle(LobbyBattleCompletedEvent e, uint rank, Battle.GameResult.Team teamScore)
        {
            // If no season covers the battle time, the event returns before it is attached to e.
            // Later steps then see no ladder result, so they skip cup rankings and cup missions.
            LadderBattleCompletedEvent evt = User.CreateEvent<LadderBattleCompletedEvent>();
            LadderTournamentConfig.SeasonTemplate season = DataConfig.User.LadderTournament.Seasons.FindSeason(e.Timestamp.ToUtcTime());
            if (season == null)
            {
                evt.R = LadderBattleCompletedEvent.Result.SeasonNotExist;
                return;
            }
            evt.SeasonId = season.Id;

            // Update Tier and Cups
            UpdateTierCups(evt, rank, teamScore, FindSeason(evt.SeasonId));

            // Increase item, if any
            if (teamScore.Result == global::Brivabex.Protocol.Battle.GameResultType.Win)
            {
                // The reward uses the tier reached after the cup change. Rewards is indexed by
                // rank minus one, so rank 1 reads Rewards[0].
                LadderTournamentConfig.TierTemplate tier = DataConfig.User.LadderTournament.Tiers.FindElement(evt.Tier);
                ItemFallList rewards = DataConfig.UserItems.ItemFallLists.FindElement(tier.Rewards[(int)rank - 1]);
                evt.ItemIncreased = Package.IncreaseRandomItems(rewards);
            }

            e.LadderBattleCompleted = evt;
        }

        /// <summary>
        /// Seeds the event from the stored season, or from Bronze0 with zero cups when there is
        /// none, then applies a signed cup change.
        /// </summary>
        private void UpdateTierCups(LadderBattleCompletedEvent e, uint rank, Battle.GameResult.Team teamScore, LadderTournamentSnapshot.Season season)
        {
            e.Tier = season?.Tier ?? LadderTier.Bronze0;
            e.CupsAfterChanged = season?.TotalCups ?? 0;
            e.BestTier = season?.BestTier ?? e.Tier;
            // At Bronze0 only a win changes cups, using the first tier template. Losses and ties
            // leave cups as they are.
            if (e.Tier == LadderTier.Bronze0)
            {
                if (teamScore.Result == global::Brivabex.Protocol.Battle.GameResultType.Win)
                {
                    LadderTournamentConfig.TierTemplate tier = DataConfig.User.LadderTournament.Tiers.Tiers[0];
                    e.CupsChanged = tier.CalculateCupChanges(true, rank);
                }
            }
            else
            {
                // Above Bronze0 a win or a loss moves cups, and a tie changes nothing.
                if (teamScore.Result != global::Brivabex.Protocol.Battle.GameResultType.Tie)
                {
                    LadderTournamentConfig.TierTemplate tier = DataConfig.User.LadderTournament.Tiers.FindElement(e.Tier);
                    e.CupsChanged = tier.CalculateCupChanges(teamScore.Result == global::Brivabex.Protocol.Battle.GameResultType.Win, rank);
                }
            }

            // When the change is zero, tier and totals stay as copied from the snapshot. Otherwise
            // the total is clamped to 0..MaxTotalCups, so 10 cups minus 15 gives 0, and the tier
            // is then derived from that total.
            if (e.CupsChanged != 0)
            {
                e.CupsAfterChanged = (uint)MathUtils.Clamp((int)e.CupsAfterChanged + e.CupsChanged, 0, (int)DataConfig.User.LadderTournament.Tiers.MaxTotalCups);
                e.Tier = DataConfig.User.LadderTournament.Tiers.CalculateTier(e.CupsAfterChanged);
                if (e.Tier > e.BestTier)
                    e.BestTier = e.Tier;
            }
        }

        /// <summary>
        /// Experience and gold are each the base reward plus an optional rank bonus plus an
        /// optional winner bonus. v1 and v2 are reused for both bonuses and only added when the
        /// matching calculation returns true.
        /// </summary>
        private void IncreaseExpGoldReward(LobbyBattleCompletedEvent e, Battle.GameResult.Player localPlayer, uint rank, bool isWinner)
        {
            uint expReward;
            uint goldReward;
            DataConfig.User.LadderTournament.CalculateBaseReward(localPlayer.PlayerScore, out expReward, out goldReward);
            uint v1;
            uint v2;
            if (DataConfig.User.LadderTournament.CalculateRankReward(localPlayer.PlayerScore, rank, out v1, out v2))
            {
                expReward += v1;
                goldReward += v2;
            }
            if (DataConfig.User.LadderTournament.CalculateWinnerReward(localPlayer.PlayerScore, isWinner, out v1, out v2))
            {
                expReward += v1;
                goldReward += v2;
            }
            e.CurrencyIncreased = User.Player.Gold.Increase(goldReward);
            e.ExpIncreased = User.Player.IncreaseExp(expReward);
        }

        private void UpdateRankingScores(LobbyBattleCompletedEvent e, uint rank)
        {
            // Replaces any earlier scores. Ranking templates with no active ranking at the battle
            // time are skipped.
            e.WorldScores = new List<WorldScore>();
            DateTime time = e.Timestamp.ToUtcTime();
            foreach (var rankingsTemplate in DataConfig.User.Rankings.LadderRankings)
            {
                var rankingsUid = rankingsTemplate.GetRankingsUid(time, true);
                if (rankingsUid == null)
                    continue;

                switch (rankingsTemplate.RankingType)
                {
                    case global::Brivabex.Protocol.Rankings.WorldRankingType.LadderCups:
                        // The cup ranking receives the signed change, so losses lower the score.
                        // The champion ranking only counts first-place finishes.
                        if (e.LadderBattleCompleted != null && e.LadderBattleCompleted.CupsChanged != 0)
                            e.WorldScores.Add(new WorldScore(rankingsUid, e.LadderBattleCompleted.CupsChanged));
                        break;
                    case global::Brivabex.Protocol.Rankings.WorldRankingType.ChampionCount:
                        if (rank == 1)
                            e.WorldScores.Add(new WorldScore(rankingsUid, 1));
                        break;
                }
            }
        }

        private void UpdateEveryDayMission(LobbyBattleCompletedEvent e, Battle.GameResult.Player localPlayer, uint rank, bool isWinner, Battle.GameResult result)
        {
            // Resets daily missions at the level reached after this battle's experience, so
            // e.ExpIncreased must already be set.
            e.EveryDayMissionReset = Missions.ResetEveryDayMission(new ResetEveryDayMission { Level = e.ExpIncreased.LevelAfterIncreased }, false);

            var collection = new List<EveryDayMissionIncreasedEvent>();
            // Each counter helper can return null, and null results are skipped.
            EveryDayMissionIncreasedEvent mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.PlayLadderCount, 1); if (mission != null) collection.Add(mission);
            mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.GamePoint, localPlayer.PlayerScore); if (mission != null) collection.Add(mission);
            if (isWinner)
            {
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.LadderWinCount, 1); if (mission != null) collection.Add(mission);
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.WinnerCount, 1); if (mission != null) collection.Add(mission);
            }
            if (localPlayer.CharacterRole == global::Brivabex.Protocol.Characters.CharacterRole.Cat)
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.CatLadderCount, 1);
            else
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.MouseLadderCount, 1);
            if (mission != null)
                collection.Add(mission);
            // Only positive cup changes count toward the cups counter.
            if (e.LadderBattleCompleted != null && e.LadderBattleCompleted.CupsChanged > 0)
            {
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.Cups, (uint)e.LadderBattleCompleted.CupsChanged); if (mission != null) collection.Add(mission);
            }

            // Counts the battle as played with a friend when any other player is a contact who is
            // both followed and following.
            bool hasFollowing = result.Players.Where(p => (p.UserId != localPlayer.UserId) && Contacts.FindContact(p.UserId, c => c.IsFollowing && c.IsFollowed) != null).Any();
            if (hasFollowing)
            {
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.WithFriendLadderCount, 1); if (mission != null) collection.Add(mission);
            }

            if (rank == 1)
            {
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.TopOneCount, 1); if (mission != null) collection.Add(mission);
            }
            // Rank 1 also meets this check, so a winner advances both the top-one and top-two
            // counters.
            if (rank <= 2)
            {
                mission = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.TopTwoCount, 1); if (mission != null) collection.Add(mission);
            }

            if (collection.Count != 0)
            {
                // Adds to any existing list instead of replacing it.
                if (e.EveryDayMissionIncreaseds == null)
                    e.EveryDayMissionIncreaseds = new List<EveryDayMissionIncreasedEvent>();
                e.EveryDayMissionIncreaseds.AddRange(collection);
            }
        }
        #endregion

        #region Properties
        public LadderTournamentSnapshot.Season CurrentSeason
        {
            get
            {
                // The season is chosen by current server time. The result is null if no season is
                // active or the user has no record for it yet.
                LadderTournamentConfig.SeasonTemplate season = DataConfig.User.LadderTournament.Seasons.FindSeason(ServerTimeHelper.UtcNow);
                if (season == null)
                    return null;
                return FindSeason(season.Id);
            }
        }

        /// <summary>
        /// This may be null until EnsureSeason first creates the list.
        /// </summary>
        public IEnumerable<LadderTournamentSnapshot.Season> Seasons => State.Seasons;
        #endregion
    }
}
