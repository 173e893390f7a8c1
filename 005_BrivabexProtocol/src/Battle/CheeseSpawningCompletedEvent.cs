/*
 * Event payload whose only field, the lamp entity ID, is optional and stays null when omitted.
 */
using FastBuff;
using ProtoSharp;


namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawningCompletedEvent : Event.IArgs
{
    /// <summary>
    /// 如果走的路径动画，会代表灯笼的实体编号
    /// </summary>
    [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
    public uint? LampEntityId;
}
