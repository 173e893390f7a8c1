/*
 * An empty serializable item template and a sealed item component that adds no behavior.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class AnywhereDoorTemplate : ItemTemplate
    {
    }

    /// <summary>
    /// 任意门
    /// </summary>
    public sealed class AnywhereDoor : ItemComponent
    {
    }
}
