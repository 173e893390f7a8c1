/*
 * Proposes picking up a cheese to carry it away. FilterTargets keeps cheeses that this character's
 * CheeseTransporter can take, that pass the shared CanTransportCheese rules, that no other AI has
 * targeted and that are away from dangerous enemies. Each is scored by distance and reached by a
 * path to the cheese's item, run by ApproachCheeseToTransportState. CanTransportCheese is checked
 * again in EvaluateContinue, so a change in team score, idle cheese count or score time can end
 * the action midway.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    internal struct PickUpCheeseAction : IAction
    {
        public readonly Cheese Cheese;
        public readonly EscapePathFinder.Path Path;

        public PickUpCheeseAction(Cheese cheese, EscapePathFinder.Path path)
        {
            this.Cheese = cheese;
            this.Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // The same cheese means the same action, whatever the path.
            return other is PickUpCheeseAction eventAction && eventAction.Cheese == this.Cheese;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachCheeseToTransportState(this.Cheese, this.Path));
        }

        public override string ToString()
        {
            return $"{nameof(PickUpCheeseAction)} -> {this.Cheese}";
        }

        internal class Evaluator : ActionEvaluator<PickUpCheeseAction, Cheese>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<Cheese> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.PickUpCheese))
                {
                    return false;
                }
                foreach (var cheese in this.Character.Scene.Cheeses)
                {
                    if (!cheese.CanBeTransported(this.Character.CheeseTransporter))
                    {
                        continue;
                    }
                    if (!this.CanTransportCheese(cheese))
                    {
                        continue;
                    }
                    if (this.Observation.IsTargetedByOtherAI(cheese))
                    {
                        continue;
                    }
                    if (this.Observation.IsEnemyDangerous(cheese.Transform.Position))
                    {
                        continue;
                    }
                    targets.Add(cheese);
                }
                return true;
            }

            protected override float CalculateTargetScore(Cheese target)
            {
                var distance = this.Observation.CalculateDistance(target.Transform, this.Character.Transform);
                return AgentTemplate.PickUpCheese.CalculateScore(distance);
            }

            protected override PickUpCheeseAction? EvaluateNew(Cheese target)
            {
                var path = this.Observation.PathFinder.FindPath(target.Item, true);
                return path == null ? (PickUpCheeseAction?)null : new PickUpCheeseAction(target, path);
            }

            protected override bool EvaluateContinue(PickUpCheeseAction action)
            {
                // Checked first, so the transport rules end the action even while the path is
                // still valid.
                if (!this.CanTransportCheese(action.Cheese))
                {
                    return false;
                }
                return action.Cheese.IsIdle && action.Path.IsValid && !action.Path.IsCompleted;
            }

            /// <summary>
            /// These rules are shared by filtering and continuation; any one failing rejects the
            /// cheese.
            /// </summary>
            private bool CanTransportCheese(Cheese cheese)
            {
                if (!this.Character.CheeseTransporter.CanTransportCheese())
                {
                    return false;
                }
                // Unless the template allows it, the last idle cheese is left alone: with one idle
                // cheese the count is 1, so the cheese is refused.
                if (!AgentTemplate.TransportCheese.EnableTransportLastCheese && this.Character.Scene.Cheeses.Count(c => c.IsIdle) <= 1)
                {
                    return false;
                }
                // With MaxScore 100 and Score 90 the remaining score is 10, so a cheese worth 10
                // team points or more is refused unless winning transports are enabled.
                var remainScore = MathUtils.SafeSub(this.Character.Team.MaxScore, this.Character.Team.Score);
                if (!AgentTemplate.TransportCheese.EnableTransportWinningCheese && remainScore <= cheese.TheTemplate.TeamScore)
                {
                    return false;
                }
                // With no score yet (null) the cooldown is skipped; otherwise a pickup within
                // ScoreCooldownDuration of the last score is refused.
                if (this.Observation.LastScoreTime != null && CurrentTime - this.Observation.LastScoreTime < AgentTemplate.PickUpCheese.ScoreCooldownDuration)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
