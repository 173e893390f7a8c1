/*
 * Event recording the outcome of creating a lobby application: a result code, the applicant's user
 * id, the users covered, the lobby id and the application id. Every field carries the same number
 * in both serializer attributes.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyApplicationCreatedEvent : Event
    {
        /// <summary>
        /// Ok is the first member, so it is also the default value of R when nothing sets it.
        /// </summary>
        public enum Result
        {
            Ok,
            InvalidBattleTeamPref,
            InvalidBattleCharacterPref,
            CreateLobbyApplicationFailure,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;
        
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;
        
        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong UserId;

        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public LobbySnapshot.User[] Users;
        
        [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        public LobbyUid LobbyUid;

        [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public ulong ApplicationId;
    }
}
