/*
 * Defines the two command payloads a trampolinist sends: a jump toward a 2D destination, and an
 * aim abort that carries no data.
 */
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class TrampolinistJumpCommand : Command.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public Vector2D Destination;
    }

    [ProtoMessage]
    [FbMessage]
    public class AbortTrampolineAimCommand : Command.IArgs
    {
    }
}
