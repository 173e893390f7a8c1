namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Marks a request that only development builds send, such as unlocking every character.
    /// </summary>
    public interface IDevelopmentMessage
    {
    }
}
