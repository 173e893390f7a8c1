/*
 * Converts floating-point battle values to scaled integers and back; each pair shares one
 * precision constant. Encoding multiplies and rounds, and decoding divides. Values are taken by
 * ref but never modified.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 消息序列化工具
    /// </summary>
    static class MessageSerializerUtils
    {
        /// <summary>
        /// 输入方向精度，与协议DeltaSyncFrame.InputDirection精度一致
        /// </summary>
        const float InputDirectionPrecision = 10000;

        /// <summary>
        /// 输入强度精度，与协议DeltaSyncFrame.InputMagnitude精度一致
        /// </summary>
        const float InputMagnitudePrecision = 128;

        /// <summary>
        /// 位置精度，与协议Move.Position、EntityInfo.Position精度一致
        /// </summary>
        const float PositionPrecision = 10000;

        /// <summary>
        /// 旋转角度精度，与协议Attack.RotationAngle精度一致
        /// </summary>
        const float RotationAnglePrecision = 100;

        public static int FromInputDirection(ref Brivabex.Physics.Vector2D direction)
        {
            // The direction becomes its MathUtils rotation angle, kept to four decimal places.
            // ToInputDirection rebuilds a vector from that angle.
            return (int)System.Math.Round(MathUtils.GetRotationAngle(direction) * InputDirectionPrecision);
        }

        public static Brivabex.Physics.Vector2D ToInputDirection(ref int val)
        {
            return MathUtils.GetRotationDirection((float)val / InputDirectionPrecision);
        }

        public static uint FromInputMagnitude(ref float magnitude)
        {
            // Magnitude is stored in steps of 1/128: 0.3 gives 38.4, which rounds to 38 and
            // decodes as 0.296875.
            return (uint)System.Math.Round(magnitude * InputMagnitudePrecision);
        }

        public static float ToInputMagnitude(ref uint val)
        {
            return (float)val / InputMagnitudePrecision;
        }

        public static int FromPosition(ref float val)
        {
            // Each position axis keeps four decimal places: 1.23456 becomes 12346 and decodes to
            // 1.2346.
            return (int)System.Math.Round(val * PositionPrecision);
        }

        public static Brivabex.Physics.Vector2D ToPosition(ref int x, ref int y)
        {
            return new Brivabex.Physics.Vector2D((float)x / PositionPrecision, (float)y / PositionPrecision);
        }

        public static int FromRotationAngle(ref float angle)
        {
            // Math.Round rounds halves to even: 90.125 gives 9012.5, stored as 9012 and decoded as
            // 90.12.
            return (int)System.Math.Round(angle * RotationAnglePrecision);
        }

        public static float ToRotationAngle(ref int angle)
        {
            return (float)angle / RotationAnglePrecision;
        }
    }
}
