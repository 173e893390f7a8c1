/*
 * Declares the battle messages for choosing a character and the character manager's state. Each
 * field carries a ProtoField and an FbField attribute with the same number, so one class serves
 * both encodings. The snapshot implements ComponentSnapshot.IArgs, the choose, ready and rune page
 * types implement Command.IArgs, and the spawned, AI, chosen and rune types implement Event.IArgs.
 */
namespace Brivabex.Protocol.Battle
{
    using FastBuff;
    using ProtoSharp;

    /// <summary>
    /// State of one character manager: the character entity id, whether AI is enabled, the chosen
    /// character and skin template ids, and the selected rune page index.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CharacterManagerSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint CharacterEntityId;

        [ProtoField(2)]
        [FbField(2)]
        public bool CharacterAIEnabled;

        [ProtoField(3)]
        [FbField(3)]
        public string CharacterTemplateId;

        [ProtoField(4)]
        [FbField(4)]
        public string SkinTemplateId;

        [ProtoField(5)]
        [FbField(5)]
        public uint RunePageIndex;
    }

    /// <summary>
    /// 选择英雄。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ChooseCharacterCommand : Command.IArgs
    {
        /// <summary>
        /// 英雄模板标识。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public string CharacterTemplateId;

        /// <summary>
        /// 皮肤模板名。
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public string SkinTemplateId;

        /// <summary>
        /// 确认选择。
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public bool IsSubmit;
    }

    /// <summary>
    /// 玩家准备。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class PlayerReadyCommand : Command.IArgs
    {

    }

    /// <summary>
    /// Carries only the rune page index. The same index appears as field 5 of the snapshot and as
    /// field 1 of RuneChosenEvent.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ChooseRunePageCommand : Command.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint RunePageIndex;
    }

    [ProtoMessage]
    [FbMessage]
    public class CharacterSpawnedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint CharacterEntityId;
    }

    /// <summary>
    /// Neither AI event has fields, so the event type alone tells the receiver whether AI was
    /// switched on or off.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CharacterAIEnabledEvent : Event.IArgs
    {

    }

    [ProtoMessage]
    [FbMessage]
    public class CharacterAIDisabledEvent : Event.IArgs
    {

    }

    /// <summary>
    /// Uses the same field numbers, 1 and 2, as ChooseCharacterCommand for the character and skin
    /// template ids, but has no submit flag.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CharacterChosenEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public string CharacterTemplateId;

        [ProtoField(2)]
        [FbField(2)]
        public string SkinTemplateId;
    }

    [ProtoMessage]
    [FbMessage]
    public class RuneChosenEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint RunePageIndex;
    }
}
