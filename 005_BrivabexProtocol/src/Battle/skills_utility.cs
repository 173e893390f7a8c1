/*
 * Qte contracts: an operator exposes its provider and a nullable progress, and a provider exposes
 * its QteTemplate and an untyped context.
 */
namespace Brivabex.Protocol.Battle {
public interface IQteOperator
{
    IQteProvider Provider
    {
        get;
    }

    float? Progress
    {
        get;
    }
}
}
namespace Brivabex.Protocol.Battle {
public interface IQteProvider
{
    QteTemplate Template
    {
        get;
    }

    object Context
    {
        get;
    }
}
}
