/*
 * Proposes dodging a ghost hammer that threatens the character, either by rolling or by escaping
 * along a path. The evaluator prefers rolling whenever the observation allows it. Otherwise it
 * plans a path to an escape position away from the threatening mouse and records whether running
 * is possible. CreateRunner picks RollingState or RunningEscapeState from the stored flags, and
 * the dodge lasts while that mouse's ghost hammer is preparing or releasing.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using Brivabex.Physics;

    internal struct DodgeGhostHammerAction : IAction
    {
        public readonly Mouse Target;
        public readonly bool UseRolling;
        public readonly bool UseRunning;
        public readonly EscapePathFinder.Path EscapePath;

        /// <summary>
        /// The rolling variant sets UseRolling, leaves UseRunning false and has no escape path.
        /// </summary>
        public DodgeGhostHammerAction(Mouse target) : this(target, true, false, null)
        {
            this.Target = target;
        }

        /// <summary>
        /// In the escape variant UseRolling is false and the path feeds RunningEscapeState.
        /// </summary>
        public DodgeGhostHammerAction(Mouse target, bool useRunning, EscapePathFinder.Path path) : this(target, false, useRunning, path)
        {
        }

        private DodgeGhostHammerAction(Mouse target, bool useRolling, bool useRunning, EscapePathFinder.Path path)
        {
            this.Target = target;
            this.UseRolling = useRolling;
            this.UseRunning = useRunning;
            this.EscapePath = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Both flags are compared, so switching between rolling, running and walking away from
            // the same mouse counts as a new action.
            return other is DodgeGhostHammerAction eventAction && eventAction.Target == this.Target && eventAction.UseRolling == this.UseRolling && eventAction.UseRunning == this.UseRunning;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return this.UseRolling ? new ActionRunner(runner, new RollingState(this.Target.Character, null)) : new ActionRunner(runner, new RunningEscapeState(this.EscapePath, this.UseRunning));
        }

        public override string ToString()
        {
            return $"{nameof(DodgeGhostHammerAction)} -> {this.Target}";
        }

        internal class Evaluator : SimpleActionEvaluator
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                var target = this.Observation.GetThreatenedGhostHammer();
                if (target == null)
                {
                    return null;
                }
                {
                    // Rolling is tried first and returns at once, so no escape path is planned
                    // when a roll is possible.
                    var want = this.Observation.CanRoll();
                    if (want)
                    {
                        return new DodgeGhostHammerAction(target);
                    }
                }
                {
                    // When running is not possible the action is still made, with UseRunning
                    // false; only a missing path yields null.
                    var want = this.Observation.CanRun();
                    var position = this.Observation.GetEscapePosition(target.Character);
                    var path = this.Observation.PathFinder.FindPath(position, true);
                    return path == null ? null : new DodgeGhostHammerAction(target, want, path);
                }
            }

            protected override bool EvaluateContinue(IAction action)
            {
                var dodgeGhostHammerAction = (DodgeGhostHammerAction)action;
                return dodgeGhostHammerAction.Target.Mouse.IsGhostHammerPreparing || dodgeGhostHammerAction.Target.Mouse.IsGhostHammerReleasing;
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.DodgeGhostHammer) ? AgentTemplate.EscapeFromEnemy.BaseScore : NegativeScore;
            }
        }
    }
}
