/*
 * Scene element template that adds no fields to its base.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle {
    [FbMessage]
    [ProtoMessage]
    public class WaypointTemplate : SceneElementTemplate {
    }
}
