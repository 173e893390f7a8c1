/*
 * Steers a character that is tunneling toward a wall position away from a nearby enemy. The
 * evaluator starts the action only while the Tunnel skill is active and an enemy within the
 * minimum safe escape distance passes Observation.CanTunnel. It then asks Observation for a wall
 * position, and the runner moves the character there. The action continues until the character is
 * within the stop distance of that position or the enemy gets within the safe distance of it.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct TunnelAction : IAction
    {
        public readonly Character Enemy;
        public readonly Vector2D Position;

        public TunnelAction(Character enemy, Vector2D position)
        {
            Enemy = enemy;
            Position = position;
        }

        #region IAction

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as TunnelAction?;
            // Positions closer than squared distance 5 are treated as the same target. For
            // example, (0,0) and (2,1) give 4+1=5, which is not less than 5, so those two count as
            // different actions.
            return actualOther != null && actualOther.Value.Enemy == Enemy &&
                   Vector2D.DistanceSquared(actualOther.Value.Position, Position) < 5;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new TunnelState(Position));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "TunnelAction", Position);
        }

        #endregion IAction

        #region Evaluator

        internal class Evaluator : SimpleActionEvaluator
        {
            public Evaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                var skill = Character.CharacterSkill as Tunnel;
                // Starting requires the Tunnel skill and an active tunnel.
                if (skill != null && skill.IsTunneling)
                {
                    var nearestEnemy = Observation.GetNearestEnemy(
                        AgentTemplate.EscapeFromEnemy.CalculateMinSafeDistance(Character), true);

                    if (nearestEnemy != null && Observation.CanTunnel(nearestEnemy.Character))
                    {
                        // Searches within the view radius using the template's step count, step
                        // length and wall length; a null result means no position was found.
                        var position = Observation.GetTunnelNearestWall(
                            nearestEnemy.Character, Character.FieldOfView.Radius,
                            AgentTemplate.UseSkill.TunnelActionStepCount,
                            AgentTemplate.UseSkill.TunnelActionStep,
                            AgentTemplate.UseSkill.TunnelActionWallLength
                        );

                        if (position != null)
                            return new TunnelAction(nearestEnemy.Character, position.Value);
                    }
                }

                return null;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                var skill = Character.CharacterSkill as Tunnel;
                if (skill != null && !skill.IsTunneling)
                    return false;

                // The cast relies on the action passed in being a TunnelAction.
                var tunnelAction = (TunnelAction)action;

                // Distances are measured from collider centers, and the target position is
                // compared with the enemy's collider center too.
                var characterPos = Character.Collider.Position + Character.Collider.Center;
                var posDistanceSquared = Vector2D.DistanceSquared(characterPos, tunnelAction.Position);
                var stopDistanceSquared =
                    AgentTemplate.EscapePath.DefaultStopDistance * AgentTemplate.EscapePath.DefaultStopDistance;
                var enemyDistanceSquared =
                    Vector2D.DistanceSquared(tunnelAction.Position,
                                             tunnelAction.Enemy.Collider.Position + tunnelAction.Enemy.Collider.Center);
                var minEscpaeSafeDistance =
                    AgentTemplate.EscapeFromEnemy.CalculateMinSafeDistance(Character);
                var minSafeDistanceSquared = minEscpaeSafeDistance * minEscpaeSafeDistance;

                // For example, with a stop distance of 1 and the target 3 away, 9 > 1 holds. With
                // a minimum safe distance of 5 and the enemy 4 from the target, 16 > 25 fails, so
                // the action stops.
                if (posDistanceSquared > stopDistanceSquared && enemyDistanceSquared > minSafeDistanceSquared)
                    return true;

                return false;
            }

            protected override float CalculateTargetScore()
            {
                // Scored only for characters allowed to use skills whose skill is a Tunnel.
                return AgentTemplate.CanDoAction(CharacterAIActionMask.UseCharacterSkill) &&
                       Character.CharacterSkill is Tunnel
                           ? (float)AgentTemplate.UseSkill.TunnelScore
                           : NegativeScore;
            }
        }
        #endregion Evaluator
    }
}
