
/*
 * Triggers the character's Anywhere skill when it is in use, its trigger time has been reached,
 * and an enemy inside the minimum safe distance passes Observation.CanUseAnywhere. The runner
 * enters the releasing state for that skill. The action lasts as long as the skill reports
 * IsBeingUsed, and the score is a flat template value.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal struct UseAnywhereAction : IAction
    {
        public readonly Skill Skill;

        public UseAnywhereAction(Skill skill)
        {
            Skill = skill;
        }

        #region IAction

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as UseAnywhereAction?;
            // Any UseAnywhereAction matches any other, whatever skill it holds.
            return actualOther != null;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new AnywhereReleasingState(Skill));
        }

        public override string ToString()
        {
            return "UseAnywhereAction";
        }

        #endregion IAction

        //####################################################################

        #region Evaluator

        internal class Evaluator : ActionEvaluator<UseAnywhereAction>
        {
            public Evaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override bool FilterTarget()
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.UseCharacterSkill))
                    return false;

                var skill = Character.CharacterSkill as Anywhere;
                // Simulator time must have reached the trigger start time that Observation keeps.
                if (skill != null && skill.IsBeingUsed &&
                    Character.Simulator.Time >= Observation.AnywhereTriggerStartTime)
                {
                    var nearestEnemy = Observation.GetNearestEnemy(
                        AgentTemplate.EscapeFromEnemy.CalculateMinSafeDistance(Character), true);

                    // The skill's door, the enemy and the template's minimum use distance are all
                    // passed to Observation for the final check.
                    if (nearestEnemy != null &&
                        Observation.CanUseAnywhere(skill.AnywhereDoor, nearestEnemy.Character,
                                                   AgentTemplate.UseSkill.UseAnywhereMinDistance))
                        return true;
                }

                return false;
            }

            protected override float CalculateTargetScore()
            {
                return (float)AgentTemplate.UseSkill.UseAnywhereScore;
            }

            protected override UseAnywhereAction? EvaluateNew()
            {
                // The action stores the character's current skill.
                return new UseAnywhereAction(Character.CharacterSkill);
            }

            protected override bool EvaluateContinue(UseAnywhereAction action)
            {
                // The action ends once the skill stops being used.
                return action.Skill.IsBeingUsed;
            }
        }

        #endregion Evaluator
    }
}
