/*
 * Saturating unsigned add and subtract plus an int clamp, each returning a range bound instead of
 * a wrapped or out-of-range value.
 */
namespace Brivabex.Protocol
{
    internal static class MathUtils
    {
        public static uint SafeSub(uint a, uint b)
        {
            return a > b ? a - b : 0;
        }

        public static uint SafeAdd(uint a, uint b)
        {
            // Unchecked uint addition wraps, so a sum smaller than an operand signals overflow:
            // MaxValue + 2 wraps to 1 and yields MaxValue.
            uint result = a + b;
            if (result < a || result < b)
                return uint.MaxValue;
            return result;
        }

        public static int Clamp(int value, int minValue, int maxValue)
        {
            if (value < minValue)
            {
                return minValue;
            }

            if (value > maxValue)
            {
                return maxValue;
            }

            return value;
        }
    }
}
