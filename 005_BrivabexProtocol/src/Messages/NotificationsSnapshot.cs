/*
 * Gameplay snapshot carrying only the user's highest notification sequence number.
 */
namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class NotificationsSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public ulong MaxNotificationSequence;
    }
}
