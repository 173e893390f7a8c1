using ProtoSharp;

namespace Brivabex.Protocol.Chat
{
    [ProtoMessage(TrimMissingTail = true)]
    partial class ChatRoomUid
    {
    }
}
