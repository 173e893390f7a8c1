/*
 * Skill state after landing; once simulator time passes StopTime, ClimbOverWall grants the
 * acceleration buff and starts cooldown.
 */
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class ClimbedOverWallSnapshot : SkillSnapshot
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }
}
