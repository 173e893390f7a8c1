/*
 * Reply to a battle reconnect: the Result code R, an optional nullable ServerTime and an optional
 * list of DeltaSyncFrames. Both optional fields are marked so in the ProtoSharp and FastBuff
 * attributes.
 */
using ProtoSharp;
using Dvm;
using System.Collections.Generic;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 登录Battle服务器响应
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ReloginBattleUserAck : Message
    {
        /// <summary>
        /// Values 0 to 3 match the members of LoginBattleUserAck.Result in order; only this enum
        /// adds InvalidLastSyncFrameTime, appended as 4.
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

            InvalidLastSyncFrameTime,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// 当前服务器时间（毫秒）
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public uint? ServerTime;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public List<DeltaSyncFrame> DeltaSyncFrames;

        protected override Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Message.MetaInfo s_metaInfo = null;
    }
}
