/*
 * Reports a daily mission reset: a result code, where NoExpire is the only non-Ok case, and
 * optionally a level and an array of missions.
 */
using Brivabex.Protocol.EventSourcing;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class EveryDayMissionResetEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            NoExpire = 1,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// Nullable, so a missing level is distinct from level zero.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public UInt32? Level;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public MissionSnapshot.Mission[] Missions;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
