using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 能量药水拾取
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionPickerSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 能量药水
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public List<EnergyPotion> EnergyPotions;

        /// <summary>
        /// 能量药水
        /// </summary>
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class EnergyPotion
        {
            /// <summary>
            /// 模板ID
            /// </summary>
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public string TemplateId;

            /// <summary>
            /// 能量值
            /// </summary>
            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public uint Energy;

            /// <summary>
            /// 数量
            /// </summary>
            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public uint Count;
        }

        /// <summary>
        /// 拾取数量
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint PickCount;

        /// <summary>
        /// 运输数量
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint TransportCount;
    }

    /// <summary>
    /// 能量药水已拾取事件
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionPickedEvent : IArgs
    {
        /// <summary>
        /// 能量药水实体ID
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint PotionEntityId;
    }

    /// <summary>
    /// 能量药水已丢弃事件
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionDroppedEvent : IArgs
    {
        /// <summary>
        /// 能量药水模板ID
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public string PotionTemplateId;

        /// <summary>
        /// 丢弃数
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint DropCount;
    }

    /// <summary>
    /// 能量药水已运输事件
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionTransportedEvent : IArgs
    {
        /// <summary>
        /// 能量药水模板ID
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public string PotionTemplateId;

        /// <summary>
        /// 运输数量
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint TransportCount;

        /// <summary>
        /// 奶酪灯实体ID
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint CheeseLampEntityId;
    }

    /// <summary>
    /// 能量药水总能量事件
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionTotalEnergyEvent : IArgs
    {
        /// <summary>
        /// 总能量
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint TotalEnergy;
    }
}
