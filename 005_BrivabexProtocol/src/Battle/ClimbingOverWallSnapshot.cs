/*
 * Skill state during a climb, copied from ClimbingOverWallStartedEvent. ClimbOverWall clears the
 * two nullable times in place as the move and drop phases begin, and StopTime ends the climb.
 * TagetPosition is a collider-centre position.
 */
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class ClimbingOverWallSnapshot : SkillSnapshot
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
        
        /// <summary>
        /// 攀爬翻墙到达最高点的时间（如果是正常攀爬的情况下）,空表示已到达最高点
        /// </summary>
        [ProtoField(2), FbField(2)]
        public uint? HighestStopTime;
        
        /// <summary>
        /// 角色停止移动的时间,空表示移动已结束
        /// </summary>
        [ProtoField(3), FbField(3)]
        public uint? MoveStopTime;
        
        /// <summary>
        /// 目标点
        /// </summary>
        [ProtoField(4), FbField(4)]
        public Vector2D TagetPosition;
    }
}
