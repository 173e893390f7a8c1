using Dvm;
namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The simple cat agent. This agent initiates the actions when it's on the idle state,
    /// </summary>
    internal class SimpleCatAgent : SimpleAgent
    {
        /// <summary>
        /// Emergency action evaluation sequence.
        /// </summary>
        private ActionEvaluatorSequence m_emergencySeq;

        /// <summary>
        /// Normal action evaluation sequence.
        /// </summary>
        private ActionEvaluatorSequence m_normalSeq;

        /// <summary>
        /// Create a new INSTANCE of Agent class.
        /// </summary>
        /// <param name="character"></param>
        public SimpleCatAgent(Character character, SimpleAgentTemplate template) : base(character, template)
        {
            // Checked before the normal sequence on every call and always with forceNewAction
            // false, so these rules take over from any ongoing normal action.
            m_emergencySeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                new AbortTrampolineAimAction.Evaluator(this),
                new WaitForMovableAction.Evaluator(this),
                new MoveThroughOneWayPassageAction.Evaluator(this),
                new AbortVehicleDrivingAction.Evaluator(this),
            });

            // Evaluators are listed in rank order, so moving one changes which rule wins when
            // several apply. UseSkillAction sits ahead of WaitForMovableAction, so skill use is
            // still weighed while the previous action runs.
            m_normalSeq = new ActionEvaluatorSequence(this, new ActionEvaluator[]
            {
                // We use skill with a predefined strategy.
                new UseSkillAction.Evaluator(this),

                // We wait for that the previous action is completed in order to avoid unnecessary actions.
                new WaitForMovableAction.Evaluator(this),

                // Chase mouse even if it's hiding.
                new RunningChaseEnemyAction.ChaseMouseEvaluator(this),
                new RollingChaseEnemyAction.Evaluator(this),
                new ClimbOverWallAction.Evaluator(this),
                new FakeAction.Evaluator(this),
                new AvoidCharacterOverlapAction.Evaluator(this),
                new EatCheeseAction.Evaluator(this),
                new PickUpTreasureAction.Evaluator(this),
                new UseItemAction.Evaluator(this),
                new ApproachVehicleAction.Evaluator(this),
                new DodgeGhostHammerAction.Evaluator(this),
                new ApproachHidableAction.CatEvaluator(this),
                new StayHidingAction.CatEvaluator(this),
                new ChaseMouseGhostAction.Evaluator(this),
                new ApproachCheeseLampAction.Evaluator(this),
                new ApproachEnergyPotionAction.EatEvaluator(this),
                new AbortTimeBombBySpawnerAction.Evaluator(this),
                new AbortTimeBombByFriendAction.Evaluator(this),
                new AbortTimeBombBySelfAction.Evaluator(this),
                new PatrolAction.Evaluator(this),
                new RescueFriendAction.Evaluator(this),
            });
        }

        /// <summary>
        /// When overridden in derived class, disposes the managed resources.
        /// </summary>
        protected override void DisposeManaged()
        {
            // Both sequences are released before base.DisposeManaged, so the agent's own resources
            // go before the base teardown.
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
            // Throws InvalidCastException unless the environment passes a SimpleObservation, as
            // SimpleEnv.Step does.
            var obs = (SimpleObservation)observation;
            // When neither sequence yields an action, the cat falls back to IdleAction.Default.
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
