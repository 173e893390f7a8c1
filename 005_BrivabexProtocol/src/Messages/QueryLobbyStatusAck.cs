/*
 * Reply to a lobby status query with a result, the average player level and average ladder cups,
 * an application count, and the largest cup and level differences. The count is a uint; the other
 * figures are floats.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class QueryLobbyStatusAck : Message
    {
        public enum Result
        {
            Ok,
            LobbyNotExist,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public float AveragePlayerLevel;
        
        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public float AverageLadderCups;

        [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        public uint ApplicationCount;

        [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public float MaxLadderCupsDifference;
        
        [ProtoSharp.ProtoField(6), FastBuff.FbField(6)]
        public float MaxPlayerLevelDifference;
    }
}
