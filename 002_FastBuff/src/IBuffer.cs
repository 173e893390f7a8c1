/*
 * Read-only view of a byte region: array, start offset and used length.
 */
namespace FastBuff
{
    public interface IBuffer
    {
        byte[] Data
        {
            get;
        }

        int Offset
        {
            get;
        }

        int Size
        {
            get;
        }
    }
}
