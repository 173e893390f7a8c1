/*
 * Configuration for the climb skill, read from XML attributes and serialized by field number;
 * times are in milliseconds. Validate must run before use. It rejects zero or out-of-range values
 * and is the only place that fills ClimbCosX and ClimbCosY, which stay zero until then.
 */
using System;
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// With the defaults, a climb takes 300+300+300 ms and is followed by a 300 ms landed state,
    /// all of which must start within the 5000 ms releasing window.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ClimbOverWallTemplate : SkillTemplate
    {
        /// <summary>
        /// 技能持续时间（总时间）
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint ClimbOverWallDuration = 5000; // 5 秒

        /// <summary>
        /// 攀爬到最高点的时间, 从释放技能开始
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public uint ClimbingOverWallHighestDuration = 300;

        /// <summary>
        /// 攀爬移动时间，从到达最高点后开始
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public uint ClimbingOverWallMoveDuration = 300;

        /// <summary>
        /// 攀爬下落时间，从达到目标点后开始
        /// </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint ClimbingOverWallDropDuration = 300;

        /// <summary>
        /// 角色翻越成功后的持续时间
        /// </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public uint ClimbedOverWallDuration = 300;

        /// <summary>
        /// 攀爬时的Buff ID
        /// </summary>
        [ProtoField(7), FbField(7), XmlAttribute]
        public string ClimbOverWallBuffTemplateId = "ClimbOverWall";

        /// <summary>
        /// 落脚点容差半径
        /// </summary>
        [ProtoField(8), FbField(8), XmlAttribute]
        public float ClimbExtraRadius = 0.1f;

        /// <summary>
        /// 步进带离的距离
        /// </summary>
        [ProtoField(9), FbField(9), XmlAttribute]
        public float ClimbSolveStep = 0.2f;

        /// <summary>
        /// 步进检测的次数
        /// </summary>
        [ProtoField(10), FbField(10), XmlAttribute]
        public uint ClimbSolveStepCount = 3;

        /// <summary>
        /// 额外检测墙的半径
        /// </summary>
        [ProtoField(11), FbField(11), XmlAttribute]
        public float QueryWallRadius = 0.01f;

        /// <summary>
        /// 未按对齐坐标轴的墙壁终点的 X 额外距离
        /// </summary>
        [ProtoField(12), FbField(12), XmlAttribute]
        public float HorizontalWallWidth = 0.55f;

        /// <summary>
        /// 未按对齐坐标轴的墙壁终点的 Y 额外距离
        /// </summary>
        [ProtoField(13), FbField(13), XmlAttribute]
        public float VerticalWallWidth = 0.75f;

        /// <summary>
        /// 未按对齐坐标轴的墙壁终点的朝向判定，距离 X 轴多少度为 X 墙，距 Y 轴为 Y 墙
        /// </summary>
        [ProtoField(14), FbField(14), XmlAttribute]
        public float ClimbQueryAngle = 45;

        /// <summary>
        /// 翻墙技能释放完后，获得的 BuffTemplateId
        /// </summary>
        [ProtoField(15), FbField(15), XmlAttribute]
        public string AccelerationBuffTemplateId = "ClimbOverWallDash";

        /// <summary>
        /// 翻墙技能释放完后，获得的 BuffTemplateId 的持续时间
        /// </summary>
        [ProtoField(16), FbField(16), XmlAttribute]
        public uint AccelerationBuffDuration = 2000; // 2 秒

        /// <summary>
        /// 距离 X 轴多少度为 X 墙的判定值
        /// </summary>
        public float ClimbCosX
        {
            get { return this.m_climbCosX; }
        }

        /// <summary>
        /// 距离 Y 轴多少度为 Y 墙的判定值
        /// </summary>
        public float ClimbCosY
        {
            get { return this.m_climbCosY; }
        }

        /// <summary>
        /// Derived in Validate and not serialized; ClimbOverWall compares the input's absolute
        /// cosine to the X axis against these two values.
        /// </summary>
        private float m_climbCosX;
        private float m_climbCosY;

        public override void Validate()
        {
            base.Validate();

            this.ClimbOverWallDuration.ValidateNotZero("翻墙技能持续时间");
            this.ClimbingOverWallHighestDuration.ValidateNotZero("翻墙到最高处的时间");
            this.ClimbingOverWallMoveDuration.ValidateNotZero("翻墙从最高处开始移动的时间");
            this.ClimbingOverWallDropDuration.ValidateNotZero("翻墙移动完开始下坠的时间");
            this.ClimbedOverWallDuration.ValidateNotZero("翻墙后出现的持续时间");
            this.ClimbOverWallBuffTemplateId.ValidateNotEmpty("翻墙中的Buff");
            this.ClimbExtraRadius.ValidateGreaterThanZero("翻墙落脚点容差半径");
            this.ClimbSolveStep.ValidateGreaterThanZero("翻墙检测的步进距离");
            // Because the climb loop runs ClimbSolveStepCount+1 times, this check guarantees at
            // least two probes.
            this.ClimbSolveStepCount.ValidateNotZero("翻墙检测的步进次数");
            // Zero is allowed, which limits the forward cast to what the circle already touches.
            this.QueryWallRadius.ValidateGreaterThanOrEqualToZero("翻墙扫描的额外半径大小");
            this.HorizontalWallWidth.ValidateGreaterThanZero("墙壁X轴的长度");
            this.VerticalWallWidth.ValidateGreaterThanZero("墙壁Y轴的长度");
            this.ClimbQueryAngle.ValidateGreaterThanOrEqualToZero("翻墙扫描的身前角度, X轴=ClimbQueryAngle, Y轴=90-ClimbQueryAngle");

            // The general check only enforces a minimum of zero; this adds the 45° maximum, so
            // ClimbCosX is never below ClimbCosY and the X and Y ranges cannot overlap.
            if (this.ClimbQueryAngle < 0 || this.ClimbQueryAngle > 45)
                throw new ArgumentException("翻墙的身前角度不能超过45°,不能小于0°");

            this.AccelerationBuffTemplateId.ValidateNotEmpty("加速完成后的加速 Buff");
            this.AccelerationBuffDuration.ValidateNotZero("加速 Buff 持续时间（毫秒）");

            // For example, 45 gives about 0.707 for both, leaving no gap; 30 gives 0.866 and 0.5,
            // so input directions 30–60° from the X axis cannot climb.
            this.m_climbCosX = (float)Math.Cos(MathUtils.GetRadian(this.ClimbQueryAngle));
            this.m_climbCosY = (float)Math.Cos(MathUtils.GetRadian(90f - this.ClimbQueryAngle));
        }
    }
}
