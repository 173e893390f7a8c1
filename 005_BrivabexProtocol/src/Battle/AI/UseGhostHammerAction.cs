/*
 * Lets a mouse strike a nearby visible cat with the ghost hammer. Filtering requires the action to
 * be allowed and both the mouse and Observation to report that the hammer can be used. It then
 * picks the first visible enemy cat within a slightly shortened hammer distance. The runner uses
 * the hammer on that cat, and the action lasts while the mouse is a ghost and the hammer is
 * preparing or releasing.
 */
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct UseGhostHammerAction : IAction
    {
        public readonly Character Target;

        public UseGhostHammerAction(Character target)
        {
            Target = target;
        }

        #region IAction

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as UseGhostHammerAction?;
            // Actions match only when they target the same character.
            return actualOther != null && actualOther.Value.Target == Target;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new UseGhostHammerState(Target));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "UseGhostHammerAction", Target);
        }

        #endregion IAction

        //####################################################################

        #region Evaluator

        internal class Evaluator : ActionEvaluator<UseGhostHammerAction, Character>
        {
            public Evaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override bool FilterTargets(IList<Character> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.UseGhostHammer))
                    return false;

                if (!Character.Mouse.CanUseGhostHammer() || !Observation.CanUseGhostHammer())
                    return false;

                // The padding shortens the configured range. For example, a hammer distance of 4
                // becomes 3 and is compared as 9 against squared distances.
                const float distancePadding = 1;
                var distance = DataConfig.Battle.MouseGhostHammerDistance - distancePadding;
                var distanceSquared = distance * distance;
                foreach (var enemy in Observation.EnemyView.Enemies)
                {
                    if (!enemy.IsVisible(true, false) || enemy.Character.Cat == null)
                        continue;

                    if (enemy.DistanceSquared > distanceSquared)
                        continue;

                    targets.Add(enemy.Character);
                    // Returns at the first qualifying cat, so at most one target is added, in the
                    // order of EnemyView.Enemies.
                    return true;
                }

                return false;
            }

            protected override float CalculateTargetScore(Character target)
            {
                // The score is the same for every target.
                return (float)AgentTemplate.UseGhostHammerScore;
            }

            protected override UseGhostHammerAction? EvaluateNew(Character target)
            {
                return new UseGhostHammerAction(target);
            }

            protected override bool EvaluateContinue(UseGhostHammerAction action)
            {
                // The ghost flag and one of the hammer flags must be set. The action ends as soon as
                // the ghost state ends or the hammer is neither preparing nor releasing.
                return Character.Mouse.IsGhost && (Character.Mouse.IsGhostHammerPreparing ||
                       Character.Mouse.IsGhostHammerReleasing);
            }
        }

        #endregion Evaluator
    }
}
