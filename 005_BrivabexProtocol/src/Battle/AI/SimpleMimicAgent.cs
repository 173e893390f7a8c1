using Dvm;
namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The simple mimic agent.
    /// </summary>
    internal class SimpleMimicAgent : SimpleAgent
    {
        /// <summary>
        /// Emergency action evaluation sequence used when alive.
        /// </summary>
        private ActionEvaluatorSequence m_emergencySeq;

        /// <summary>
        /// Normal action evaluation sequence used when alive.
        /// </summary>
        private ActionEvaluatorSequence m_normalSeq;

        /// <summary>
        /// Create a new INSTANCE of Agent class.
        /// </summary>
        /// <param name="character"></param>
        public SimpleMimicAgent(Character character, SimpleAgentTemplate template) : base(character, template)
        {
            // Same emergency rules as the cat. They are checked first on every call with
            // forceNewAction false.
            m_emergencySeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                new AbortTrampolineAimAction.Evaluator(this),
                new WaitForMovableAction.Evaluator(this),
                new MoveThroughOneWayPassageAction.Evaluator(this),
                new AbortVehicleDrivingAction.Evaluator(this),
            });

            // MimicAction is the only normal rule, so when it offers nothing the mimic idles.
            // Unlike the mouse agent, there is no split between alive and dead.
            m_normalSeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                new MimicAction.Evaluator(this),
            });
        }

        /// <summary>
        /// When overridden in derived class, disposes the managed resources.
        /// </summary>
        protected override void DisposeManaged()
        {
            // Both sequences are released before base.DisposeManaged.
            DisposableObject.SafeDispose(ref m_emergencySeq);
            DisposableObject.SafeDispose(ref m_normalSeq);
            base.DisposeManaged();
        }

        /// <summary>
        /// Get the best action based on current observation.
        /// </summary>
        /// <param name="observation">The observation of the environment.</param>
        /// <returns>The action for next step.</returns>
        public override IAction GetBestAction(Observation observation, bool forceNewAction)
        {
            // Throws InvalidCastException unless given a SimpleObservation.
            var obs = (SimpleObservation)observation;
            IAction action;
            if (m_emergencySeq.Evaluate(obs, false, out action)) // We don't consider the previous action in emergency state.
                return action;
            else if (m_normalSeq.Evaluate(obs, forceNewAction, out action))
                return action;
            else
                return IdleAction.Default;
        }
    }
}
