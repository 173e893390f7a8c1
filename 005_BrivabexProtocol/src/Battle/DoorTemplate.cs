using System;
using Brivabex;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Door scene element. All ten fields are required on the wire, so a reader rejects any buffer
    /// that omits even one, including InitialOpen.
    /// </summary>
    public class DoorTemplate : SceneElementTemplate
    {
        public DoorTemplate()
        {
        }

        /// <summary>
        /// 门（贴图）朝向默认情况下是水平方向，这里指两端的朝向
        /// </summary>
        public Door.Direction Direction { get; set; }

        /// <summary>
        /// 自动开门延时，0为不自动开
        /// </summary>
        public uint AutoOpenDuration { get; set; }

        /// <summary>
        /// 自动关门延时，0为不自动关
        /// </summary>
        public uint AutoCloseDuration { get; set; }

        /// <summary>
        /// 开门时间
        /// </summary>
        public uint OpenLockDuration { get; set; }

        /// <summary>
        /// 关门时间
        /// </summary>
        public uint CloseLockDuration { get; set; }

        /// <summary>
        /// 触发角度，以门朝向为0度，从这个方向起点一边运动，另一边参照对称
        /// </summary>
        public uint MaxTriggerAngle { get; set; }

        /// <summary>
        /// 触发者距离门的做了距离
        /// </summary>
        public float TriggerSize { get; set; }

        /// <summary>
        /// 车被连续撞到两次会进入这个眩晕一段时间
        /// </summary>
        public string StunBuffTemplateId { get; set; }

        /// <summary>
        /// Required like the other durations, and written as four fixed bytes.
        /// </summary>
        public uint StunBuffDuration { get; set; }

        /// <summary>
        /// 开始时是靠门打开的状态，有些玩家需要知道的
        /// </summary>
        public bool InitialOpen { get; set; }
    }
}
