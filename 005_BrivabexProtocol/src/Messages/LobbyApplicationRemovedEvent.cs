/*
 * Event recording an attempt to remove a lobby application by id, with a result that separates
 * success from an id matching no application.
 */
using Brivabex.Protocol.EventSourcing;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyApplicationRemovedEvent : Event
    {
        public enum Result
        {
            Ok,
            ApplicationNotExist,
        }
        
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;
        
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;
        
        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong ApplicationId;
    }

}
