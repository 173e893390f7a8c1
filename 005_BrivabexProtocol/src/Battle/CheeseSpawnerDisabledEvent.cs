/*
 * Event payload with one flag, AutoEnable, which defaults to true when constructed.
 */
using FastBuff;
using ProtoSharp;


namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawnerDisabledEvent : Event.IArgs
{
    /// <summary>
    /// 在奶酪消耗完毕或提前离开后是否自动开始重新生成
    /// </summary>
    [ProtoField(1), FbField(1)]
    public bool AutoEnable = true;
}
