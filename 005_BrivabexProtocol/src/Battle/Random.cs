/*
 * Deterministic pseudo-random source: every draw goes through JKiss, which advances a linear
 * congruential step on m_x, a xorshift on m_y and a multiply-with-carry on m_z and m_c, then
 * returns their sum. Two instances built with the same seed and called in the same order yield
 * identical sequences, so the order and number of draws must match wherever results are compared.
 * Sample takes two outputs per call, integer Range takes one, and Range(min, max) with an interval
 * of at most 1 takes none.
 */
using System;
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 此处彻底屏蔽了.net的Random实现,统一了服务器和客户端的随机数.
    /// </summary>
    public class Random
    {
        /// <summary>
        /// Seeds from Environment.TickCount; only the seed, readable through Seed, lets another
        /// instance repeat the sequence.
        /// </summary>
        public Random() : this(Environment.TickCount)
        {

        }

        public Random(int seed)
        {
            m_seed = seed;
            // Only m_x depends on the seed; the other parts start from fixed values.
            m_x = (uint)seed;
            m_y = 987654321; //必须非零
            m_z = 43219876;
            m_c = 6543217; // z>=c
        }

        int m_seed;
        uint m_x;
        uint m_y;
        uint m_z;
        uint m_c;

        uint JKiss()
        {
            m_x = 314527869 * m_x + 1234567;
            m_y ^= m_y << 5;
            m_y ^= m_y >> 7;
            m_y ^= m_y << 22;
            // 64-bit product plus carry: the high half becomes the next carry and the low half the
            // next m_z.
            ulong t = 4294584393 * (ulong)m_z + m_c;
            m_c = (uint)(t >> 32);
            m_z = (uint)t;
            return m_x + m_y + m_z;
        }

        /// <summary>
        /// 返回一个小于所指定最大值的非负随机整数。
        /// </summary>
        /// <returns>指定范围内的随机数</returns>
        public int Range(int maxValue)
        {
            if (maxValue < 0)
                throw new ArgumentOutOfRangeException("Maximum value is less than minimal value.");

            // Output modulo maxValue, e.g. maxValue 6 gives 0 to 5.
            return (int)(JKiss() % maxValue);
        }

        /// <summary>
        /// 返回一个指定范围内的随机整数。
        /// </summary>
        /// <param name="min">返回的随机数的下界（随机数可取该下界值）。</param>
        /// <param name="max">返回的随机数的上界（随机数不能取该上界值）。 maxValue 必须大于或等于 minValue。</param>
        /// <returns>
        /// 大于等于 minValue 且小于 maxValue 的 32 位带符号整数
        /// </returns>
        public int Range(int min, int max)
        {
            if (min > max)
                throw new ArgumentOutOfRangeException("Maximum value is less than minimal value.");

            uint interval = (uint)(max - min);
            // An interval of 0 or 1 returns min without advancing the generator; otherwise
            // Range(10, 15) yields 10 plus the output mod 5, i.e. 10 to 14.
            if (interval <= 1)
                return min;

            return min + (int)(JKiss() % interval);
        }

        /// <summary>
        /// 返回一个指定范围内的随机浮点数。
        /// </summary>
        /// <param name="min">返回的随机数的下界（随机数可取该下界值）。</param>
        /// <param name="max">返回的随机数的上界（随机数可能等于该上界值）。maxValue 必须大于或等于 minValue。</param>
        /// <returns>
        /// 大于等于 minValue 且小于等于 maxValue 的浮点数
        /// </returns>
        public float Range(float min, float max)
        {
            if (min > max)
                throw new ArgumentOutOfRangeException("Maximum value is less than minimal value.");

            return min + Sample() * (max - min);
        }

        public float Range(float max)
        {
            return Range(0f, max);
        }

        public float Sample()
        {
            uint a = JKiss() >> 6;
            uint b = JKiss() >> 5;
            // Joins the two shifted outputs into one double, divides by the constant and narrows
            // the result to float.
            return (float)((a * 134217728.0 + b) / 9007199254740992.0);
        }

        /// <summary>
        /// 从给定列表中选择一个元素作为随机结果
        /// </summary>
        /// <typeparam name="T">列表的元素类型</typeparam>
        /// <param name="array">待选的列表</param>
        /// <returns>随机选择到的元素</returns>
        public T Choice<T>(IList<T> array)
        {
            if (array == null || array.Count == 0)
                throw new ArgumentNullException(nameof(array));

            // Null and empty lists both throw; a one-element list returns its item without a draw,
            // since Range sees an interval of 1.
            return array[Range(0, array.Count)];
        }

        /// <summary>
        /// 返回一个在圆内的随机点
        /// <para/>
        /// 圆心位于坐标原点,半径为 1
        /// </summary>
        /// <returns>圆内的随机点</returns>
        public Vector2D InsideUnitCircle()
        {
            // The radius is drawn before the angle; swapping the draws changes which outputs each
            // takes and breaks agreement between instances with the same seed.
            float radius = Range(0f, 1f);
            float angle = Range(0, 2 * (float)Math.PI);
            return new Vector2D(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle));
        }

        /// <summary>
        /// 返回一个在圆上的均匀分布的随机点
        /// <para/>
        /// 圆心位于坐标原点,半径为 1
        /// </summary>
        /// <returns>圆上的随机点</returns>
        public Vector2D OnUnitCircle()
        {
            float angle = Range(0, 2 * (float)Math.PI);
            return new Vector2D((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// 返回一个在矩形内的均匀分布的随机点
        /// </summary>
        /// <param name="center">中心位置</param>
        /// <param name="size">尺寸</param>
        /// <returns>矩形内的随机点</returns>
        public Vector2D InsideBox(Vector2D center, Vector2D size)
        {
            // The X offset is drawn before the Y offset, each within half the size either side of
            // the center.
            return center + new Vector2D(Range(-size.X / 2, size.X / 2),
                                        Range(-size.Y / 2, size.Y / 2));
        }

        /// <summary>
        /// 获取一个随机的旋转角度
        /// </summary>
        /// <returns> 随机的旋转角度 </returns>
        public float RotationAngle()
        {
            return Range(0f, (float)(2 * Math.PI));
        }

        /// <summary>
        /// Get the random seed.
        /// </summary>
        public int Seed
        {
            get
            {
                // The seed given at construction, not the current generator state.
                return m_seed;
            }
        }
    }
}
