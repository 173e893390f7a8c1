/*
 * Extension helpers that pick one element from a sequence, either uniformly or in proportion to
 * each element's Weight; both return default for an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Utils
{
    internal static class RandomWeightUtils
    {
        public static T WeightedSelect<T>(this IEnumerable<T> elements, Random random) where T : class, IWeightedElement
        {
            long totalWeights = elements.Sum(e => e.Weight);
            var n = (uint)random.Next(0, (int)totalWeights);

            foreach (var element in elements)
            {
                // Counts down from the total: with weights 2 and 3, n of 3 or 4 picks the first
                // and n of 0 to 2 picks the second.
                totalWeights -= element.Weight;
                if (n >= totalWeights)
                    return element;
            }

            return default(T);
        }

        public static T RandomSelect<T>(this IEnumerable<T> elements, Random random)
        {
            var result = elements.ToArray();
            return result.Length > 0 ? result[random.Next(0, result.Length)] : default(T);
        }
    }
}
