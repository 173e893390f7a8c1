using System;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 命令。
    /// </summary>
    public sealed partial class Command
    {
        /// <summary>
        /// 命令参数。
        /// </summary>
        public interface IArgs
        {
        }

        /// <summary>
        /// 组件ID。
        /// </summary>
        public uint ComponentId { get; private set; }

        /// <summary>
        /// 序列号。
        /// </summary>
        public uint Sequence { get; private set; }

        /// <summary>
        /// 参数。
        /// </summary>
        public IArgs Args { get; private set; }

        /// <summary>
        /// 接收者。
        /// </summary>
        /// <remarks>只供服务端使用。</remarks>
        public Component Receiver { get; internal set; }

        /// <summary>
        /// 接收命令的用户ID。
        /// </summary>
        internal ulong UserId { get; set; }

        /// <summary>
        /// 实体ID。
        /// </summary>
        internal uint EntityId
        {
            // Clears the low five bits of the component ID to get its entity's ID. For example,
            // component 98 belongs to entity 96.
            get { return InstanceId.GetParentInstanceId(ComponentId); }
        }

        /// <summary>
        /// 初始化类<seealso cref="Command"/>的新实例。
        /// </summary>
        /// <param name="receiver">命令接收者。</param>
        /// <param name="sequence">命令执行序列号。</param>
        /// <param name="args">命令参数。</param>
        public Command(Component receiver, uint sequence, IArgs args)
        {
            // Both constructors reject null args. This one also requires a receiver and takes
            // ComponentId from it.
            Receiver = receiver ?? throw new ArgumentNullException("receiver");
            ComponentId = receiver.Id.Value;
            Sequence = sequence;
            Args = args ?? throw new ArgumentNullException("args");
        }

        /// <summary>
        /// 初始化类<seealso cref="Command"/>的新实例。
        /// </summary>
        /// <param name="componentId">命令接收者ID。</param>
        /// <param name="sequence">命令执行序列号。</param>
        /// <param name="args">命令参数。</param>
        public Command(uint componentId, uint sequence, IArgs args)
        {
            // Receiver stays null here. Only code in this assembly can set it later, through the
            // internal setter.
            ComponentId = componentId;
            Sequence = sequence;
            Args = args ?? throw new ArgumentNullException("args");
        }

        public override string ToString()
        {
            return Args != null ? string.Format("{0}-{1}", Args.GetType().Name, Sequence) : string.Format("{0}-{1}", GetType().Name, Sequence);
        }
    }
}
