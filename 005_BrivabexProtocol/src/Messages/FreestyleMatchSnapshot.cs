/*
 * Adds no fields and carries only the lobby game results inherited from MatchSnapshot.
 */
namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class FreestyleMatchSnapshot : MatchSnapshot
    {
    }
}
