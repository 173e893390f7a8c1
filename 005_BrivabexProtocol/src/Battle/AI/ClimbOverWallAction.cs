/*
 * Proposes climbing over a wall toward the nearest enemy while the character's skill is in use.
 * EvaluateNew searches within the field-of-view radius and proposes the action only when the
 * observation reports that the wall can be climbed to reach that enemy; ClimbOverWallState then
 * carries it out. The score is ClimbOverWallScore only for characters whose skill is ClimbOverWall
 * and whose template allows skill use, otherwise NegativeScore.
 */
namespace Brivabex.Protocol.Battle.AI
{

    internal struct ClimbOverWallAction : IAction
    {
        public readonly Character Target;

        public ClimbOverWallAction(Character target)
        {
            this.Target = target;
        }

        public bool IsSameAction(IAction other)
        {
            // Matches on the target character only.
            return other is ClimbOverWallAction eventAction && eventAction.Target == this.Target;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ClimbOverWallState(this.Target));
        }

        public override string ToString()
        {
            return $"{nameof(ClimbOverWallAction)} -> Target:{this.Target}";
        }

        internal class Evaluator : SimpleActionEvaluator
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                // Nothing is proposed unless the skill is currently being used, whatever enemies
                // are near.
                if (this.Character.CharacterSkill.IsBeingUsed)
                {
                    // The enemy is looked up within the character's own field-of-view radius
                    // rather than the template's view radius.
                    var nearestEnemy = this.Observation.GetNearestEnemy(this.Character.FieldOfView.Radius, true);
                    if (nearestEnemy != null && this.Observation.CanClimbOverWall(nearestEnemy.Character))
                    {
                        return new ClimbOverWallAction(nearestEnemy.Character);
                    }
                }
                return null;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                var climbOverWallAction = (ClimbOverWallAction)action;
                // Keeps climbing while the target is alive, still within the field-of-view radius
                // and still reachable over a wall. For example, a radius of 5 continues only while
                // the squared distance is at most 25.
                return climbOverWallAction.Target.Life.IsAlive && this.Observation.QueryDistanceSquared(this.Character, climbOverWallAction.Target) <= this.Character.FieldOfView.Radius * this.Character.FieldOfView.Radius && this.Observation.CanClimbOverWall(climbOverWallAction.Target);
            }

            protected override float CalculateTargetScore()
            {
                // Both conditions are needed; a character with a different skill gets
                // NegativeScore even when skill use is allowed.
                return this.Character.CharacterSkill is ClimbOverWall && AgentTemplate.CanDoAction(CharacterAIActionMask.UseCharacterSkill) ? AgentTemplate.UseSkill.ClimbOverWallScore : NegativeScore;
            }
        }
    }
}
