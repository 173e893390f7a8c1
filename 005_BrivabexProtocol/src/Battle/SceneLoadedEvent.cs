/*
 * Empty event payload, applied on the server when the scene starts.
 */
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class SceneLoadedEvent : Event.IArgs { }
}
