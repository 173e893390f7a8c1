/*
 * Read-only view of an amount of one currency type.
 */
using Brivabex.Protocol.Messages; 

namespace Brivabex.Protocol.DataAdapters {
public interface ICurrency
{
    CurrencyType Type
    {
        get;
    }

    uint Amount
    {
        get;
    }
}
}
