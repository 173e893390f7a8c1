/*
 * Defines the event reporting a location change: a result (Ok 0, InvalidLocation 1) and the
 * location string.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class LocationChangedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,

            InvalidLocation,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        /// <summary>
        /// It is optional for ProtoSharp but required for FastBuff, and null until set.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Required)]
        public string Location;

        protected override MetaInfo Meta { get { return s_metaInfo; } } 

        public LocationChangedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
