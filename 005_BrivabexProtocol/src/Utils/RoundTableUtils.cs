/*
 * Finds by bisection the exponent of a success-chance curve that gives a wanted average success
 * rate. CalculateProbability models consecutive misses as a Markov chain whose state i is the miss
 * count. The success chance rises from minProbability at zero misses towards 1 at maxMissCount,
 * following (i / maxMissCount) raised to the power. The rate is then read from a high power of the
 * chain's transition matrix.
 */
using System;

namespace Brivabex.Protocol.Utils
{
    #region legacy support methods
    public static class RoundTableUtils
    {
        // 根据概率分布矩阵计算这个概率以及期望概率之间的误差是否小于阈值
        // 概率分布矩阵的计算根据文档《RandomSeries随机系列概率能量》给出的公式和目前的修正项计算

        //通过目标概率和已知的生死概率来计算概率序列的幂
        public static double? SearchProbabilityPower(
            double expectProbability, double minProbability, uint maxMissCount,
            uint maxSearchPowerCount = 100, double searchSuccessThreshold = 0.00001,
            double startSearchPower = 1d, double endSearchPower = 100d, uint probabilityMatrixMultiplyTimes = 2000)
        {
            var startPower = startSearchPower;
            var endPower = endSearchPower;
            for (uint i = 0; i < maxSearchPowerCount; ++i)
            {
                // A larger power lowers the chance in every state but the last, so a rate that
                // comes out too low moves the upper bound down and one too high moves the lower
                // bound up. Null means no midpoint fell within the threshold in
                // maxSearchPowerCount steps.
                var midPower = (startPower + endPower) / 2;
                var calculatedProbability =
                    CalculateProbability(midPower, minProbability, maxMissCount, probabilityMatrixMultiplyTimes);
                if (calculatedProbability < expectProbability - searchSuccessThreshold)
                {
                    endPower = midPower;
                }
                else if (calculatedProbability > expectProbability + searchSuccessThreshold)
                {
                    startPower = midPower;
                }
                else
                {
                    return midPower;
                }
            }
            return null;
        }

        //计算流水序列的生存概率
        private static double CalculateProbability(
            double power, double minProbability, uint maxMissCount, uint probabilityMatrixMultiplyTimes = 2000)
        {
            int arrayLen = (int) maxMissCount + 1;
            var probabilityMatrix = new double[arrayLen, arrayLen];
            for (int i = 0; i < arrayLen; ++i)
            {
                // With maxMissCount 2, power 1 and minProbability 0.2, states 0, 1 and 2 get
                // chances 0.2, 0.6 and 1.
                var successChance = minProbability + Math.Pow(i / (arrayLen - 1d), power) * (1 - minProbability);
                
                probabilityMatrix[i, 0] = successChance;
                // A success goes back to state 0 and a miss moves to state i + 1; a chance of 1
                // writes no miss entry at all.
                if (successChance < 1)
                    probabilityMatrix[i, i + 1] = 1 - successChance;
            }

            var matrixN = MatrixClone(probabilityMatrix);
            var matrix1 = new double[arrayLen,arrayLen];
            // The two buffers are swapped instead of reallocated; after the loop matrixN holds the
            // matrix raised to probabilityMatrixMultiplyTimes + 1.
            for (uint i = 0; i < probabilityMatrixMultiplyTimes; ++i)
            {
                MatrixMultiply(matrixN, probabilityMatrix, matrix1);

                var temp = matrixN;
                matrixN = matrix1;
                matrix1 = temp;
            }

            // Starting in state 0, result[0, 0] is the chance of being in state 0 after those
            // steps, and that state is only entered by a success.
            var matrix0 = new double[1, arrayLen];
            matrix0[0, 0] = 1;
            var result = new double[1,arrayLen];
            MatrixMultiply(matrix0, matrixN, result);

            return result[0, 0];
        }

        private static double[,] MatrixClone(double[,] matrix0)
        {
            int h = matrix0.GetLength(0);
            int w = matrix0.GetLength(1);

            var matrix2 = new double[h, w];

            for (int i = 0; i < h; ++i)
            {
                for (int j = 0; j < w; ++j)
                    matrix2[i, j] = matrix0[i, j];
            }

            return matrix2;
        }

        /// <summary>
        /// matrix2 must be preallocated at the product's size and distinct from both inputs,
        /// because it is written while they are still being read.
        /// </summary>
        private static void MatrixMultiply(double[,] matrix0, double[,] matrix1, double[,] matrix2)
        {
            int h0 = matrix0.GetLength(0);
            int w0 = matrix0.GetLength(1);
            int h1 = matrix1.GetLength(0);
            int w1 = matrix1.GetLength(1);

            if (w0 != h1) 
                throw new ArgumentException("Matrix dimensions not match");

            for (int i = 0; i < h0; ++i)
            {
                for (int j = 0; j < w1; ++j)
                {
                    matrix2[i, j] = 0;

                    for (int k = 0; k < w0; ++k)
                        matrix2[i, j] += matrix0[i, k] * matrix1[k, j];
                }
            }
        }
    }
    #endregion
}
