/*
 * Holds the serialized State snapshots of PickableItem. Releasing inherits Picked, so it carries
 * PickerEntityId and passes any check for a picked snapshot; its own StopTime is optional and may
 * be null. Used keeps the picker id so Picker still resolves after use. Idle has no fields.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemIdleSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemPickedSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 捡取物品者实例标识符。
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint PickerEntityId;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemReleasingSnapshot : PickableItemPickedSnapshot
    {
        /// <summary>
        /// 休眠时间戳。
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemUsedSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 使用物品者实例标识符。
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint PickerEntityId;
    }
}
