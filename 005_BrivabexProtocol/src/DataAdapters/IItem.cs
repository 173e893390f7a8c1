/*
 * Read-only view of an item: its string id, amount and value after the change.
 */
namespace Brivabex.Protocol.DataAdapters {
public interface IItem
{
    string Id
    {
        get;
    }

    uint Amount
    {
        get;
    }

    uint ValueAfterChanged
    {
        get;
    }
}
}
