/*
 * Proposes eating an idle cheese. FilterTargets first checks that the action is allowed and that
 * the eating cooldown has passed, then collects idle cheeses no other AI has targeted. Each cheese
 * is scored from its distance, and a path to its item is planned. The runner approaches the cheese
 * along that path, or starts eating at once when the action has no path.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System.Collections.Generic;


    internal struct EatCheeseAction : IAction
    {
        public readonly Cheese Cheese;
        public readonly EscapePathFinder.Path Path;

        public EatCheeseAction(Cheese cheese, EscapePathFinder.Path path)
        {
            this.Cheese = cheese;
            this.Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            return other is EatCheeseAction eventAction && eventAction.Cheese == this.Cheese;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // EvaluateNew here only builds actions that have a path, so the EatCheeseState branch
            // serves actions created with a null path.
            return this.Path != null ? new ActionRunner(runner, new ApproachCheeseToEatState(this.Cheese, this.Path)) : new ActionRunner(runner, new EatCheeseState());
        }

        public override string ToString()
        {
            return $"{nameof(EatCheeseAction)} -> {this.Cheese}";
        }

        internal class Evaluator : ActionEvaluator<EatCheeseAction, Cheese>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<Cheese> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.EatCheese))
                {
                    return false;
                }
                // With CurrentTime 10, LastEatCheeseTime 8 and a cooldown of 3, the elapsed 2 is
                // below 3, so no cheese is gathered.
                if (CurrentTime - this.Observation.LastEatCheeseTime < AgentTemplate.EatCheese.CooldownDuration)
                {
                    return false;
                }
                foreach (var cheese in this.Character.Scene.Cheeses)
                {
                    if (!cheese.IsIdle)
                    {
                        continue;
                    }
                    if (this.Observation.IsTargetedByOtherAI(cheese))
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
                return AgentTemplate.EatCheese.CalculateScore(this.Character, distance);
            }
            protected override EatCheeseAction? EvaluateNew(Cheese target)
            {
                var path = this.Observation.PathFinder.FindPath(target.Item, true);
                return path == null ? (EatCheeseAction?)null : new EatCheeseAction(target, path);
            }

            protected override bool EvaluateContinue(EatCheeseAction action)
            {
                // Once the character's CheeseEater holds this cheese, the action continues, so the
                // check below, which needs an idle cheese and an unfinished path, does not end it.
                if (this.Character.CheeseEater?.Cheese == action.Cheese)
                {
                    return true;
                }
                return action.Cheese.IsIdle && action.Path != null && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }
}
