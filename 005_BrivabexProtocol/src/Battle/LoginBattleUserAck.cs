/*
 * Reply to a battle login: the Result code R, plus an optional SceneSettings and an optional
 * ServerTime. ServerTime is a nullable uint, so an absent value differs from 0.
 */
using ProtoSharp;
using Dvm;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 登录Battle服务器响应
    /// </summary>
    [ProtoMessage, FbMessage]
    public class LoginBattleUserAck : Message
    {
        /// <summary>
        /// Members take implicit values starting at Ok = 0, so inserting a member anywhere but the
        /// end renumbers the ones after it.
        /// </summary>
        public enum Result
        {
            Ok,

            /// <summary>
            /// 令牌无效
            /// </summary>
            InvalidToken,

            /// <summary>
            /// 连接失败
            /// </summary>
            ConnectionFailed,

            /// <summary>
            /// 用户ID无效
            /// </summary>
            InvalidUserId,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public BattleSceneSettings SceneSettings;
        /// <summary>
        /// 当前服务器时间（毫秒）
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public uint? ServerTime;

        protected override Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Message.MetaInfo s_metaInfo = null;
    }
}
