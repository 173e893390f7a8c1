/*
 * Sends a list of daily missions as an event with no result code; the list field is optional and,
 * as a reference, may be null.
 */
using Brivabex.Protocol.EventSourcing;
using Dvm;
using ProtoSharp;
using System.Collections.Generic;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class EveryDayMissionIncreasedEvent : Event
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public List<MissionSnapshot.Mission> Missions;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
