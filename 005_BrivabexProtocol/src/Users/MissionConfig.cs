/*
 * Groups the mission rewards and the daily-mission settings into one config, whose Validate
 * requires both parts to be present.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;
namespace Brivabex.Protocol.Users {
    /// <summary>
    /// 任务配置
    /// </summary>
    [ProtoMessage, FbMessage]
    public class MissionConfig : IConfg {
        /// <summary>
        /// 奖励配置
        /// </summary>
        [ProtoField(1), FbField(1)]
        public RewardList Rewards;

        /// <summary>
        /// 每日任务配置
        /// </summary>
        [ProtoField(2), FbField(2)]
        public EveryDayMission EveryDayMission;

        public void Validate() {
            // Only presence is checked here; this method does not validate the contents of either
            // part.
            Rewards.ValidateNotNull("任务奖励 ");
            EveryDayMission.ValidateNotNull("每日任务");
        }
    }
}
