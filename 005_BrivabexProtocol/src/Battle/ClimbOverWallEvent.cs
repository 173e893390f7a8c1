/*
 * Serializable event payloads for the climb phases. ClimbingOverWallStartedEvent carries the
 * absolute simulator times that end the rise, move and whole climb, plus the input direction and
 * the landing point. The two empty events only mark the start of the move and drop phases, and
 * ClimbedOverWallEvent carries when the landed state ends.
 */
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class ClimbingOverWallStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
        
        [ProtoField(2), FbField(2)]
        public uint HighestStopTime;
        
        [ProtoField(3), FbField(3)]
        public uint MoveStopTime;

        [ProtoField(4), FbField(4)]
        public Vector2D Direction;
        
        [ProtoField(5), FbField(5)]
        public Vector2D TagetPosition;
    }
    
    [ProtoMessage, FbMessage]
    public class ClimbingOverWallMoveStartedEvent : Event.IArgs
    {
        
    }

    [ProtoMessage, FbMessage]
    public class ClimbingOverWallDropStartedEvent : Event.IArgs
    {
        
    }

    [ProtoMessage, FbMessage]
    public class ClimbedOverWallEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }
}
