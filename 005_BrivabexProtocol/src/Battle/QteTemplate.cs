/*
 * Configuration for a timing bar, read from XML attributes and serialized with numbered fields,
 * with a default on every field. Its methods model a cursor sweeping progress from 0 to 1 and back
 * in three stages: the low zone below MinRewardArea at the minimum speed, the middle at the
 * average of both speeds, and the top zone of size MaxRewardArea at the maximum speed, all speeds
 * raised by a caller-supplied coefficient. CalculateParameters derives the stage durations shared
 * by CalculateTotalDuration and CalculateProgress, and CalculateReward maps progress to a reward
 * from 0 to 1.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessageAttribute]
    public class QteTemplate : DataConfig.IConfg
    {
        /// <summary>
        /// Each field carries the same number for both serializers.
        /// </summary>
        [XmlAttribute, ProtoField(1), FbField(1)]
        public uint MaxDuration = 5000;

        [XmlAttribute, ProtoField(2), FbField(2)]
        public uint TriggerInterval = 5000;

        [XmlAttribute, ProtoField(3), FbField(3)]
        public float MinRewardArea = 0.4f;

        [XmlAttribute, ProtoField(4), FbField(4)]
        public float MaxRewardArea = 0.2f;

        [XmlAttribute, ProtoField(5), FbField(5)]
        public float MinCursorSpeed = 0.5f;

        [XmlAttribute, ProtoField(6), FbField(6)]
        public float MaxCursorSpeed = 1.5f;

        [XmlAttribute, ProtoField(7), FbField(7)]
        public float CursorSpeedCoefficient = 0.2f;


        public void Validate()
        {
            MaxDuration.ValidateNotZero("失效时间（毫秒）");
            TriggerInterval.ValidateNotZero("触发间隔（毫秒）");
            // Both zones must lie strictly between 0 and 1 and, per the sum check, leave a
            // non-empty middle stage, which CalculateParameters and CalculateReward divide by.
            MinRewardArea.ValidateGreaterThan(0, "最小奖励区域（百分比）");
            MinRewardArea.ValidateLessThan(1, "最小奖励区域（百分比）");
            MaxRewardArea.ValidateGreaterThan(0, "最大奖励区域（百分比）");
            MaxRewardArea.ValidateLessThan(1, "最大奖励区域（百分比）");
            (MinRewardArea + MaxRewardArea).ValidateLessThan(1, "最大最小奖励区域之和（百分比）");
            MinCursorSpeed.ValidateGreaterThanZero("最小游标速度");
            // The maximum speed must exceed the minimum, which itself must be positive, keeping
            // every stage duration finite.
            MaxCursorSpeed.ValidateGreaterThan(MinCursorSpeed, "最大游标速度");
            CursorSpeedCoefficient.ValidateGreaterThanZero("游标速度浮动系数");
        }

        /// <summary>
        /// 计算按该QTE模版耗时
        /// </summary>
        internal uint CalculateTotalDuration(float cursorSpeedCoefficient)
        {
            float minSpeed, maxSpeed;
            uint startDuration, middleDuration, endDuration;
            CalculateParameters(cursorSpeedCoefficient, out minSpeed, out maxSpeed, out startDuration, out middleDuration, out endDuration);
            // One full round trip, up then down. With defaults and coefficient 0.2 the stages take
            // 667, 334 and 112, so a trip is 2226, and MaxDuration 5000 rounds up to 3 trips,
            // 6678.
            uint singleDuration = (startDuration + middleDuration + endDuration) * 2;
            var times = (uint)Math.Ceiling(1f * MaxDuration / singleDuration);
            return times * singleDuration;
        }

        /// <summary>
        /// 根据耗时反算进度条的进度值
        /// </summary>
        /// <returns>
        /// Result value in range [0, 1]
        /// </returns>
        internal float CalculateProgress(float cursorSpeedCoefficient, uint duration)
        {
            float minSpeed, maxSpeed;
            uint startDuration, middleDuration, endDuration;
            CalculateParameters(cursorSpeedCoefficient, out minSpeed, out maxSpeed, out startDuration, out middleDuration, out endDuration);
            uint singleDuration = startDuration + middleDuration + endDuration;
            // 单趟、只取出小于 singleDuration 倍 2 的部分进行运算
            duration %= (singleDuration * 2);
            // 当耗时超过一趟则反向计算
            if (duration > singleDuration)
                duration = 2 * singleDuration - duration;

            // Each stage adds its speed times elapsed seconds to the progress at its start; with
            // the defaults above, 1500 mirrors to 726, which falls in the middle stage and gives
            // 0.4 + 0.059 × 1.2 = 0.4708.
            if (duration <= startDuration)
                return minSpeed * duration / 1000f;
            else if (duration <= startDuration + middleDuration)
                return MinRewardArea + (duration - startDuration) / 1000f * (minSpeed + maxSpeed) / 2f;
            else
                return 1 - MaxRewardArea + maxSpeed * (duration - startDuration - middleDuration) / 1000f;
        }

        /// <summary>
        /// 计算奖励值,区间范围[0, 1],MaxReward、MinReward以外的返回0或1
        /// </summary>
        internal float CalculateReward(float progress)
        {
            // Linear between the two zones: with defaults, progress 0.6 gives (0.6 - 0.4) / 0.4 =
            // 0.5.
            if (progress <= MinRewardArea)
                return 0;

            if (progress >= 1 - MaxRewardArea)
                return 1;

            return (progress - MinRewardArea) / (1 - MinRewardArea - MaxRewardArea);
        }

        private void CalculateParameters(float cursorSpeedCoefficient, out float minSpeed, out float maxSpeed, out uint startDuration, out uint middleDuration, out uint endDuration)
        {
            // Speeds are progress per 1000 duration units, scaled up by the coefficient; each
            // duration is a stage's length divided by its speed and rounded up, e.g. 0.4 / 0.6 ×
            // 1000 gives 667, with the middle stage using the average of both speeds.
            minSpeed = MinCursorSpeed * (1 + cursorSpeedCoefficient);
            maxSpeed = MaxCursorSpeed * (1 + cursorSpeedCoefficient);
            startDuration = (uint)Math.Ceiling(MinRewardArea / minSpeed * 1000);
            middleDuration = (uint)Math.Ceiling((1 - MinRewardArea - MaxRewardArea) * 2 / (minSpeed + maxSpeed) * 1000);
            endDuration = (uint)Math.Ceiling(MaxRewardArea / maxSpeed * 1000);
        }
    }
}
