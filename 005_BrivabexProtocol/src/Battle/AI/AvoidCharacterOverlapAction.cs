/*
 * Moves the character away when it overlaps a friendly character. The evaluator takes at most one
 * target, the overlapping friend reported by the observation, and scores it from how long the
 * overlap has lasted. It then plans a path to a point around the friend and runs it with
 * ApproachPositionState. The action continues only while the two are still close and the path is
 * unfinished.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System.Collections.Generic;


    internal struct AvoidCharacterOverlapAction : IAction
    {
        public readonly Character Friend;
        public readonly EscapePathFinder.Path Path;

        public AvoidCharacterOverlapAction(Character friend, EscapePathFinder.Path path)
        {
            this.Friend = friend;
            this.Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Any other AvoidCharacterOverlapAction counts as the same, whichever friend it
            // concerns.
            return other is AvoidCharacterOverlapAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachPositionState(this.Path));
        }

        public override string ToString()
        {
            return $"{nameof(AvoidCharacterOverlapAction)}";
        }

        internal class Evaluator : ActionEvaluator<AvoidCharacterOverlapAction, Character>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<Character> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.AvoidCharacterOverlap))
                {
                    return false;
                }
                var friend = this.Observation.GetOverlappingFriend();
                if (friend != null)
                {
                    targets.Add(friend);
                }
                // Returns true with an empty list when no friend overlaps.
                return true;
            }

            protected override float CalculateTargetScore(Character target)
            {
                return AgentTemplate.AvoidCharacterOverlap.CalculateScore(this.Observation.GetOverlapFriendDuration());
            }

            protected override AvoidCharacterOverlapAction? EvaluateNew(Character target)
            {
                // For radii 0.4 and 0.6 the sum is 1.0, so 2.0 is passed as the last argument of
                // GetAroundPosition, together with the template's MaxAvoidDistance.
                var sumRadius = this.Character.Collider.Radius + target.Collider.Radius;
                var position = this.Observation.GetAroundPosition(target.Collider, AgentTemplate.AvoidCharacterOverlap.MaxAvoidDistance, sumRadius * 2);
                var path = this.Observation.PathFinder.FindPath(position, true);
                return path == null ? (AvoidCharacterOverlapAction?)null : new AvoidCharacterOverlapAction(target, path);
            }

            protected override bool EvaluateContinue(AvoidCharacterOverlapAction action)
            {
                // A 0.1 margin is added to the summed radii. With radii 0.5 and 0.5 the limit is
                // 1.1, so the action continues only while the squared distance is below 1.21.
                var distance = this.Character.Collider.Radius + action.Friend.Collider.Radius + 0.1f;
                var distanceSquared = distance * distance;
                return this.Observation.QueryDistanceSquared(this.Character, action.Friend) < distanceSquared && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }
}
