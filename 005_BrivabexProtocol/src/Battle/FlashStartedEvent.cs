/*
 * A releasing-started event for the flash skill that also serializes the list of path points as
 * field 1.
 */
using System.Collections.Generic;
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class FlashStartedEvent : SkillReleasingStartedEvent
    {
        [ProtoField(1), FbField(1)]
        public List<Vector2D> Path;
    }
    
}
