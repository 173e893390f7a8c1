using Dvm;
using System.Linq;
namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The simple mouse agent. This agent evaluates the actions when it's on the idle state.
    /// </summary>
    internal class SimpleMouseAgent : SimpleAgent
    {
        /// <summary>
        /// Emergency action evaluation sequence used when alive.
        /// </summary>
        private ActionEvaluatorSequence m_emergencyAliveSeq;

        /// <summary>
        /// Emergency action evaluation sequence used when dead.
        /// </summary>
        private ActionEvaluatorSequence m_emergencyDeadSeq;

        /// <summary>
        /// Normal action evaluation sequence used when alive.
        /// </summary>
        private ActionEvaluatorSequence m_aliveSeq;

        /// <summary>
        /// Normal action evaluation sequence used when dead.
        /// </summary>
        private ActionEvaluatorSequence m_deadSeq;

        /// <summary>
        /// Create a new INSTANCE of Agent class.
        /// </summary>
        /// <param name="character"></param>
        public SimpleMouseAgent(Character character, SimpleAgentTemplate template) : base(character, template)
        {
            // Alive emergencies add AbortCheeseTransportAction to the rules the cat and mimic use.
            m_emergencyAliveSeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                new AbortTrampolineAimAction.Evaluator(this),
                new WaitForMovableAction.Evaluator(this),
                new MoveThroughOneWayPassageAction.Evaluator(this),
                new AbortVehicleDrivingAction.Evaluator(this),
                new AbortCheeseTransportAction.Evaluator(this),
            });

            // While dead, only WaitForMovableAction can take over from the normal sequence.
            m_emergencyDeadSeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                // We want a mouse to recover immediately once it's dead.
                new WaitForMovableAction.Evaluator(this),
            });

            // Evaluators are listed in rank order: skill use, then the wait, then escape and
            // time-bomb rules. All of these rank ahead of cheese, items and hiding, so escape is
            // weighed before collecting.
            m_aliveSeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            { 
                // We use skill with a predefined strategy.
                new UseSkillAction.Evaluator(this),

                // We wait for that the previous action is completed in order to avoid unnecessary actions.
                new WaitForMovableAction.Evaluator(this),

                // Escape from a cat? or stop?
                new TunnelAction.Evaluator(this),
                new UseAnywhereAction.Evaluator(this),
                new RollingEscapeAction.Evaluator(this),
                new RunningEscapeAction.MouseEvaluator(this),
                new AbortTimeBombBySpawnerAction.Evaluator(this),
                new AbortTimeBombByFriendAction.Evaluator(this),
                new AbortTimeBombBySelfAction.Evaluator(this),

                // Change to another action?
                new AvoidCharacterOverlapAction.Evaluator(this),
                new PickUpCheeseAction.Evaluator(this),
                new TransportCheeseAction.Evaluator(this),
                new ApproachEnergyPotionAction.PickUpEvaluator(this),
                new TransportEnergyPotionAction.Evaluator(this),
                new PickUpTreasureAction.Evaluator(this),
                new UseItemAction.Evaluator(this),
                new ApproachVehicleAction.Evaluator(this),
                new ApproachHidableAction.MouseEvaluator(this),
                new StayHidingAction.MouseEvaluator(this),
                new PatrolAction.Evaluator(this),
                new ApproachCheeseLampAction.Evaluator(this),
                new RescueFriendAction.Evaluator(this),
                new RunningChaseEnemyAction.ChaseCheeseTransporterEvaluator(this),
            });

            // Rules used while dead: the ghost hammer first, then chasing or escaping cats, with
            // lamps and patrol as fallbacks.
            m_deadSeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                new UseGhostHammerAction.Evaluator(this),
                new RunningChaseEnemyAction.ChaseCatEvaluator(this),
                new RunningEscapeAction.GhostEvaluator(this),
                new ApproachCheeseLampAction.Evaluator(this),
                new PatrolAction.Evaluator(this),
            });
        }

        /// <summary>
        /// When overridden in derived class, disposes the managed resources.
        /// </summary>
        protected override void DisposeManaged()
        {
            // All four sequences are released before base.DisposeManaged.
            DisposableObject.SafeDispose(ref m_emergencyAliveSeq);
            DisposableObject.SafeDispose(ref m_emergencyDeadSeq);
            DisposableObject.SafeDispose(ref m_aliveSeq);
            DisposableObject.SafeDispose(ref m_deadSeq);
            base.DisposeManaged();
        }

        /// <summary>
        /// Get the best action based on current observation.
        /// </summary>
        /// <param name="observation">The observation of the environment.</param>
        /// <returns>The action for next step.</returns>
        public override IAction GetBestAction(Observation observation, bool forceNewAction)
        {
            var obs = (SimpleObservation)observation;
            // Life state is read on every call, so the agent switches sequence pairs on the first
            // call after dying or reviving.
            if (this.Character.Life.IsAlive)
                return GetBestAction(m_emergencyAliveSeq, m_aliveSeq, obs, forceNewAction);
            else
                return GetBestAction(m_emergencyDeadSeq, m_deadSeq, obs, forceNewAction);
        }

        /// <summary>
        /// Shared by both life states. The emergency sequence runs first with forceNewAction false,
        /// then the normal sequence, and IdleAction.Default is the fallback.
        /// </summary>
        private IAction GetBestAction(ActionEvaluatorSequence emergencySeq, ActionEvaluatorSequence normalSeq, SimpleObservation observation, bool forceNewAction)
        {
            IAction action;
            if (emergencySeq.Evaluate(observation, false, out action)) // We don't consider the previous action in emergency state.
                return action;
            else if (normalSeq.Evaluate(observation, forceNewAction, out action))
                return action;
            else
                return IdleAction.Default;
        }
    }
}
