/*
 * Sends a character carrying energy potions to a cheese lamp. This happens only while the cheese
 * spawner is idle and the potions would not already push the spawner past its spawn threshold.
 * Candidate lamps are scored by distance, a path is found to the chosen lamp, and the runner
 * approaches the lamp along it. Starting requires a full potion load, while continuing requires
 * only that at least one potion is still carried.
 */
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct TransportEnergyPotionAction : IAction
    {
        public readonly CheeseLamp Lamp;
        public readonly EscapePathFinder.Path Path;

        public TransportEnergyPotionAction(CheeseLamp lamp, EscapePathFinder.Path path)
        {
            Lamp = lamp;
            Path = path;
        }

        #region IAction

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as TransportEnergyPotionAction?;
            // Actions match by lamp alone, not by path.
            return actualOther != null && actualOther.Value.Lamp == Lamp;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachSceneElementState(Lamp.Element, Path));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "TransportEnergyPotionAction", Lamp);
        }

        #endregion IAction

        //####################################################################

        #region Evaluator

        internal class Evaluator : ActionEvaluator<TransportEnergyPotionAction, CheeseLamp>
        {
            public Evaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override bool FilterTargets(IList<CheeseLamp> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.TransportEnergyPotion))
                    return false;

                // The strict start check requires IsFullEnergyPotion.
                if (!CanTransportPotion(true))
                    return false;

                // Every lamp in the scene is a candidate; unlike storage spots, there is no team
                // filter, only the danger check.
                foreach (var lamp in Character.Scene.CheeseLamps)
                {
                    if (Observation.IsEnemyDangerous(lamp.Transform.Position))
                        continue;

                    targets.Add(lamp);
                }

                return true;
            }

            protected override float CalculateTargetScore(CheeseLamp target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);

                return AgentTemplate.TransportEnergyPotion.CalculateScore(distance);
            }

            protected override TransportEnergyPotionAction? EvaluateNew(CheeseLamp target)
            {
                // A null path drops this lamp as a target.
                var path = Observation.PathFinder.FindPath(target.Element, null, true, -1, -1, false);
                if (path != null)
                    return new TransportEnergyPotionAction(target, path);

                return null;
            }

            protected override bool EvaluateContinue(TransportEnergyPotionAction action)
            {
                // The looser continue check lets a trip that has started finish as long as any
                // potion remains.
                if (!CanTransportPotion(false))
                    return false;

                return action.Path.IsValid && !action.Path.IsCompleted;
            }

            /// <summary>
            /// isStart selects between the full-load requirement and the at-least-one-potion
            /// requirement. The spawner-idle and last-potion rules apply in both cases.
            /// </summary>
            private bool CanTransportPotion(bool isStart)
            {
                // can only transport energy potion when the energe density is as full as possible
                if (!Character.Scene.CheeseSpawner2.IsIdle)
                    return false;

                if (isStart)
                {
                    if (!Character.EnergyPotionPicker.IsFullEnergyPotion)
                        return false;
                }
                else
                {
                    if (Character.EnergyPotionPicker.EnergyPotionCount == 0)
                        return false;
                }

                // not transport last one
                if (!AgentTemplate.TransportEnergyPotion.EnableTransportLastEnergyPotion)
                {
                    // For example, with spawner energy 70, carried energy 40 and a SpawnEnergy of
                    // 100, the total is 110, which is at least 100, so transport is refused unless
                    // the template enables carrying the last potion.
                    var finalEnergy = Character.Scene.CheeseSpawner2.Energy + Character.EnergyPotionPicker.Energy;
                    if (finalEnergy >= Character.Scene.CheeseSpawner2.Template.SpawnEnergy)
                        return false;
                }

                return true;
            }
        }

        #endregion Evaluator
    }
}
