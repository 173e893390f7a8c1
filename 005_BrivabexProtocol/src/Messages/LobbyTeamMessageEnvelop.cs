/*
 * Wraps a message together with the id of the lobby team it concerns. Create stores the message's
 * BasicMessage form, not the message itself.
 */
using Brivabex.Protocol.LobbyTeams;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyTeamMessageEnvelop : Message
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public LobbyTeamUid LobbyTeamUid;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public BasicMessage Message;

        public static LobbyTeamMessageEnvelop Create(LobbyTeamUid lobbyTeamUid, Message message) => new LobbyTeamMessageEnvelop
        {
            LobbyTeamUid = lobbyTeamUid,
            Message = message.BasicMessage
        };

        /// <summary>
        /// Prints the type name, the team id and the inner message, as in
        /// LobbyTeamMessageEnvelop(team, Msg: message).
        /// </summary>
        public override string ToString() => $"{GetType().Name}({LobbyTeamUid}, Msg: {Message})";
    }

}
