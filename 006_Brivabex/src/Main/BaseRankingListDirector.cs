/*
 * Gives ranking-list directors two coroutines. One fetches a top world ranking list, resolves the
 * player details for each ranked user, and passes them to a callback together with the local
 * player's own rank. The other looks up one user and opens a player-info view. Both first wait
 * until the user reports no request in progress, then send a server request and a user view query,
 * passing this director as the coroutine creator.
 */
using UnityEngine;
using System.Collections;
using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.Users;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using Brivabex.Protocol;
using Brivabex.Protocol.DataAdapters;

namespace Brivabex.Main {
    /// <summary>
    /// Pairs one ranking entry with the player details resolved for that entry's user.
    /// </summary>
    class PlayerRankingData {
        public readonly PlayerRanking Ranking;
        public readonly IPlayerDetail Player;

        public PlayerRankingData(PlayerRanking ranking, IPlayerDetail player) {
            Ranking = ranking;
            Player = player;
        }
    }

    class BaseRankingListDirector : CoroutineDirector, CoroutineController.ICoroutineCreator {

        // 查询排行榜
        protected IEnumerator GetRankingList(
            WorldRankingType type, 
            WorldRankingTime time, 
            uint count, 
            Action<IEnumerable<PlayerRankingData>, PlayerRankingData, DateTime?, bool> OnQueryFinish) 
        {
            // 因为使用了一个数据进行本次请求存储，所以需要在此处检查是否有线程正在使用
            while(AppRuntime.User.Requesting) {
                yield return null;
            }
            var request = AppRuntime.User.QueryTopWorldRankings(type, time, count);
            yield return request;
            QueryTopWorldRankingsAck ack = (QueryTopWorldRankingsAck)request.ResponseMessage;

            // A single query fetches details for every ranked user ID, and rankings are then
            // matched to those details by UserId.
            UserViewQuery.WaitForQuery query = AppRuntime.User.UserViewQuery.Query(this, ack.PlayerRankings.Select(p=>p.UserId), true);
            yield return query;
            DateTime? updateTime = ack.WorldRankingTime == null ? null : (DateTime?)ServerTimeHelper.ToLocalTime(ack.WorldRankingTime.Value);
            // Select is lazy, so the query lookup runs when the callback enumerates the sequence,
            // not here.
            IEnumerable<PlayerRankingData> rankings = ack.PlayerRankings.Select((r) => {
                return new PlayerRankingData(r, query[r.UserId]);
            });

            // The local player's rank and score arrive as separate ack fields, so they are wrapped
            // in a new PlayerRanking.
            PlayerRanking selfData = new PlayerRanking();
            selfData.Ranking = ack.SelfRanking;
            selfData.Score = ack.SelfScore;
            // A missing IsFinalVersion is passed on as true.
            OnQueryFinish?.Invoke(rankings, new PlayerRankingData(selfData, AppRuntime.User.Entity.Player), updateTime, ack.IsFinalVersion ?? true);
        }

        // 查询玩家信息并显示
        protected IEnumerator GetPlayerInfo(ulong userId) {
            // 因为使用了一个数据进行本次请求存储，所以需要在此处检查是否有线程正在使用
            while(AppRuntime.User.Requesting) {
                yield return null;
            }
            var query = AppRuntime.User.UserViewQuery.Query(this, userId, true);
            yield return query;
            if(query.Result == QueryUserViewsAck.Result.Ok) {
                IPlayerDetail playerProps = query[userId];
                bool isSelf = playerProps.UserId == AppRuntime.User.Entity.Player.UserId;
                // The view is editable only when the looked-up user is the local player.
                yield return PlayerInfoDirector.Create(playerProps, isSelf ? PlayerInfoView.Style.Editable : PlayerInfoView.Style.ViewOnly);
            } else {
                string message = AppRuntime.StringTable[string.Format("QueryUserViewsAck.Result.{0}", query.Result)];
                yield return MessageBox.Show(message, PopupBox.Button.Ok);
            }
        }
    }
}
