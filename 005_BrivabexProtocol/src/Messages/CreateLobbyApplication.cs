/*
 * Request asking to create a lobby application for one user id, carrying the list of users that
 * the application covers.
 */
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class CreateLobbyApplication : Message
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public ulong UserId;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public LobbySnapshot.User[] Users;
    }
}
