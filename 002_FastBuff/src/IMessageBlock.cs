/*
 * A buffer that also carries a numeric message identifier.
 */
namespace FastBuff
{
    public interface IMessageBlock : IBuffer
    {
        uint Id
        {
            get;
        }
    }
}
