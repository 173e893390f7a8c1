using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 草丛隐匿
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class GrassHiderSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 草丛组Id
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? GrassGroupId;

        /// <summary>
        /// 隐匿准备结束时间
        /// </summary>
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? PrepareStopTime;

        /// <summary>
        /// 是否准备结束
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public bool IsPrepareCompleted;

        /// <summary>
        /// 是否正在隐匿
        /// </summary>
        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public bool IsHiding;
    }

    /// <summary>
    /// 进入草丛事件
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class GrassEnteredEvent : IArgs
    {
        /// <summary>
        /// 草丛组Id
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint GrassGroupId;
    }

    /// <summary>
    /// 离开草丛事件
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class GrassLeftEvent : IArgs
    {
    }

    /// <summary>
    /// 开始隐匿准备
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class GrassHidePreparingStartedEvent : IArgs
    {
        /// <summary>
        /// 停止时间
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    ///  开始隐匿
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class GrassHideStartedEvent : IArgs
    {
    }

    /// <summary>
    /// 停止隐匿
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class GrassHideStoppedEvent : IArgs
    {
    }
}
