/*
 * Proposes walking to an idle broom so the character can drive it. The evaluator gathers candidate
 * brooms in FilterTargets and scores each by its distance to the character. It then plans a path
 * to the chosen broom's scene element, and the runner approaches that element with
 * ApproachSceneElementState. The action is kept while the character is not yet driving, the broom
 * stays idle and the path remains valid and unfinished.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System.Collections.Generic;

    using Brivabex.Protocol.Battle.Physics;

    internal struct ApproachVehicleAction : IAction
    {
        public readonly Vehicle Vehicle;
        public readonly EscapePathFinder.Path Path;

        public ApproachVehicleAction(Vehicle vehicle, EscapePathFinder.Path path)
        {
            this.Vehicle = vehicle;
            this.Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Compares the vehicle only, so a replanned path to the same broom is not treated as a
            // new action.
            return other is ApproachVehicleAction eventAction && eventAction.Vehicle == this.Vehicle;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachSceneElementState(this.Vehicle.Element, this.Path));
        }

        public override string ToString()
        {
            return $"{nameof(ApproachVehicleAction)} -> {this.Vehicle}";
        }

        internal class Evaluator : ActionEvaluator<ApproachVehicleAction, Vehicle>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Returns false when driving is not permitted or cannot start. Otherwise it returns
            /// true, even when no broom qualified and the list stays empty.
            /// </summary>
            protected override bool FilterTargets(IList<Vehicle> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.DriveVehicle))
                {
                    return false;
                }
                if (!this.Character.VehicleDriver.CanStartDriveVehicle())
                {
                    return false;
                }
                // A broom is skipped when it is busy, already targeted by another AI, or not
                // visible. For a mouse character only, it is also skipped when a dangerous enemy
                // is near its position.
                foreach (Broom broom in this.Character.Scene.Brooms)
                {
                    if (!broom.IsIdle)
                    {
                        continue;
                    }
                    if (this.Observation.IsTargetedByOtherAI(broom))
                    {
                        continue;
                    }
                    if (this.Character.Mouse != null && this.Observation.IsEnemyDangerous(broom.Transform.Position))
                    {
                        continue;
                    }
                    if (!this.Observation.IsVisible(broom))
                    {
                        continue;
                    }
                    targets.Add(broom);
                }
                return true;
            }

            protected override float CalculateTargetScore(Vehicle target)
            {
                var distance = this.Observation.CalculateDistance(target.Transform, this.Character.Transform);
                return AgentTemplate.DriveVehicle.CalculateScore(distance);
            }

            protected override ApproachVehicleAction? EvaluateNew(Vehicle target)
            {
                var path = this.Observation.PathFinder.FindPath(target.Element);
                return path == null ? (ApproachVehicleAction?)null : new ApproachVehicleAction(target, path);
            }

            protected override bool EvaluateContinue(ApproachVehicleAction action)
            {
                return !this.Character.VehicleDriver.IsDriving && action.Vehicle.IsIdle && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }
}
