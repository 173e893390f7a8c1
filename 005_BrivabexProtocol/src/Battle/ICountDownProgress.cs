/*
 * Exposes remaining and total durations as nullable unsigned values, either of which may be null.
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public interface ICountDownProgress
{
    System.Nullable<uint> RemainingDuration
    {
        get;
    }

    System.Nullable<uint> TotalDuration
    {
        get;
    }
}
}
