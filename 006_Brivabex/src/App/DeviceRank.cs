/*
 * Declares three device ranks, High, Middle and Low, numbered 0–2.
 */
namespace Brivabex.App
{
    public enum DeviceRank
    {
        High,
        Middle,
        Low,
    }
}
