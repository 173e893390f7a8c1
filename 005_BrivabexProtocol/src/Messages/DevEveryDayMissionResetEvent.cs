/*
 * Defines a result-less event carrying an array of mission entries. The array is optional for
 * ProtoSharp, required for FastBuff, and null until set.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class DevEveryDayMissionResetEvent : Brivabex.Protocol.EventSourcing.Event
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Required)]
        public MissionSnapshot.Mission[] Missions;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public DevEveryDayMissionResetEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
