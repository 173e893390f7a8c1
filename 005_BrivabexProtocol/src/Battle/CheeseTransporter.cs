/*
 * Defines the serialized state and the abort command of a cheese-transporting component. A base
 * snapshot holds the transport blocking count. It is subclassed by a not-transporting state, with
 * an optional vehicle hold timer, target cheese and last transport time, and by a transporting
 * state that records the carried cheese id.
 */
using Brivabex.Protocol.Battle;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class CheeseTransporterSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public ChangableBooleanProperty CanTransportCheese; // 搬运奶酪被阻止计数，角色可以运输奶酪当且仅当阻止计数为0
    }

    [ProtoMessage]
    [FbMessage]
    public class NotTransportingCheeseSnapshot : CheeseTransporterSnapshot
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopHoldTime; // 倒车入库计时。如果主控有机械座驾，角色要在机械座驾处于倒车状态时才能搬运奶酪，倒车入库计时用于服务器判断倒车入库是否已经达到判定搬运奶酪条件

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public uint? CheeseEntityId; // 被服务器提示可以搬运的奶酪实体编号

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public uint? LastCheeseTransportTime; // 上次搬运这颗奶酪的时间，可以用来计算下次搬运这颗奶酪的时间
    }

    /// <summary>
    /// Both states derive from the same base, so the CanTransportCheese field exists whichever
    /// state is current.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TransportingCheeseSnapshot : CheeseTransporterSnapshot
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint CheeseEntityId; // 正在搬运的奶酪实体编号
    }

    /// <summary>
    /// Has no fields; receiving the command is itself the request to abort.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class AbortTransportingCheeseCommand : Command.IArgs
    {
    }
}
