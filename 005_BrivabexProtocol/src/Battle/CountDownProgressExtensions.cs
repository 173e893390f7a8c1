/*
 * Gives a countdown's completed fraction as one minus remaining over total duration, e.g. 3 of 12
 * remaining gives 0.75, or null when no remaining duration is set.
 */
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
  public static class CountDownProgressExtensions
  {
    public static float? GetProgress(this ICountDownProgress progress)
    {
      return progress.RemainingDuration != null ? (float?)(1 - (float)progress.RemainingDuration / (float)progress.TotalDuration) : null;
    }
  }
}
