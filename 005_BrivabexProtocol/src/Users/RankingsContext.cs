/*
 * Decides whether a user may claim the best-player ranking reward, and records the outcome through
 * event sourcing. AcquireBestPlayerReward reads only configuration and the snapshot, and returns a
 * BestPlayerRewardAcquiredEvent with a result code. The currency and item increases it prepares
 * take effect later, when OnApplyEvent routes the event to OnBestPlayerRewardAcquiredEvent.
 * Without a world-ranking answer the method returns Ok carrying only the rankings uid; with an
 * answer it checks the player's placement and prepares the rewards.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Users
{
    using Brivabex.Protocol.Messages;
    using Brivabex.Protocol.Utils;
    using Brivabex.Protocol.EventSourcing;
    using Brivabex.Protocol.Rankings;



    public sealed class RankingsContext : GameplayContext<RankingsSnapshot>
    {
        internal RankingsContext(UserEntity user, RankingsSnapshot snapshot) : base(user, snapshot) { }


        /// <summary>
        /// 服务器使用--领取最佳选手奖励
        /// </summary>
        public BestPlayerRewardAcquiredEvent AcquireBestPlayerReward(AcquireBestPlayerReward request, QueryWorldRankingAck ack = null)
        {
            // The event is created first because its Timestamp, converted to UTC, decides which
            // round is checked; every exit returns this same event with R set.
            var e = User.CreateEvent<BestPlayerRewardAcquiredEvent>();
            
            var date = ServerTimeHelper.ToUtcTime(e.Timestamp);
            // A round that is still current cannot be claimed, so only a finished round gets past
            // this check.
            var round = DataConfig.User.Rankings.BestPlayerRankings.FindCurrentRound(date);
            if (round != null)
            {
                e.R = BestPlayerRewardAcquiredEvent.Result.RoundNotComplete;
                return e;
            }

            var uid = DataConfig.User.Rankings.BestPlayerRankings.GetRankingsUid(date, false);
            // The last stored ranking is the most recent claim, and a matching uid means this
            // round was already handled. For example, a stored ranking of 2 with a configured
            // reward gives AlreadyAcquiredReward, while a ranking of 7 with no reward entry gives
            // NotInTopThree.
            var existingPlayerRanking = State.BestPlayerRankings?[State.BestPlayerRankings.Count - 1];
            if (existingPlayerRanking?.RankingsUid == uid)
            {
                if (DataConfig.User.Rankings.BestPlayerRankings.FindReward(existingPlayerRanking.Ranking) != null)
                    e.R = BestPlayerRewardAcquiredEvent.Result.AlreadyAcquiredReward;
                else
                    e.R = BestPlayerRewardAcquiredEvent.Result.NotInTopThree;
                return e;
            }
            
            
            // A null ack is the first step: the event returns Ok with RankingId so the world
            // ranking for that uid can be queried and the call repeated with the answer.
            if(ack != null)
            {
                if (ack.R == QueryWorldRankingAck.Result.Ok)
                {
                    var playerRanking = ack.PlayerRankings.FirstOrDefault();
                    // A missing entry or a ranking of 0 means the player took no part in this
                    // round.
                    if (playerRanking == null || playerRanking.Ranking == (uint)0)
                    {
                        e.R = BestPlayerRewardAcquiredEvent.Result.NotPlayBestPlayer;
                        return e;
                    }

                    // A ranking that is not final is reported the same way as an unfinished round.
                    if (!playerRanking.IsFinalVersion.Value)
                    {
                        e.R = BestPlayerRewardAcquiredEvent.Result.RoundNotComplete;
                        return e;
                    }
                    
                    // PlayerRanking is set before the reward lookup, so a NotInTopThree result
                    // still carries it and the handler stores it. Later calls then stop at the uid
                    // check above.
                    e.PlayerRanking = playerRanking;
                    var bestPlayerRewardConfig = DataConfig.User.Rankings.BestPlayerRankings.FindReward(playerRanking.Ranking);
                    if (bestPlayerRewardConfig == null)
                    {
                        e.R = BestPlayerRewardAcquiredEvent.Result.NotInTopThree;
                        return e;
                    }
                    
                    // Each configured currency becomes an increase event; null Increase results
                    // are dropped, so the array may be shorter than the configured list.
                    if (bestPlayerRewardConfig.Currencies != null)
                        e.CurrenciesIncreased = bestPlayerRewardConfig.Currencies
                            .Select(c => new {Reward = c, Increased = User.GetCurrencyProperty(c.Id).Increase(c.Amount)})
                            .Where(a => a.Increased != null)
                            .Select(a => a.Increased)
                            .ToArray();

                    if (bestPlayerRewardConfig.Items != null)
                        e.ItemsIncreased = bestPlayerRewardConfig.Items.Select(i => User.Package.IncreaseItem(new ItemProps() {Id = i.Id, Amount = i.Amount})).ToArray();
                }
                else
                {
                    e.R = BestPlayerRewardAcquiredEvent.Result.QueryWorldRankingFailure;
                    return e;
                }
            }
            else
            {
                e.RankingId = uid;
            }
            
            e.R = BestPlayerRewardAcquiredEvent.Result.Ok;
            return e;
        }

        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case BestPlayerRewardAcquiredEvent e:
                {
                    OnBestPlayerRewardAcquiredEvent(e);
                    break;
                }
            }
        }

        /// <summary>
        /// 客户端帮服务器记录,一定要校验成功的包,才存储
        /// </summary>
        private void OnBestPlayerRewardAcquiredEvent(BestPlayerRewardAcquiredEvent e)
        {
            // Only Ok and NotInTopThree change state; NotInTopThree is kept so the ranking is
            // recorded even though no rewards are attached.
            if(e.R != BestPlayerRewardAcquiredEvent.Result.Ok && e.R != BestPlayerRewardAcquiredEvent.Result.NotInTopThree)
                return;
            
            if (e.PlayerRanking != null)
            {
                // The list is created on the first recorded ranking.
                if (State.BestPlayerRankings == null)
                    State.BestPlayerRankings = new List<PlayerRanking>();
                State.BestPlayerRankings.Add(e.PlayerRanking);
            }

            if (e.CurrenciesIncreased != null)
            {
                // Currency events go through User.ApplyEvent, while item events go straight to the
                // package handler.
                foreach (var c in e.CurrenciesIncreased)
                    User.ApplyEvent(c);
            }

            if (e.ItemsIncreased != null)
            {
                foreach (var i in e.ItemsIncreased)
                    User.Package.OnApplyEvent(i);
            }
        }
    }
}
