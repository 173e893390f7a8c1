/*
 * Defines the event reporting a daily mission being set: a result and an optional mission entry
 * that is null until assigned.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class EveryDayMissionSetEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are explicit, so reordering the members keeps each member's number.
        /// </summary>
        public enum Result
        {
            Ok = 0,
            InvalidGroupId = 1,
            InvalidLevel = 2,
            InvalidSlot = 3,
            MaxMissionCount = 4,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public MissionSnapshot.Mission Mission;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public EveryDayMissionSetEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
