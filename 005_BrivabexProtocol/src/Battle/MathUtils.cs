/*
 * Stateless numeric helpers for battle code: clamping and linear interpolation, degree and radian
 * conversion, tolerance comparisons, yaw angles with 0 along the -Y axis and 90 along +X, the
 * angle between two directions, saturating unsigned arithmetic, and a speed derived from distance
 * and acceleration. Each method is a standalone calculation.
 */
using System;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    static class MathUtils
    {
        /// <summary>
        /// The tolerance of IsApproximate's default error.
        /// </summary>
        public const float Epsilon = 0.001f;

        /// <summary>
        /// Squared tolerance, 0.000001, for comparing against squared distances without a square
        /// root.
        /// </summary>
        public const float EpsilonSquared = Epsilon * Epsilon;

        public static float Clamp(float value, float minValue, float maxValue)
        {
            if (value < minValue)
                return minValue;

            if (value > maxValue)
                return maxValue;

            return value;
        }

        public static int Clamp(int value, int minValue, int maxValue)
        {
            if (value < minValue)
                return minValue;

            if (value > maxValue)
                return maxValue;

            return value;
        }

        public static float GetAngle(float radian)
        {
            return radian / (float)Math.PI * 180;
        }

        public static float GetRadian(float angle)
        {
            return angle / 180 * (float)Math.PI;
        }

        public static bool IsApproximate(this float a, float b, float error = 0.001f)
        {
            if (error <= 0)
                throw new ArgumentOutOfRangeException(nameof(error));

            // Strictly less than error, so a difference of exactly 0.001 is not approximate; the
            // vector overload compares squared distance with <= and does include the boundary.
            return Math.Abs(b - a) < error;
        }

        public static bool IsApproximate(this Vector2D a, Vector2D b, float error = 0.001f)
        {
            if (error <= 0)
                throw new ArgumentOutOfRangeException(nameof(error));

            return Vector2D.DistanceSquared(a, b) <= error * error;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp(t, 0, 1);
        }

        public static Vector2D Lerp(Vector2D a, Vector2D b, float t)
        {
            t = Clamp(t, 0, 1);
            return new Vector2D(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
        }

        /// <summary>
        /// Maps w from the range x to y onto 0 to 1, then clamps and interpolates: a 0, b 10, x
        /// 100, y 200, w 150 gives t 0.5 and returns 5.
        /// </summary>
        public static float Lerp(float a, float b, float x, float y, float w)
        {
            var lerp = (w - x) / (y - x);
            return Lerp(a, b, lerp);
        }

        /// <summary>
        /// Gets yaw angle in degrees (clockwise)
        /// </summary>
        public static float GetRotationAngle(Vector2D direction)
        {
            // Atan2(X, -Y) puts 0 degrees along (0, -1) and 90 along (1, 0), with results from
            // -180 to 180; GetRotationDirection maps these angles back to directions.
            return GetAngle((float)Math.Atan2(direction.X, -direction.Y));
        }

        /// <summary>
        /// Get yaw direction.
        /// </summary>
        /// <param name="angle">The angle is clockwise from true north.</param>
        public static Vector2D GetRotationDirection(float angle)
        {
            var radian = GetRadian(angle);
            var direction = new Vector2D((float)Math.Sin(radian), -(float)Math.Cos(radian));
            // Sine and cosine already give about unit length; Normalize trims rounding.
            direction.Normalize();
            return direction;
        }

        /// <summary>
        /// 获取两个方向之间的夹角.
        /// </summary>
        /// <returns>角度</returns>
        public static float GetAngleBetween(Vector2D a, Vector2D b)
        {
            // Both are normalized first, so only direction matters; the result runs from 0 to 180,
            // e.g. (1, 0) and (0, -2) give 90.
            a.Normalize();
            b.Normalize();
            var dot = Vector2D.Dot(a, b);
            return GetAngle((float)Math.Acos(dot));
        }

        /// <summary>
        /// 数值减法,当a小于b时,取值0
        /// </summary>
        public static uint SafeSub(this uint a, uint b)
        {
            // E.g. 3 minus 5 gives 0 instead of wrapping.
            return a > b ? a - b : 0;
        }

        /// <summary>
        /// 数值加法,当结果超出取值范围则取极值
        /// </summary>
        public static uint SafeAdd(uint a, uint b)
        {
            // In an unchecked context the sum wraps, e.g. uint.MaxValue + 2 gives 1, which is less
            // than a and is caught below.
            uint ab = a + b;
            // 如果每个加数都不大于uint最大值, 但二者相加超过了这个限制, 则取极值
            if (ab < a || ab < b)
                return uint.MaxValue;
            else
                return ab;
        }

        /// <summary>
        /// 根据距离物理公式推算速度.
        /// </summary>
        /// <param name="distance">移动距离</param>
        /// <param name="acceleration">加速度</param>
        /// <returns>速度</returns>
        public static float CalculateSpeed(float distance, float acceleration)
        {
            // From v² = 2ad: distance 8 and acceleration 4 give sqrt(64) = 8.
            return (float)Math.Sqrt(distance * 2 * acceleration);
        }
    }
}
