/*
 * Keeps the simulator time after which Poison removes its entity; RemainingTime is measured
 * against it.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PoisonSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 结束时间。
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }
}
