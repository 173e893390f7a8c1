using System;
using System.Linq;
using Dvm;
namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The simple environment for a single character.
    /// </summary>
    internal class SimpleEnv : Env
    {
        /// <summary>
        /// AI template.
        /// </summary>
        private SimpleAgentTemplate m_template;

        /// <summary>
        /// The owner character of this environment.
        /// </summary>
        private Character m_character;

        /// <summary>
        /// The action of the character.
        /// </summary>
        private IAction m_action;

        /// <summary>
        /// The start time of the action.
        /// </summary>
        private uint m_actionStartTime;

        /// <summary>
        /// The target if the character is chasing mouse.
        /// </summary>
        private Character m_chaseMouseTarget;

        /// <summary>
        /// The start time the character chasing a mouse.
        /// </summary>
        private uint m_chaseMouseStartTime;

        /// <summary>
        /// The end time the character chasing a mouse.
        /// </summary>
        private uint m_chaseMouseEndTime;

        /// <summary>
        /// The cat the character is escaping from.
        /// </summary>
        private Character m_escapeCatTarget;

        /// <summary>
        /// Escaping from a target cat.
        /// </summary>
        private uint m_escapeCatStartTime;

        /// <summary>
        /// Stop escaping from a target cat.
        /// </summary>
        private uint m_escapeCatEndTime;

        /// <summary>
        /// When the trigger starts the anywhere.
        /// </summary>
        private uint m_anywhereTriggerStartTime;

        /// <summary>
        /// The last time when any skill (except item skill) cool down started.
        /// </summary>
        private uint m_lastSkillCompleteTime;

        /// <summary>
        /// The last time when an item used (including potion).
        /// </summary>
        private uint m_lastItemUsedTime;

        /// <summary>
        /// The last time when the character completed a running.
        /// </summary>
        private uint m_lastRunCompleteTime;

        /// <summary>
        /// The last time when the character completed a rolling.
        /// </summary>
        private uint m_lastRollCompleteTime;

        /// <summary>
        /// The last time when the character is dead.
        /// </summary>
        private uint m_lastDeathTime;

        /// <summary>
        /// The last time when useing the ghost hammer.
        /// </summary>
        private uint m_lastUseGhostHammerTime;

        /// <summary>
        /// The last time when scored.
        /// </summary>
        private uint? m_lastScoreTime;

        /// <summary>
        /// The last time when the character opened a supply treasure.
        /// </summary>
        private uint m_lastOpenSupplyTreasureTime;

        /// <summary>
        /// The last time when the character opened an attack treasure.
        /// </summary>
        private uint m_lastOpenAttackTreasureTime;

        /// <summary>
        /// The last time when the character completed an eating.
        /// </summary>
        private uint m_lastEatCheeseTime;

        /// <summary>
        /// The last time when the cat picked an energy potion.
        /// </summary>
        private uint m_lastPickEnergyPotionTime;

        /// <summary>
        /// The last time when the cat eated an energy potion.
        /// </summary>
        private uint m_lastEatEnergyPotionTime;

        /// <summary>
        /// The observation of the environment.
        /// </summary>
        private SimpleObservation m_observation;

        /// <summary>
        /// The view of the enemies.
        /// </summary>
        private EnemyView m_enemyView;

        /// <summary>
        /// The view of the path.
        /// </summary>
        private EscapePathFinder m_pathFinder;

        /// <summary>
        /// Create a new INSTANCE of Environment class.
        /// </summary>
        /// <param name="character">The owner character of the environment.</param>
        public SimpleEnv(SimpleAgentTemplate template, Character character)
        {
            m_template = template;
            m_character = character;
            m_action = IdleAction.Default;
            // ActionStartTime counts from construction until Step first sees a different action.
            m_actionStartTime = character.Simulator.Time;
            // SimpleObservation receives this before m_enemyView and m_pathFinder are assigned, so
            // its constructor must not read EnemyView or PathFinder.
            m_observation = new SimpleObservation(this);
            m_enemyView = new EnemyView(m_character, template.EnemyView);
            m_pathFinder = new EscapePathFinder(this, template.EscapePath);
            // Every handler attached here is detached in DisposeManaged under the same conditions.
            // A handler added without its removal keeps this environment reachable from the
            // character and still updating after disposal.
            m_character.CharacterSkill.OnUseStarted += Skill_OnUseStarted;
            m_character.CharacterSkill.OnCooldownStarted += Skill_OnCooldownStarted;
            if (m_character.ItemPicker != null) // Some map may not have supply.
                m_character.ItemPicker.OnItemUsed += ItemPicker_OnItemUsed;
            m_character.Runner.OnRunningCompleted += Runner_OnRunningCompleted;
            m_character.Runner.OnRollingCompleted += Runner_OnRollingCompleted;
            m_character.Life.OnDied += Life_OnDied;
            // Mouse is tested before Cat, so a character with both gets only the mouse handlers,
            // and one with neither gets only the common ones. Each branch assumes its role's
            // transporter, picker or eater is non-null.
            if (m_character.Mouse != null)
            {
                m_character.Mouse.OnHammerReleasingCompleted += Mouse_OnHammerReleasingCompleted;
                m_character.CheeseTransporter.OnTransportCompleted += CheeseTransporter_OnTransportCompleted;
                m_character.EnergyPotionPicker.OnPicked += EnergyPotionPicker_OnPicked;
            }
            else if (m_character.Cat != null)
            {
                m_character.Cat.OnAttacked += Cat_OnAttacked;
                m_character.CheeseEater.OnEatingCompleted += CheeseEater_OnEatingCompleted;
                m_character.EnergyPotionEater.OnEated += EnergyPotionEater_OnEated;
            }
            if (m_character.TreasureOperator != null) // Some map may not have treasure.
                m_character.TreasureOperator.OnTreasureOpened += TreasureOperator_OnTreasureOpened;
        }

        /// <summary>
        /// When overridden in derived class, disposes the managed resources.
        /// </summary>
        protected override void DisposeManaged()
        {
            // Must mirror the constructor's subscriptions one for one, including the null and role
            // checks.
            m_character.CharacterSkill.OnUseStarted -= Skill_OnUseStarted;
            m_character.CharacterSkill.OnCooldownStarted -= Skill_OnCooldownStarted;
            if (m_character.ItemPicker != null)
                m_character.ItemPicker.OnItemUsed -= ItemPicker_OnItemUsed;
            m_character.Runner.OnRunningCompleted -= Runner_OnRunningCompleted;
            m_character.Runner.OnRollingCompleted -= Runner_OnRollingCompleted;
            m_character.Life.OnDied -= Life_OnDied;
            if (m_character.Mouse != null)
            {
                m_character.Mouse.OnHammerReleasingCompleted -= Mouse_OnHammerReleasingCompleted;
                m_character.CheeseTransporter.OnTransportCompleted -= CheeseTransporter_OnTransportCompleted;
                m_character.EnergyPotionPicker.OnPicked -= EnergyPotionPicker_OnPicked;
            }
            else if (m_character.Cat != null)
            {
                m_character.Cat.OnAttacked -= Cat_OnAttacked;
                m_character.CheeseEater.OnEatingCompleted -= CheeseEater_OnEatingCompleted;
                m_character.EnergyPotionEater.OnEated -= EnergyPotionEater_OnEated;
            }
            if (m_character.TreasureOperator != null)
                m_character.TreasureOperator.OnTreasureOpened -= TreasureOperator_OnTreasureOpened;
            DisposableObject.SafeDispose(ref m_enemyView);
            DisposableObject.SafeDispose(ref m_observation);
            base.DisposeManaged();
        }

        /// <summary>
        /// Take an action in the environment and trig a reaction.
        /// </summary>
        /// <param name="action">The action is going to process.</param> 
        public override Observation Step(IAction action)
        {
            // IsSameAction and the type tests below need a non-null action. Rejecting null here
            // also keeps m_action non-null after construction.
            if (action == null)
                throw new ArgumentNullException("action");

            // Update the observation.
            m_enemyView.Step();

            // Start time resets only when IsSameAction reports a different action. Repeating the
            // same action keeps its start time, so ActionElapsedTime keeps growing.
            bool actionChanged = false;
            if (!m_action.IsSameAction(action))
            {
                m_action = action;
                m_actionStartTime = m_character.Simulator.Time;
                actionChanged = true;

                // Escape tracking changes only on an action change, and only for mice.
                if (m_character.Mouse != null) Step_EscapeCat();
            }

            // Chase tracking runs on every step for cats, because the target can expire with time
            // or the mouse's death while the action stays the same.
            if (m_character.Cat != null) Step_ChaseMouse(actionChanged);

            return m_observation;
        }

        /// <summary>
        /// The escape window is open while m_escapeCatStartTime &gt; m_escapeCatEndTime, and
        /// IsEscaping stays true for SafeDuration after it closes. Example: escape starts at 1000,
        /// another action starts at 1800, SafeDuration 500 → IsEscaping is true through 2299.
        /// Before any escape both times are 0, so IsEscaping is also true while Simulator.Time is
        /// below SafeDuration.
        /// </summary>
        private void Step_EscapeCat()
        {
            var isEscapingAction = m_action is RollingEscapeAction || m_action is RunningEscapeAction;
            if (isEscapingAction) // Start escaping
            {
                // A new escape action overwrites start time and target, even while an earlier
                // escape is still open.
                m_escapeCatStartTime = m_actionStartTime;
                if (m_action is RollingEscapeAction) m_escapeCatTarget = ((RollingEscapeAction)m_action).Target;
                else if (m_action is RunningEscapeAction) m_escapeCatTarget = ((RunningEscapeAction)m_action).Target;
            }
            else if (m_escapeCatStartTime > m_escapeCatEndTime) // Stop escaping.
            {
                // The end time is written only while a window is open, so later non-escape actions
                // don't move it.
                m_escapeCatEndTime = m_actionStartTime;
                m_escapeCatTarget = null;
            }
        }

        /// <summary>
        /// ChaseMouseEndTime 0 means the chase on the current target is still running.
        /// ChaseMouseStartTime 0 means there is no chase.
        /// </summary>
        private void Step_ChaseMouse(bool actionChanged)
        {
            if (actionChanged)
            {
                // A new RunningChaseEnemyAction on the same mouse keeps the existing start and end
                // times.
                if (m_action is RunningChaseEnemyAction && ((RunningChaseEnemyAction)m_action).Enemy.Character != m_chaseMouseTarget)
                {
                    m_chaseMouseTarget = ((RunningChaseEnemyAction)m_action).Enemy.Character;
                    m_chaseMouseStartTime = m_actionStartTime;
                    m_chaseMouseEndTime = 0;
                }
                else if (m_chaseMouseTarget != null && m_chaseMouseEndTime == 0 && !(m_action is RunningChaseEnemyAction))
                {
                    // Set once per chase. Later action changes leave it alone until the target is
                    // cleared or replaced.
                    m_chaseMouseEndTime = m_actionStartTime;
                }
            }

            // && binds tighter than ||, so the cooldown test applies only once an end time is set.
            // Example: chase ends at 5000, TargetCooldownDuration 3000 → target is cleared on the
            // first step after 8000. A dead target is cleared at once.
            if (m_chaseMouseTarget != null && (m_chaseMouseTarget.Life.IsDead || m_chaseMouseEndTime > 0 && m_character.Simulator.Time - m_chaseMouseEndTime > m_template.ChaseMouse.TargetCooldownDuration))
            {
                m_chaseMouseTarget = null;
                // The end time is left as is; only target and start time reset.
                m_chaseMouseStartTime = 0; // Last chase stops.
            }
        }

        /// <summary>
        /// Records when the cooldown starts, and this is the value LastSkillCompleteTime returns.
        /// </summary>
        private void Skill_OnCooldownStarted(Skill sender)
        {
            m_lastSkillCompleteTime = sender.Simulator.Time;
        }

        private void Skill_OnUseStarted(Skill sender)
        {
            if (sender is Anywhere)
            {
                // The delay is drawn between the template's min and max start times as a float,
                // then truncated by the uint cast. Example: min 500, max 1500, draw 812.7 →
                // trigger at Time + 812. Each Anywhere use replaces any pending trigger time.
                uint delta = (uint)sender.Simulator.Random.Range((float)m_template.UseSkill.AnywhereTriggerMinStartTime, (float)m_template.UseSkill.AnywhereTriggerMaxStartTime);
                m_anywhereTriggerStartTime = sender.Simulator.Time + delta;
            }
        }

        private void ItemPicker_OnItemUsed(ItemPicker sender, PickableItem item)
        {
            m_lastItemUsedTime = sender.Simulator.Time;
        }

        private void Runner_OnRunningCompleted(Runner sender)
        {
            m_lastRunCompleteTime = sender.Simulator.Time;
        }

        private void Runner_OnRollingCompleted(Runner sender)
        {
            m_lastRollCompleteTime = sender.Simulator.Time;
        }

        /// <summary>
        /// Killer and reason are ignored; every death updates the time.
        /// </summary>
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            m_lastDeathTime = sender.Simulator.Time;
        }

        private void Mouse_OnHammerReleasingCompleted(Mouse sender)
        {
            m_lastUseGhostHammerTime = sender.Simulator.Time;
        }

        private void CheeseTransporter_OnTransportCompleted(CheeseTransporter sender, Cheese cheese)
        {
            // Shares LastScoreTime with Cat_OnAttacked. This field is nullable, so null means no
            // score yet, while the other times start at 0.
            m_lastScoreTime = sender.Simulator.Time;
        }

        private void Cat_OnAttacked(Cat sender, Character victim)
        {
            m_lastScoreTime = sender.Simulator.Time;
        }

        private void TreasureOperator_OnTreasureOpened(TreasureOperator sender, Treasure treasure, PickableItem item)
        {
            // Any treasure not marked IsSupply counts as an attack treasure.
            if (treasure.Template.IsSupply) m_lastOpenSupplyTreasureTime = sender.Simulator.Time;
            else m_lastOpenAttackTreasureTime = sender.Simulator.Time;
        }

        private void CheeseEater_OnEatingCompleted(CheeseEater sender, Cheese cheese)
        {
            m_lastEatCheeseTime = sender.Simulator.Time;
        }

        private void EnergyPotionPicker_OnPicked(EnergyPotionPicker sender)
        {
            m_lastPickEnergyPotionTime = sender.Simulator.Time;
        }

        private void EnergyPotionEater_OnEated(EnergyPotionEater sender, EnergyPotion potion)
        {
            m_lastEatEnergyPotionTime = sender.Simulator.Time;
        }

        /// <summary>
        /// Gets the owner character of this environment.
        /// </summary>
        public Character Character { get { return m_character; } }

        /// <summary>
        /// Gets the action of the character.
        /// </summary>
        public IAction Action { get { return m_action; } }

        /// <summary>
        /// Gets the start time of the action.
        /// </summary>
        public uint ActionStartTime { get { return m_actionStartTime; } }

        /// <summary>
        /// Gets the elapsed time of the current action.
        /// </summary>
        public uint ActionElapsedTime { get { return m_action == null ? 0 : MathUtils.SafeSub(m_character.Simulator.Time, m_actionStartTime); } }

        /// <summary>
        /// Gets the AI template.
        /// </summary>
        public SimpleAgentTemplate Template { get { return m_template; } }

        /// <summary>
        /// Gets the view of the enemies.
        /// </summary>
        public EnemyView EnemyView { get { return m_enemyView; } }

        /// <summary>
        /// Gets the view of the path.
        /// </summary>
        public EscapePathFinder PathFinder { get { return m_pathFinder; } }

        /// <summary>
        /// Gets the target if the character is chasing mouse.
        /// </summary>
        public Character ChaseMouseTarget { get { return m_chaseMouseTarget; } }

        /// <summary>
        /// Gets the cat the character is escaping from.
        /// </summary>
        public Character EscapeCatTarget { get { return m_escapeCatTarget; } }

        /// <summary>
        /// Gets the start time the character chasing a mouse.
        /// </summary>
        public uint ChaseMouseStartTime { get { return m_chaseMouseStartTime; } }

        /// <summary>
        /// Gets the end time the character chasing a mouse.
        /// </summary>
        public uint ChaseMouseEndTime { get { return m_chaseMouseEndTime; } }

        /// <summary>
        /// Gets when the trigger starts the anywhere.
        /// </summary>
        public uint AnywhereTriggerStartTime { get { return m_anywhereTriggerStartTime; } }

        /// <summary>
        /// Gets the last time when any skill (except item skill) cool down started.
        /// </summary>
        public uint LastSkillCompleteTime { get { return m_lastSkillCompleteTime; } }

        /// <summary>
        /// Gets the last time when an item used (including potion).
        /// </summary>
        public uint LastItemUsedTime { get { return m_lastItemUsedTime; } }

        /// <summary>
        /// Gets the last time when the character completed a running.
        /// </summary>
        public uint LastRunCompleteTime { get { return m_lastRunCompleteTime; } }

        /// <summary>
        /// Gets the last time when the character completed a rolling.
        /// </summary>
        public uint LastRollCompleteTime { get { return m_lastRollCompleteTime; } }

        /// <summary>
        /// Gets the last time when the character is dead.
        /// </summary>
        public uint LastDeathTime { get { return m_lastDeathTime; } }

        /// <summary>
        /// Gets the last time when using the ghost hammer.
        /// </summary>
        public uint LastUseGhostHammerTime { get { return m_lastUseGhostHammerTime; } }

        /// <summary>
        /// Gets if the character is escaping from a cat.
        /// </summary>
        public bool IsEscaping { get { return m_escapeCatStartTime > m_escapeCatEndTime || m_character.Simulator.Time - m_escapeCatEndTime < m_template.EscapeFromEnemy.SafeDuration; } }

        /// <summary>
        /// Gets the last time when scored.
        /// </summary>
        public uint? LastScoreTime { get { return m_lastScoreTime; } }

        /// <summary>
        /// Gets the last time when the character opened a supply treasure.
        /// </summary>
        public uint LastOpenSupplyTreasureTime { get { return m_lastOpenSupplyTreasureTime; } }

        /// <summary>
        /// Gets the last time when the character opened an attack treasure.
        /// </summary>
        public uint LastOpenAttackTreasureTime { get { return m_lastOpenAttackTreasureTime; } }

        /// <summary>
        /// Gets the last time when the character completed an eating.
        /// </summary>
        public uint LastEatCheeseTime { get { return m_lastEatCheeseTime; } }

        /// <summary>
        /// Gets the last time when the cat picked an energy potion.
        /// </summary>
        public uint LastPickEnergyPotionTime { get { return m_lastPickEnergyPotionTime; } }

        /// <summary>
        /// Gets the last time when the cat eated an energy potion.
        /// </summary>
        public uint LastEatEnergyPotionTime { get { return m_lastEatEnergyPotionTime; } }
    }
}
