/*
 * Holds the tunable settings for a score-driven character AI agent, where each nested class
 * configures how strongly one action is rated, and every field carries ProtoSharp, FastBuff and
 * mostly XML attribute markings so the same template can be loaded from any of those formats. Most
 * action classes derive from DistanceStepScore or TimeStepScore, which turn a distance or elapsed
 * time into a score: a fixed base, plus a piecewise curve through sorted steps. Validate must run
 * before scoring, because it sorts the steps that CalculateScore walks in order. EnemyScore,
 * CharacterPowerScore and several actions add situational bonuses on top of that curve.
 * CanDoAction gates actions through a bitmask.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
	#nullable enable
	
	/// <summary>
	/// 简易AIAgent模板
	/// </summary>
	[ProtoMessage, FbMessage]
	public class SimpleAgentTemplate: AIAgentTemplate
	{
		/// <inheritdoc />
		public override void Validate()
		{
			// Runs the inherited checks first, then requires a positive view radius, a non-zero
			// ghost hammer score and a non-null object for each listed sub-configuration. Each
			// Chinese label is the field name passed to the validation helper.
			base.Validate();
			ViewRadius.ValidateGreaterThanZero("可视半径");
			AvoidCharacterOverlap.ValidateNotNull("躲避角色重叠");
			EatCheese.ValidateNotNull("吃奶酪");
			UseGhostHammerScore.ValidateNotZero("使用幽灵大锤的分数");
			EnemyView.ValidateNotNull("敌人视野");
			EscapePath.ValidateNotNull("逃跑路线");
			ChaseMouse.ValidateNotNull("追逐老鼠");
			PickUpAttackTreasure.ValidateNotNull("拾取攻击宝箱");
			PickUpSupplyTreasure.ValidateNotNull("拾取补给宝箱");
			EscapeFromEnemy.ValidateNotNull("逃跑");
			EatEnergyPotion.ValidateNotNull("吃能量瓶");
			PickUpEnergyPotion.ValidateNotNull("拾取能量瓶");
			TransportEnergyPotion.ValidateNotNull("运送能量瓶");
			DriveVehicle.ValidateNotNull("驾驶载具");
			PickUpCheese.ValidateNotNull("拾取奶酪");
			TransportCheese.ValidateNotNull("运送奶酪");
			UseSkill.ValidateNotNull("使用技能");
			Runner.ValidateNotNull("加速&翻滚");
			HideInGrass.ValidateNotNull("草丛躲藏");
			AbortTimeBomb.ValidateNotNull("解开炸弹");
			ChaseCat.ValidateNotNull("追猫");
		}
		
		/// <summary>
		/// 是否有任意一个动作
		/// </summary>
		public bool CanDoAction(CharacterAIActionMask actionMask)
		{
			// Returns true when at least one bit of the requested mask is also allowed. A combined
			// request therefore passes if any one of its actions is enabled, and a mask of 0
			// always returns false.
			return (ActionMask & actionMask) != 0;
		}
		
		/// <summary>
		/// 可视半径
		/// </summary>
		[ProtoField(1), FbField(1), XmlAttribute]
		public float ViewRadius = 6f;
		
		/// <summary>
		/// 允许的动作
		/// </summary>
		[ProtoField(2), FbField(2), XmlAttribute]
		public CharacterAIActionMask ActionMask = (CharacterAIActionMask)0x7FFF_BFFF;
		
		/// <summary>
		/// 敌人视野
		/// </summary>
		[ProtoField(3), FbField(3)]
		public EnemyViewConfig EnemyView = new EnemyViewConfig();
		
		/// <summary>
		/// 逃跑路线
		/// </summary>
		[ProtoField(4), FbField(4)]
		public EscapePathFinderConfig EscapePath = new EscapePathFinderConfig();
		
		/// <summary>
		/// 巡逻
		/// </summary>
		[ProtoField(11), FbField(11)]
		public PatrolAction Patrol = new PatrolAction();
		
		/// <summary>
		/// 躲避角色重叠
		/// </summary>
		[ProtoField(12), FbField(12)]
		public AvoidCharacterOverlapAction AvoidCharacterOverlap = new AvoidCharacterOverlapAction();
		
		/// <summary>
		/// 拾取攻击宝箱
		/// </summary>
		[ProtoField(14), FbField(14)]
		public PickUpTreasureAction PickUpAttackTreasure = new PickUpTreasureAction { BaseScore = 3150 };
		
		/// <summary>
		/// 拾取补给宝箱
		/// </summary>
		[ProtoField(15), FbField(15)]
		public PickUpTreasureAction PickUpSupplyTreasure = new PickUpTreasureAction { BaseScore = 3100 };
		
		/// <summary>
		/// 使用道具
		/// </summary>
		[ProtoField(16), FbField(16)]
		public UseItemAction UseItem = new UseItemAction();
		
		/// <summary>
		/// 使用技能
		/// </summary>
		[ProtoField(17), FbField(17)]
		public UseSkillAction UseSkill = new UseSkillAction();
		
		/// <summary>
		/// 加速&amp;翻滚
		/// </summary>
		[ProtoField(18), FbField(18)]
		public RunnerAction Runner = new RunnerAction();
		
		/// <summary>
		/// 靠近奶酪灯
		/// </summary>
		[ProtoField(19), FbField(19)]
		public ApproachCheeseLampAction ApproachCheeseLamp = new ApproachCheeseLampAction();
		
		/// <summary>
		/// 草丛躲藏
		/// </summary>
		[ProtoField(20), FbField(20)]
		public HideInGrassAction HideInGrass = new HideInGrassAction();
		
		/// <summary>
		/// 驾驶载具
		/// </summary>
		[ProtoField(21), FbField(21)]
		public DriveVehicleAction DriveVehicle = new DriveVehicleAction();
		
		/// <summary>
		/// 逃跑
		/// </summary>
		[ProtoField(22), FbField(22)]
		public EscapeFromEnemyAction EscapeFromEnemy = new EscapeFromEnemyAction();
		
		/// <summary>
		/// 援助
		/// </summary>
		[ProtoField(23), FbField(23)]
		public RescueMouseAction RescueMouse = new RescueMouseAction();
		
		/// <summary>
		/// 追逐老鼠
		/// </summary>
		[ProtoField(31), FbField(31)]
		public ChaseMouseAction ChaseMouse = new ChaseMouseAction();
		
		/// <summary>
		/// 吃奶酪
		/// </summary>
		[ProtoField(32), FbField(32)]
		public EatCheeseAction EatCheese = new EatCheeseAction();
		
		/// <summary>
		/// 吃能量瓶
		/// </summary>
		[ProtoField(33), FbField(33)]
		public EatEnergyPotionAction EatEnergyPotion = new EatEnergyPotionAction();
		
		/// <summary>
		/// 幽灵追逐老鼠的分数
		/// </summary>
		[ProtoField(34), FbField(34), XmlAttribute]
		public uint ChaseMouseGhostScore = 1000;
		
		/// <summary>
		/// 幽灵追逐老鼠的距离
		/// </summary>
		[ProtoField(35), FbField(35), XmlAttribute]
		public float ChaseMouseGhostDistance = 2f;
		
		/// <summary>
		/// 拾取能量瓶
		/// </summary>
		[ProtoField(51), FbField(51)]
		public PickUpEnergyPotionAction PickUpEnergyPotion = new PickUpEnergyPotionAction();
		
		/// <summary>
		/// 运送能量瓶
		/// </summary>
		[ProtoField(52), FbField(52)]
		public TransportEnergyPotionAction TransportEnergyPotion = new TransportEnergyPotionAction();
		
		/// <summary>
		/// 拾取奶酪
		/// </summary>
		[ProtoField(53), FbField(53)]
		public PickUpCheeseAction PickUpCheese = new PickUpCheeseAction();
		
		/// <summary>
		/// 运送奶酪
		/// </summary>
		[ProtoField(54), FbField(54)]
		public TransportCheeseAction TransportCheese = new TransportCheeseAction();
		
		/// <summary>
		/// 解开炸弹
		/// </summary>
		[ProtoField(56), FbField(56)]
		public AbortTimeBombAction AbortTimeBomb = new AbortTimeBombAction();
		
		/// <summary>
		/// 追猫
		/// </summary>
		[ProtoField(57), FbField(57)]
		public ChaseCatAction ChaseCat = new ChaseCatAction();
		
		/// <summary>
		/// 使用幽灵大锤的分数
		/// </summary>
		[ProtoField(58), FbField(58), XmlAttribute]
		public uint UseGhostHammerScore = 10000;
		
		/// <summary>
		/// 幽灵大锤共享冷却时间，单位：毫秒
		/// </summary>
		[ProtoField(59), FbField(59), XmlAttribute]
		public uint SharedGhostHammerCooldownDuration = 5000;
		
		/// <summary>
		/// 幽灵逃跑时间阈值，单位：毫秒
		/// </summary>
		[ProtoField(60), FbField(60), XmlAttribute]
		public uint GhostEscapeTimeThreshold = 2500;
		
		
		/// <summary>
		/// 分数与距离分段配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class DistanceStepScore : IConfg
		{
			/// <summary>
			/// 基础分数
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint BaseScore = 0;
			
			/// <summary>
			/// 距离分数阶梯
			/// </summary>
			[ProtoField(2), FbField(2), XmlElement("Step")]
			public Step[]? Steps;

			/// <summary>
			/// 距离插值计算公式：(距离1下的分数 - 距离2下的分数) / (距离1 - 距离2)，表示每增加0.01米，分数变化值<br></br>
			/// 注意，这个值可能为正数或负数，若场景中有障碍物，实际计算方式可能和该公式不同<br></br>
			/// 开启后最大距离的计算方式是<b>最后一个点</b>直接+空间分数，最小距离的计算方式是<b>第一个点</b>直接+空间分数
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public bool LinearInterpolation = true;
			
			/// <summary>
			/// 在 0 和 MaxDistance 区间生成两个点，第一个固定是 0，第二个点可以指定分数和最远距离
			/// </summary>
			internal void SetTwoPointSteps(float distance = 6f, int score = 1000)
			{
				// Builds a falling curve: the full score at distance 0, dropping to 0 at the given
				// distance. With the defaults, the points are (0, 1000) and (6, 0). Internal
				// visibility lets UseSkillAction and UseItemAction call it on their nested
				// EnemyScore objects.
				Steps = [new Step { Distance = 0, Score = score }, new Step { Distance = distance, Score = 0 }];
			}

			/// <inheritdoc />
			public virtual void Validate()
			{
				// A null or empty array skips validation and sorting, so CalculateScore later
				// returns only the base score plus the proximity term.
				if (Steps is { Length: > 0 })
				{
					Steps.ValidateNotEmpty("阶梯");
					// CalculateScore relies on ascending distances and stops at the first step
					// that is not nearer than the query, so unsorted XML input would give wrong
					// brackets. Array.Sort is unstable, so steps with equal distances may end up
					// in either order.
					Array.Sort(Steps, (s1, s2) => s1.Distance.CompareTo(s2.Distance));
				}
			}

			/// <summary>
			/// 根据距离计算行为分数
			/// </summary>
			public float CalculateScore(float distance)
			{
				// BaseScore is unsigned and converted to float here, so the step scores added
				// later, which are signed, can pull the total below the base.
				var score = (float)this.BaseScore;
				// Reading Lerp's arguments as in the step interpolation below (from-value,
				// to-value, from-x, to-x, x), this adds a small bonus going from 10 at distance 0
				// to 0 at distance 1000. Closer targets therefore win ties between otherwise equal
				// scores. For example, distance 3 adds about 9.97.
				score += MathUtils.Lerp(10, 0, 0, 1000, distance);
				// When there are no steps, the result is only the base plus the proximity term.
				if (Steps is not { Length: > 0 }) return score;
				
				for (var i = 0; i < Steps.Length; i++)
				{
					var step = Steps[i];
					// The loop skips steps that are strictly nearer than the query. A step whose
					// distance equals the query is therefore chosen as the bracket's upper end.
					if (step.Distance < distance) continue;
					// In step mode, or when the query is at or before the first point, the chosen
					// step's score is used flat. For example, with the default points, distance 0
					// yields the full 1000.
					if (!LinearInterpolation || i == 0) return score + step.Score;
					var previousStep = Steps[i - 1];
					// The score is interpolated between the previous and the chosen step. Worked
					// example with the default points (0, 1000) and (6, 0) at distance 3: the
					// first step is skipped, the second is chosen, and Lerp gives 500. With a base
					// of 4000, the total is about 4509.97.
					return score + MathUtils.Lerp(previousStep.Score, step.Score, previousStep.Distance, step.Distance,
						distance);
				}

				// Queries beyond the last step keep that step's score flat. With the default
				// points, distance 8 adds 0, leaving only the base and the proximity term.
				return score + Steps[^1].Score;
			}
			
			/// <summary>
			/// 距离阶梯
			/// </summary>
			[ProtoMessage, FbMessage]
			public class Step : IConfg
			{
				/// <summary>
				/// 距离
				/// </summary>
				[ProtoField(1), FbField(1), XmlAttribute]
				public float Distance;

				/// <summary>
				/// 分数
				/// </summary>
				[ProtoField(2), FbField(2), XmlAttribute]
				public int Score;

				void IConfg.Validate()
				{
					// Only non-negative distances are accepted. Because this is an explicit
					// interface implementation, it runs only when called through an IConfg
					// reference.
					Distance.ValidateGreaterThanOrEqualToZero("距离");
				}
			}
		}
		
		/// <summary>
		/// 分数与时间分段配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class TimeStepScore : IConfg
		{
			/// <summary>
			/// 基础分数
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint BaseScore = 0;
			
			/// <summary>
			/// 时间分数阶梯
			/// </summary>
			[ProtoField(2), FbField(2), XmlElement("Step")]
			public Step[]? Steps;
			
			/// <summary>
			/// 开启后最大距离的计算方式是<b>最后一个点</b>直接+空间分数，最小距离的计算方式是<b>第一个点</b>直接+空间分数
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public bool LinearInterpolation = true;
			
			/// <summary>
			/// 在 0 和 MaxTime 区间生成两个点，第一个固定是 0，第二个点可以指定分数和最小时间
			/// </summary>
			protected void SetTwoPointSteps(uint time = 6, int score = 1000)
			{
				// Unlike the distance version, this curve rises: 0 at time 0, and the given score
				// at the given time. AvoidCharacterOverlapAction calls it with (3000, 3000).
				Steps = [new Step { Time = 0, Score = 0 }, new Step { Time = time, Score = score }];
			}

			/// <inheritdoc />
			public virtual void Validate()
			{
				if (Steps is { Length: > 0 })
				{
					Steps.ValidateNotEmpty("阶梯");
					// CalculateScore walks the steps in order, so they must be sorted by ascending
					// time before any scoring happens.
					Array.Sort(Steps, (s1, s2) => s1.Time.CompareTo(s2.Time));
				}
			}
			
			/// <summary>
			/// 根据时间计算行为分数
			/// </summary>
			public float CalculateScore(uint time)
			{
				// Unlike DistanceStepScore, no proximity bonus is added here. An empty or null
				// step array yields exactly the base.
				var score = (float)this.BaseScore;
				if (Steps is not { Length: > 0 }) return score;
				
				for (var i = 0; i < Steps.Length; i++)
				{
					var step = Steps[i];
					if (step.Time < time) continue;
					// Step mode, or a time at or before the first point, uses the matched step's
					// score flat. A time beyond the last point falls through to that last step's
					// score.
					if (!LinearInterpolation || i == 0) return score + step.Score;
					var previousStep = Steps[i - 1];
					// The score is interpolated between the bracketing time points. With the
					// points (0, 0) and (3000, 3000), a time of 1500 adds 1500.
					return score + MathUtils.Lerp(previousStep.Score, step.Score, previousStep.Time, step.Time, time);
				}

				return score + Steps[^1].Score;
			}
			
			/// <summary>
			/// 时间阶梯
			/// </summary>
			[ProtoMessage, FbMessage]
			public class Step : IConfg
			{
				/// <summary>
				/// 时间
				/// </summary>
				[ProtoField(1), FbField(1), XmlAttribute]
				public uint Time;

				/// <summary>
				/// 分数
				/// </summary>
				[ProtoField(2), FbField(2), XmlAttribute]
				public int Score;

				/// <summary>
				/// Times are unsigned, so there is no range check to perform here.
				/// </summary>
				void IConfg.Validate()
				{
				}
			}
		}
		
		/// <summary>
		/// 敌人得分配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class EnemyScore : IConfg
		{
			/// <summary>
			/// 基础分数
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint BaseScore = 0;
			
			/// <summary>
			/// 天敌距离分数配置
			/// </summary>
			[ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
			public DistanceStepScore? NatualEnemy;
			
			/// <summary>
			/// 搬运玩家距离分数配置
			/// </summary>
			[ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
			public DistanceStepScore? CheeseTransporter;

			/// <summary>
			/// 主目标分数，<br></br>
			/// 当技能/道具无法有效时会被用来选择下一个次优的目标
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public int MainTargetScore;
			
			void IConfg.Validate()
			{
				// Each optional sub-curve is validated, and sorted, only when it is present. A
				// null sub-curve simply contributes nothing when scoring.
				NatualEnemy?.Validate();
				CheeseTransporter?.Validate();
			}

			/// <summary>
			/// 计算得分配置
			/// </summary>
			public float CalculateScore(Character source, Character target, bool isMainTarget, float distance)
			{
				var score = (float)this.BaseScore;
				// The natural-enemy and cheese-carrier terms apply only to opposing teams. Both
				// can add at once when the target is a natural enemy that is also carrying cheese.
				if (source.Team.IsEnemy(target.Team))
				{
					if (NatualEnemy != null && source.Role.IsNatualEnemy(target)) 
						score += NatualEnemy.CalculateScore(distance);
					// A target without a cheese transporter component is treated as not carrying
					// cheese.
					if (CheeseTransporter is not null && target.CheeseTransporter?.IsTransportingCheese is true)
						score += CheeseTransporter.CalculateScore(distance);
				}

				// The main-target bonus is added regardless of team. For example, with
				// UseSkillAction's defaults, an enemy natural-enemy main target at distance 3
				// scores 0 + (5100 + 500 + about 9.97) + 500, which is about 6109.97.
				if (isMainTarget) score += MainTargetScore;
				
				return score;
			}
		}
		
		/// <summary>
		/// 追逐老鼠的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class ChaseMouseAction: DistanceStepScore
		{
			/// <summary>
			/// AI玩家分数
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public int AIScore = 0;
			
			/// <summary>
			/// 玩家分数
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public int PlayerScore = 100;
			
			/// <summary>
			/// 搬运奶酪老鼠，AI玩家分数
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public int CheeseTransporterScore = 300;
			
			/// <summary>
			/// 搬运奶酪老鼠，玩家分数
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public int PlayerCheeseTransporterScore = 0;
			
			/// <summary>
			/// 是否正在跑步的时候分数加成
			/// </summary>
			[ProtoField(5), FbField(5), XmlAttribute]
			public uint RunningScore = 40;
			
			/// <summary>
			/// 是否正在翻滚的时候分数加成
			/// </summary>
			[ProtoField(6), FbField(6), XmlAttribute]
			public uint RollingScore = 50;

			/// <summary>
			/// 是否允许追逐上一个丢失视野的老鼠
			/// </summary>
			[ProtoField(7), FbField(7), XmlAttribute]
			public bool EnableChaseLastMouse = true;
			
			/// <summary>
			/// 是否允许跑步
			/// </summary>
			[ProtoField(8), FbField(8), XmlAttribute]
			public bool EnableRunning = true;
			
			/// <summary>
			/// 是否允许滚动
			/// </summary>
			[ProtoField(9), FbField(9), XmlAttribute]
			public bool EnableRolling = true;
			
			/// <summary>
			/// 是否允许假动
			/// </summary>
			[ProtoField(10), FbField(10), XmlAttribute]
			public bool EnablePretending = true;

			/// <summary>
			/// 放弃追逐的时间阈值，单位：毫秒
			/// </summary>
			[ProtoField(11), FbField(11), XmlAttribute]
			public uint AbortTimeThreshold = 5000;
			
			/// <summary>
			/// 强制放弃追逐的时间阈值，单位：毫秒；强制放弃追逐时【必须】结束当前行为
			/// </summary>
			[ProtoField(12), FbField(12), XmlAttribute]
			public uint ForceAbortTimeThreshold = 10000;
			
			/// <summary>
			/// 更新过边缘位置后，与边缘位置的距离阈值，超过该距离则放弃追逐
			/// </summary>
			[ProtoField(13), FbField(13), XmlAttribute]
			public float AbortDistanceThreshold = 1f;

			/// <summary>
			/// 目标切换冷却时间，单位：毫秒<br></br>
			/// AI会尝试对同一个老鼠进行之前/之后的行为，该值设置为0则总是
			/// </summary>
			[ProtoField(14), FbField(14), XmlAttribute]
			public uint TargetCooldownDuration = 10000;
			
			/// <summary>
			/// 行为分数计算冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(15), FbField(15), XmlAttribute]
			public uint ScoreCooldownDuration = 1000;
			
			/// <summary>
			/// 假装靠近时的距离
			/// </summary>
			[ProtoField(16), FbField(16), XmlAttribute]
			public float PretendDistance = 2f;
			
			/// <summary>
			/// 最小滚动角度，和冲刺往相反方向运动
			/// </summary>
			[ProtoField(17), FbField(17), XmlAttribute]
			public float MinRollingAngle = 0f;
			
			/// <summary>
			/// 最大滚动角度，和冲刺往相反方向运动
			/// </summary>
			[ProtoField(18), FbField(18), XmlAttribute]
			public float MaxRollingAngle = 0f;
			
			/// <summary>
			/// 追逐老鼠
			/// </summary>
			public ChaseMouseAction()
			{
				// Field initializers run before this body, so these lines replace the inherited
				// BaseScore of 0 and null Steps with 4000 and the default falling curve.
				BaseScore = 4000;
				SetTwoPointSteps();
			}

			/// <summary>
			/// 计算得分
			/// </summary>
			internal float CalculateScore(EnemyView.Enemy target, bool useRunning, bool useRolling)
			{
				// This calls the inherited distance overload, which gives the base, the proximity
				// term and the interpolated step score for the target's distance.
				var score = this.CalculateScore(target.Distance);
				// Exactly one of the AI or player bonuses is added, chosen by whether the target
				// is AI-controlled.
				score += target.Character.AI.IsAIEnabled ? AIScore : PlayerScore;
				if (target.Character.CheeseTransporter?.IsTransportingCheese ?? false)
				{
					score += CheeseTransporterScore;
					// A non-AI cheese carrier receives both CheeseTransporterScore and
					// PlayerCheeseTransporterScore. For example, a player carrier at distance 3
					// while running scores about 4509.97 + 100 + 300 + 0 + 40, which is 4949.97.
					if (!target.Character.AI.IsAIEnabled) score += PlayerCheeseTransporterScore;
				}

				if (useRunning) score += RunningScore;
				if (useRolling) score += RollingScore;
				return score;
			}
		}
		
		/// <summary>
		/// 拾取宝箱的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class PickUpTreasureAction: DistanceStepScore
		{
			/// <summary>
			/// 老鼠追逐时保留宝箱的百分比；该值设置越大，老鼠就越有可能吃宝箱，<br></br>
			/// 只在老鼠追逐没有老鼠在身边或者追逐老鼠时（还没有决定攻击、支援或者逃跑前）使用
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public float ReserveTreasurePercent = 0.3f;
			
			/// <summary>
			/// 每分数计算冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public uint CooldownDuration = 1000;
			
			/// <summary>
			/// 拾取宝箱
			/// </summary>
			public PickUpTreasureAction()
			{
				// No BaseScore is set here, so it stays 0 unless the owner's object initializer
				// sets it. The template's attack and supply treasure fields do that, with 3150 and
				// 3100.
				SetTwoPointSteps();
			}
		}
		
		/// <summary>
		/// 逃跑的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class EscapeFromEnemyAction : DistanceStepScore
		{
			/// <summary>
			/// 是否允许跑步
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public bool EnableRunning = true;
			
			/// <summary>
			/// 是否允许滚动
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public bool EnableRolling = true;
			
			/// <summary>
			/// 最小安全时间，单位：秒
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public float MinSafeTime = 1.1538461f;
			
			/// <summary>
			/// 最大安全时间，单位：秒
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public float MaxSafeTime = 1.5384616f;

			/// <summary>
			/// 低体力中断逃跑的阈值，单位：毫秒
			/// </summary>
			[ProtoField(5), FbField(5), XmlAttribute]
			public uint SafeDuration = 1000;

			/// <summary>
			/// 远处敌人靠近时的逃跑距离
			/// </summary>
			[ProtoField(6), FbField(6), XmlAttribute]
			public float LookAheadDistance = 8;
			
			/// <summary>
			/// 自身能力得分
			/// </summary>
			[ProtoField(7, Rule = ProtoFieldRule.Optional), FbField(7, Rule = FbFieldRule.Optional)]
			public CharacterPowerScore? SelfPowerScore;
			
			/// <summary>
			/// 敌人能力得分
			/// </summary>
			[ProtoField(8, Rule = ProtoFieldRule.Optional), FbField(8, Rule = FbFieldRule.Optional)]
			public CharacterPowerScore? EnemyPowerScore;

			/// <summary>
			/// 是否正在翻滚的时候分数加成
			/// </summary>
			[ProtoField(9), FbField(9), XmlAttribute]
			public uint RollingScore = 50;

			/// <summary>
			/// 逃跑
			/// </summary>
			public EscapeFromEnemyAction()
			{
				// The escape rating starts from a base of 3400 and the default falling distance
				// curve, so nearer enemies raise the urge to flee.
				BaseScore = 3400;
				SetTwoPointSteps();
			}
			
			/// <inheritdoc />
			public override void Validate()
			{
				base.Validate();
				// Both power corrections are optional, and this check runs only when a value is
				// present.
				SelfPowerScore?.ValidateNotNull("自身能力得分修正");
				EnemyPowerScore?.ValidateNotNull("敌人能力得分修正");
			}

			/// <summary>
			/// 计算得分
			/// </summary>
			internal float CalculateScore(Character character, EnemyView.Enemy target, bool useRolling)
			{
				// Unlike the chase scoring, there is no running bonus here, only the rolling
				// bonus. Self power is measured on the fleeing character, and enemy power on the
				// target.
				var score = this.CalculateScore(target.Distance);
				if (SelfPowerScore != null) score += SelfPowerScore.CalculateScore(character);
				if (EnemyPowerScore != null) score += EnemyPowerScore.CalculateScore(target.Character);
				if (useRolling) score += RollingScore;
				return score;
			}
			
			/// <summary>
			/// 计算角色的最小安全距离
			/// </summary>
			internal float CalculateMinSafeDistance(Character character) => character.MaxSpeed * MinSafeTime;
			
			/// <summary>
			/// 计算角色的最大安全距离
			/// </summary>
			internal float CalculateMaxSafeDistance(Character character) => character.MaxSpeed * MaxSafeTime;
		}
		
		/// <summary>
		/// 角色战力分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class CharacterPowerScore : IConfg
		{
			/// <summary>
			/// 拥有冷却技能的分数
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public int SkillCooldownScore;
			
			/// <summary>
			/// 低AP跑步的分数
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public int LowRunningAPScore;
			
			/// <summary>
			/// 低AP翻滚的分数
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public int LowRollingAPScore;
			
			/// <summary>
			/// 手持道具的分数
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public int HoldingAttackItemScore;
			
			/// <summary>
			/// 手持道具/护盾/狂暴药剂等的分数
			/// </summary>
			[ProtoField(5), FbField(5), XmlAttribute]
			public int HoldingSupplyItemScore;

			void IConfg.Validate()
			{
			}

			/// <summary>
			/// 计算得分
			/// </summary>
			internal float CalculateScore(Character character)
			{
				// Each condition adds its own term independently, so all five can stack. AP below
				// both the running and the rolling minimums adds both low-AP scores.
				var score = 0f;
				if (character.CharacterSkill.IsCoolingDown) score += SkillCooldownScore;
				if (character.AP.Value < character.Template.RunningMinAP) score += LowRunningAPScore;
				if (character.AP.Value < character.Template.RollingMinAP) score += LowRollingAPScore;
				// Any held item counts here, whichever item it is.
				if (character.ItemPicker.IsHoldingItem) score += HoldingAttackItemScore;
				// If any one of the three listed buff slots is present, the supply-item score is
				// added once.
				if (character.BuffManager.HasBuffSlot(DataConfig.Battle.LuckyCloverBuffTemplateId) ||
				    character.BuffManager.HasBuffSlot(DataConfig.Battle.EnergyCookieBuffTemplateId) ||
				    character.BuffManager.HasBuffSlot(DataConfig.Battle.SkillPillBuffTemplateId)) score += HoldingSupplyItemScore;
				return score;
			}
		}
		
		/// <summary>
		/// 援助配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class RescueMouseAction : DistanceStepScore
		{
			/// <summary>
			/// 援助道具ID顺序
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public string[] RescueItems = ["Slingshot", "Shield", "ForceStaff", "BananaPeel", "Mucus"];

			/// <summary>
			/// 援助技能ID顺序
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public string[] RescueSkills = ["Inspiration", "SmokeBomb"];
			
			/// <summary>
			/// 距离猫的危险距离
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public float DangerDistance = 5;

			/// <summary>
			/// 距离猫的安全距离
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public float SafeDistance = 1.5f;

			/// <summary>
			/// 援助
			/// </summary>
			public RescueMouseAction()
			{
				// The rescue rating uses a base of 3200 and the default falling curve. The item
				// and skill ID lists are kept in priority order.
				BaseScore = 3200;
				SetTwoPointSteps();
			}
			
			/// <inheritdoc />
			public override void Validate()
			{
				base.Validate();
				// Both ID lists must contain entries. Validation runs after the base class has
				// sorted the distance steps.
				RescueItems.ValidateNotEmpty("援助道具");
				RescueSkills.ValidateNotEmpty("援助技能");
			}
		}
		
		/// <summary>
		/// 靠近奶酪灯的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class ApproachCheeseLampAction : DistanceStepScore
		{
			/// <summary>
			/// 靠近奶酪灯的半径
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public float ApproachRadius = 6;
			
			/// <summary>
			/// 启用靠近奶酪灯：按设置中的距离靠近奶酪灯奶酪灯，然后吃掉旁边的奶酪
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public bool EnableApproachCheese = false;
			
			/// <summary>
			/// 饥饿持续时间，到最大饥饿持续时间就开始靠近奶酪灯（如果关闭靠近奶酪灯为false，饥饿时间会一直增加）
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public uint MaxHungerDuration = 30_000;
			
			/// <summary>
			/// 饥饿化增加的分数
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public uint MaxHungerScore = 2000;
			
			/// <summary>
			/// 靠近奶酪灯
			/// </summary>
			public ApproachCheeseLampAction()
			{
				// Unlike the other actions, this curve rises with distance: 0 at 3 or closer, and
				// 1000 at 10 or beyond. A lamp 6.5 away adds 500.
				BaseScore = 2000;
				Steps = [
					new Step() { Distance = 3, Score = 0 }, 
					new Step() { Distance = 10, Score = 1000 }
				];
			}

			/// <summary>
			/// 根据距离和饥饿阈值计算靠近奶酪灯分数，<br></br>
			/// </summary>
			public float CalculateScore(float distance, uint hungerDuration)
			{
				// The hunger term grows linearly up to MaxHungerScore at MaxHungerDuration. For
				// example, with a distance of 6.5 and 15000 ms of hunger, the score is 2000 + 500
				// + 1000, plus the small proximity term.
				var score = CalculateScore(distance);
				score += MathUtils.Lerp(0, MaxHungerScore, 0, MaxHungerDuration, hungerDuration);
				
				return score;
			}
		}
		
		/// <summary>
		/// 吃能量瓶的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class EatEnergyPotionAction : DistanceStepScore
		{
			/// <summary>
			/// 每分数计算冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint CooldownDuration = 1000;
			
			/// <summary>
			/// 吃能量瓶
			/// </summary>
			public EatEnergyPotionAction()
			{
				// Uses a low base of 1200 with the default falling curve, so this action ranks
				// below most other distance-based actions at the same range.
				BaseScore = 1200;
				SetTwoPointSteps();
			}
		}
		
		/// <summary>
		/// 拾取能量瓶的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class PickUpEnergyPotionAction : DistanceStepScore
		{
			/// <summary>
			/// 每分数计算冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint CooldownDuration = 1000;
			
			/// <summary>
			/// 拾取能量瓶
			/// </summary>
			public PickUpEnergyPotionAction()
			{
				// Picking up a potion starts at 4000, and transporting one starts at 4100. So once
				// a potion is carried at a similar distance, the transport action outscores
				// another pickup.
				BaseScore = 4000;
				SetTwoPointSteps();
			}
		}
		
		/// <summary>
		/// 运送能量瓶的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class TransportEnergyPotionAction : DistanceStepScore
		{
			/// <summary>
			/// 启用运送最后一个能量瓶的配置
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public bool EnableTransportLastEnergyPotion = true;
			
			
			/// <summary>
			/// 运送能量瓶
			/// </summary>
			public TransportEnergyPotionAction()
			{
				BaseScore = 4100;
				SetTwoPointSteps();
			}
		}

		/// <summary>
		/// 使用技能的的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class UseSkillAction : IConfg
		{
			/// <summary>
			/// 敌人得分配置<br></br>
			/// 对敌人使用的技能有：猫火花、震波
			/// </summary>
			[ProtoField(3), FbField(3)]
			public EnemyScore? EnemyScore;
			
			/// <summary>
			/// 基础分数，主要用于使用【补给技能】的分数，【攻击技能】的分数主要参考【敌人得分配置】
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint BaseScore = 5000;
			
			/// <summary>
			/// 额外冷却时间，单位：毫秒；当角色有技能冷却减少效果时【额外冷却时间】依旧会生效
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public uint ExtraCooldownDuration = 1000;
			
			/// <summary>
			/// 释放任意门技能，回到任意门位置的分数<br></br>
			/// 当满足一定条件，AI会自动记录一个坐标，使用任意门回到记录的坐标
			/// </summary>
			[ProtoField(11), FbField(11), XmlAttribute]
			public uint UseAnywhereScore = 5000;
			
			/// <summary>
			/// 使用任意门技能-回到记录的坐标，记录坐标 后 与 恢复的坐标 的最小距离
			/// </summary>
			[ProtoField(12), FbField(12), XmlAttribute]
			public float UseAnywhereMinDistance = 3;

			/// <summary>
			/// 使用任意门技能，记录坐标 后最小计时，计时结束后 <b>【可以】</b> 触发任意门技能
			/// </summary>
			[ProtoField(13), FbField(13), XmlAttribute]
			public uint AnywhereTriggerMinStartTime = 500;
			
			/// <summary>
			/// 使用任意门技能，记录坐标 后最大计时；计时结束后 <b>【必须】</b> 触发任意门技能
			/// </summary>
			[ProtoField(14), FbField(14), XmlAttribute]
			public uint AnywhereTriggerMaxStartTime = 1500;
			
			/// <summary>
			/// 释放翻墙技能的分数，<br></br>
			/// 角色被围堵的时候或者追逐敌对玩家时（如果有拾取能力）自动释放
			/// </summary>
			[ProtoField(21), FbField(21), XmlAttribute]
			public uint ClimbOverWallScore = 5000;

			/// <summary>
			/// 使用挖地道技能的分数，<br></br>
			/// 角色被围堵的时候或者尝试逃跑并无法逃跑的时候自动释放
			/// </summary>
			[ProtoField(31), FbField(31), XmlAttribute]
			public uint TunnelScore = 5000;
			
			/// <summary>
			/// 挖地道技能行动步骤；每秒10步，300步就是30秒
			/// </summary>
			[ProtoField(32), FbField(32), XmlAttribute]
			public uint TunnelActionStepCount = 5;

			/// <summary>
			/// 角色挖地道时，每步的单位距离
			/// </summary>
			[ProtoField(33), FbField(33), XmlAttribute]
			public float TunnelActionStep = 0.2f;

			/// <summary>
			/// 角色挖地道时，角色附近阻挡物计算的墙长度，单位：米
			/// </summary>
			[ProtoField(34), FbField(34), XmlAttribute]
			public float TunnelActionWallLength = 0.75f;
			
			/// <summary>
			/// 释放闪现技能时，最小随机方向偏移角度
			/// </summary>
			[ProtoField(41), FbField(41), XmlAttribute]
			public float FlashRandomMinAngle = 0;
			
			/// <summary>
			/// 释放闪现技能时，最大随机方向偏移角度
			/// </summary>
			[ProtoField(42), FbField(42), XmlAttribute]
			public float FlashRandomMaxAngle = 0;
			
			/// <summary>
			/// 释放闪现技能时，是否进行射线检测
			/// </summary>
			[ProtoField(43), FbField(43), XmlAttribute]
			public bool FlashRaycastCheck = true;
			
			/// <summary>
			/// 释放闪现技能时，随机射线最大检测的百分比
			/// </summary>
			[ProtoField(44), FbField(44), XmlAttribute]
			public float FlashRaycastCheckDistancePercent = 0.8f;
			
			/// <summary>
			/// 释放闪现技能的最小距离
			/// </summary>
			[ProtoField(45), FbField(45), XmlAttribute]
			public float FlashMinDistance = 2;

			/// <summary>
			/// 释放闪现技能的最大距离
			/// </summary>
			[ProtoField(46), FbField(46), XmlAttribute]
			public float FlashMaxDistance = 5;
			
			/// <summary>
			/// 释放火花技能时，是否进行射线检测
			/// </summary>
			[ProtoField(51), FbField(51), XmlAttribute]
			public bool ThrowItemRaycastCheck = true; 
			
			/// <summary>
			/// 释放火花技能时，最小夹角
			/// </summary>
			[ProtoField(52), FbField(52), XmlAttribute]
			public float ThrowItemMinAngle = 0f;
			
			/// <summary>
			/// 释放火花技能时，最大夹角
			/// </summary>
			[ProtoField(53), FbField(53), XmlAttribute]
			public float ThrowItemMaxAngle = 0f;
			
			/// <summary>
			/// 释放冲锋技能时，最小随机方向偏移角度
			/// </summary>
			[ProtoField(61), FbField(61), XmlAttribute]
			public float RushRandomMinAngle = 0;

			/// <summary>
			/// 释放冲锋技能时，最大随机方向偏移角度
			/// </summary>
			[ProtoField(62), FbField(62), XmlAttribute]
			public float RushRandomMaxAngle = 0;
			
			/// <summary>
			/// 释放冲锋技能时，是否进行射线检测
			/// </summary>
			[ProtoField(63), FbField(63), XmlAttribute]
			public bool RushRaycastCheck = true;

			/// <summary>
			/// 释放冲锋技能时，最大射线检测的百分比
			/// </summary>
			[ProtoField(64), FbField(64), XmlAttribute]
			public float RushRaycastCheckDistancePercent = 0.8f;

			/// <summary>
			/// 释放冲锋技能的最小距离
			/// </summary>
			[ProtoField(65), FbField(65), XmlAttribute]
			public float RushMinDistance = 2;

			/// <summary>
			/// 释放冲锋技能的最大距离
			/// </summary>
			[ProtoField(66), FbField(66), XmlAttribute]
			public float RushMaxDistance = 5;

			/// <summary>
			/// 分值配置
			/// </summary>
			public UseSkillAction()
			{
				// The sub-curves are created inside the initializer and then given their default
				// steps below. The natural-enemy term starts at 5100, and the cheese-carrier term
				// starts at 3100.
				EnemyScore = new EnemyScore
				{
					BaseScore = 0,
					NatualEnemy = new DistanceStepScore { BaseScore = 5100 },
					CheeseTransporter = new DistanceStepScore { BaseScore = 3100 },
					MainTargetScore = 500
				};
				// A DistanceStepScore built directly has null Steps, so without these calls each
				// sub-curve would return only its base plus the proximity term.
				EnemyScore.NatualEnemy.SetTwoPointSteps();
				EnemyScore.CheeseTransporter.SetTwoPointSteps();
			}

			/// <inheritdoc />
			void IConfg.Validate()
			{
				// Four of the skill scores must be non-zero, and the return-to-anchor distance
				// must be positive. The enemy scoring object is not examined here.
				BaseScore.ValidateNotZero("使用技能");
				UseAnywhereScore.ValidateNotZero("释放任意门技能，回到任意门位置");
				UseAnywhereMinDistance.ValidateGreaterThanZero("释放任意门时，离开任意门的最小距离");
				ClimbOverWallScore.ValidateNotZero("释放翻墙技能的分数");
				TunnelScore.ValidateNotZero("使用挖地道技能的分数");
			}
		}
		
		/// <summary>
		/// 使用道具的的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class UseItemAction : IConfg
		{
			/// <summary>
			/// 敌人得分配置<br></br>
			/// 对敌人使用的道具有：猫捕捉器、香蕉皮、胶带、推推堂、弹弓、轮胎等<br></br>
			/// 奶酪位置附近使用的道具有：石油（也可以主动配置使用在场景的其他位置）
			/// </summary>
			[ProtoField(3), FbField(3)]
			public EnemyScore? EnemyScore;
			
			/// <summary>
			/// 基础分数，主要用于使用【补给道具】的分数，【攻击道具】的分数主要参考【敌人得分配置】
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint BaseScore = 5200;

			
			/// <summary>
			/// 额外冷却时间，单位：毫秒[货车道具不存在冷却，所以不生效]
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public uint ExtraCooldownDuration = 1000;
			
			/// <summary>
			/// 猫捕捉器的使用距离
			/// </summary>
			[ProtoField(11), FbField(11), XmlAttribute]
			public float CatcherUseDistance = 2f;
			
			/// <summary>
			/// 香蕉皮的使用距离
			/// </summary>
			[ProtoField(12), FbField(12), XmlAttribute]
			public float BananaPeelUseDistance = 2f;
			
			/// <summary>
			/// 石油的使用距离
			/// </summary>
			[ProtoField(13), FbField(13), XmlAttribute]
			public float GluePuddleUseDistance = 4;
			
			/// <summary>
			/// 推推烫的使用距离
			/// </summary>
			[ProtoField(14), FbField(14), XmlAttribute]
			public float PushUseDistance = 2;
			
			/// <summary>
			/// 弹弓的使用距离
			/// </summary>
			[ProtoField(15), FbField(15), XmlAttribute]
			public float SlingshotUseDistance = 4;
			
			/// <summary>
			/// 轮胎的使用距离
			/// </summary>
			[ProtoField(16), FbField(16), XmlAttribute]
			public float TireUseDistance = 2f;
			
			/// <summary>
			/// 猫捕捉器的重叠半径；猫捉虫器使用后的<b>50%</b>概率无法被拾取，该配置用于继续尝试拾取捉虫器
			/// </summary>
			[ProtoField(17), FbField(17), XmlAttribute]
			public float CatcherOverlapRadius = 1.5f;
			
			/// <summary>
			/// 释放假道具的分数
			/// </summary>
			[ProtoField(21), FbField(21), XmlAttribute]
			public uint FakeScore = 5100;

			/// <summary>
			/// 搜索附近老鼠的半径，用于释放假道具
			/// </summary>
			[ProtoField(22), FbField(22), XmlAttribute]
			public float FakeNearbyDistance = 3;
			
			/// <summary>
			/// 释放推推堂时，最小夹角
			/// </summary>
			[ProtoField(31), FbField(31), XmlAttribute]
			public float ThrowItemMinAngle = 0.0f;
			
			/// <summary>
			/// 释放推推堂时，最大夹角
			/// </summary>
			[ProtoField(32), FbField(32), XmlAttribute]
			public float ThrowItemMaxAngle = 0.0f;

			/// <summary>
			/// 分值配置
			/// </summary>
			public UseItemAction()
			{
				// This mirrors UseSkillAction, but with a natural-enemy base of 5200 and a
				// cheese-carrier base of 3200, so using an item slightly outranks using a skill
				// against the same target.
				EnemyScore = new EnemyScore
				{
					BaseScore = 0,
					NatualEnemy = new DistanceStepScore { BaseScore = 5200 },
					CheeseTransporter = new DistanceStepScore { BaseScore = 3200 },
					MainTargetScore = 500
				};
				// The default falling curves are attached after construction, because the object
				// initializer only sets the base scores.
				EnemyScore.NatualEnemy.SetTwoPointSteps();
				EnemyScore.CheeseTransporter.SetTwoPointSteps();
			}

			/// <inheritdoc />
			void IConfg.Validate()
			{
				// Only the base score is checked. The distances and the enemy scoring object are
				// accepted without checks.
				BaseScore.ValidateNotZero("使用道具");
			}
		}
		
		/// <summary>
		/// 加速&amp;翻滚的配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class RunnerAction : IConfg
		{
			/// <inheritdoc />
			void IConfg.Validate()
			{
			}
			
			/// <summary>
			/// 跑步消耗额外的体力
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint RunningExraAP = 3000;

			/// <summary>
			/// 跑步冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public uint RunningCooldownDuration = 5_000;

			/// <summary>
			/// 死亡后重置跑步冷却
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public bool ResetRunningCooldownAfterDeath = true;
			
			/// <summary>
			/// 翻滚消耗额外的体力
			/// </summary>
			[ProtoField(11), FbField(11), XmlAttribute]
			public uint RollingExraAP = 1000;

			/// <summary>
			/// 翻滚冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(12), FbField(12), XmlAttribute]
			public uint RollingCooldownDuration = 10000;

			/// <summary>
			/// 死亡后重置翻滚冷却
			/// </summary>
			[ProtoField(13), FbField(13), XmlAttribute]
			public bool ResetRollingCooldownAfterDeath = true;
			
			/// <summary>
			/// 滚动逃离的距离，如果追逐过程中进入翻滚状态<br></br>
			/// 会优先滚动而不是追逐，滚动翻滚逃离该距离后玩家如果离开了翻滚距离则调用追逐移动到猎物位置
			/// </summary>
			[ProtoField(14), FbField(14), XmlAttribute]
			public float RollingEscapeDistance = 2;

		}
		
		/// <summary>
		/// 躲藏草丛的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class HideInGrassAction : IConfg
		{
			/// <inheritdoc />
			void IConfg.Validate()
			{
			}

			/// <summary>
			/// 躲藏在草丛的奶酪分数，奶酪越少分数越高
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint BaseScore = 1100;

			/// <summary>
			/// 终止躲藏的距离
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public float AbortHidingDistance = 2;

			/// <summary>
			/// <br></br>
			/// 为0时只要没有老鼠接近，AI会持续躲藏，迅速调用会导致【牵丝问题】,该问题后续可能可以通过特效来缓解。
			/// </summary>
			[ProtoField(3), FbField(3), XmlAttribute]
			public uint StayHidingScore = 100;
			
			/// <summary>
			/// 开启躲藏在草丛中，猫时无法主动搜索老鼠
			/// </summary>
			[ProtoField(4), FbField(4), XmlAttribute]
			public bool HideInGrassIgnoreMouseCount = false;

			/// <summary>
			/// 躲藏草丛，发现猫时，猫的半径。在这个半径之外不触发躲藏草丛行为。
			/// </summary>
			[ProtoField(5), FbField(5), XmlAttribute]
			public float HideInGrassFindCatRadius = 8f;
		}
		
		/// <summary>
		/// 吃奶酪的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class EatCheeseAction : DistanceStepScore
		{
			/// <summary>
			/// 每分数计算冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint CooldownDuration = 1000;
			
			/// <summary>
			/// 危险分数，按当前生命值折算
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public uint DangerScore = 1000;
			
			/// <summary>
			/// 吃奶酪
			/// </summary>
			public EatCheeseAction()
			{
				// No steps are assigned, so the distance score here is 3200 plus the proximity
				// bonus alone.
				BaseScore = 3200;
			}

			/// <summary>
			/// 根据距离和生命值计算得分
			/// </summary>
			internal float CalculateScore(Character character, float distance)
			{
				var score = CalculateScore(distance);
				// The danger term is inversely proportional to current HP, so a lower HP gives a
				// stronger pull to eat. For example, with 1000 / 4 HP, 250 is added. A character
				// that is not alive gets 0.
				var dangerScore = character.Life.IsAlive ? (float)DangerScore / (float)character.Life.HP : 0f;
				return score + dangerScore;
			}
		}
		
		/// <summary>
		/// 拾取奶酪的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class PickUpCheeseAction : DistanceStepScore
		{
			/// <summary>
			/// 每分数计算冷却时间，单位：毫秒
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public uint ScoreCooldownDuration = 1000;
			
			/// <summary>
			/// 拾取奶酪
			/// </summary>
			public PickUpCheeseAction()
			{
				// Picking up cheese uses the same base of 4000 as picking up a potion. Transport,
				// below, is likewise 4100 for both kinds.
				BaseScore = 4000;
				SetTwoPointSteps();
			}
		}
		
		/// <summary>
		/// 运送奶酪的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class TransportCheeseAction : DistanceStepScore
		{
			/// <summary>
			/// 启用运非最后一只奶酪的配置
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public bool EnableTransportLastCheese = true;
			
			/// <summary>
			/// 启用运获胜奶酪的配置
			/// </summary>
			[ProtoField(2), FbField(2), XmlAttribute]
			public bool EnableTransportWinningCheese = true;
			
			/// <summary>
			/// 运送奶酪
			/// </summary>
			public TransportCheeseAction()
			{
				// The base of 4100 sits above the pickup base of 4000, so carrying cheese stays
				// preferred over grabbing more at a similar distance.
				BaseScore = 4100;
				SetTwoPointSteps();
			}
		}
		
		/// <summary>
		/// 驾驶载具的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class DriveVehicleAction : DistanceStepScore
		{
			/// <summary>
			/// 驾驶载具
			/// </summary>
			public DriveVehicleAction()
			{
				// Driving a vehicle uses a base of 3000 with the default falling curve over
				// distance.
				BaseScore = 3000;
				SetTwoPointSteps();
			}
		}
		
		/// <summary>
		/// 解开炸弹的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class AbortTimeBombAction : DistanceStepScore
		{
			/// <summary>
			/// 解开炸弹分数配置
			/// </summary>
			public AbortTimeBombAction()
			{
				// No steps are assigned, so the bomb rating is 3300 plus only the proximity bonus,
				// whatever the distance.
				BaseScore = 3300;
			}
		}
		
		/// <summary>
		/// 追猫的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class ChaseCatAction : DistanceStepScore
		{
			/// <summary>
			/// 追逐猫分数配置
			/// </summary>
			public ChaseCatAction()
			{
				// Without steps, chasing a cat scores 2200 plus the proximity bonus at any range.
				BaseScore = 2200;
			}
		}
		
		
		/// <summary>
		/// 巡逻的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class PatrolAction : DistanceStepScore
		{
			/// <summary>
			/// 巡逻
			/// </summary>
			public PatrolAction()
			{
				// Patrol has the lowest base, 1000, and no steps, so it acts as the fallback when
				// no other action scores higher.
				BaseScore = 1000;
			}
		}
		
		/// <summary>
		/// 躲避角色重叠的分数配置
		/// </summary>
		[ProtoMessage, FbMessage]
		public class AvoidCharacterOverlapAction : TimeStepScore
		{
			/// <summary>
			/// 躲避角色重叠最大距离
			/// </summary>
			[ProtoField(1), FbField(1), XmlAttribute]
			public float MaxAvoidDistance = 2f;

			/// <summary>
			/// 躲避角色重叠
			/// </summary>
			public AvoidCharacterOverlapAction()
			{
				// The overlap rating starts at 2200 and rises with the time value. With the points
				// (0, 0) and (3000, 3000), it reaches 5200 at 3000 or more.
				BaseScore = 2200;
				SetTwoPointSteps(3000, 3000);
			}

			/// <inheritdoc />
			public override void Validate()
			{
				// The base class sorts the time steps first. The avoid distance must then be
				// positive.
				base.Validate();
				MaxAvoidDistance.ValidateGreaterThanZero("躲避距离");
			}
		}
	}
}
