/*
 * Contract for items that expose an unsigned numeric weight.
 */
namespace Brivabex.Protocol.Utils {
internal interface IWeightedElement {
   /// <summary>
   /// Being uint, a weight can be zero but never negative.
   /// </summary>
   uint Weight { get; }
}

}
