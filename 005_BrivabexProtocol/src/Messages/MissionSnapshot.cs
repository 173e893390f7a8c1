/*
 * Holds a user's daily mission state: the next daily reset time, a refresh count, and three
 * mission lists for in-progress, completed and refreshed missions. Each mission records a group
 * id, level, slot and count.
 */
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class MissionSnapshot : UserSnapshot.GameplaySnapshot
    {
        /// <summary>
        /// Nullable; null means no reset time is set.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public long? NextEveryDayResetTime;

        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint RefreshCount;

        /// <summary>
        /// The three lists are not initialized and stay null until assigned or deserialized.
        /// </summary>
        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public List<Mission> EveryDayProcessMissions;

        [ProtoSharp.ProtoField(5)]
        [FastBuff.FbField(5)]
        public List<Mission> EveryDayCompletedMissions;

        [ProtoSharp.ProtoField(6)]
        [FastBuff.FbField(6)]
        public List<Mission> EveryDayRefreshedMissions;

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Mission
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public string GroupId;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public uint Level;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public uint Slot;

            [ProtoSharp.ProtoField(4)]
            [FastBuff.FbField(4)]
            public uint Count;
        }
    }
}
