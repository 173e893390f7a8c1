/*
 * A character AI whose state machine is driven by an Agent.Runner over a SimpleEnv and an Agent,
 * both built from the AI agent template named in the settings. Creating the state machine disposes
 * any earlier env and agent first, so repeated creation replaces them. ChangeAgentTemplate
 * rewrites the template id and restarts the AI only when the id differs. The remaining getters
 * inspect the env's current action to report what the character is doing. They return null, zero
 * or false while no env exists.
 */
using Brivabex.PathFinding;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Dvm;
using FastBuff;
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Battle.AI
{
    [ProtoMessage, FbMessage]
    public class StatedCharacterAISettings : SimulatorObject.ISettings
    {
        [ProtoField(1), FbField(1)]
        public string AIAgentTemplateId = "Default";
    }

    public class StatedCharacterAI : StatedAI
    {
        private SimpleEnv m_env;
        private Agent m_agent;

        internal override StateMachine CreateStateMachine()
        {
            DisposableObject.SafeDispose(ref m_env);
            DisposableObject.SafeDispose(ref m_agent);

            var character = (Character)Entity;

            m_env = CreateEnv(character);
            m_agent = CreateAgent(character);

            return new StateMachine(this, new Agent.Runner(m_env, m_agent));
        }

        private SimpleEnv CreateEnv(Character character)
        {
            SimpleAgentTemplate agentTemplate = null;
            // A simple template is used as is. An adaptive template builds the env from the simple
            // template named by FallbackAgentTemplateId. Any other template type throws
            // NotSupportedException.
            switch (AgentTemplate)
            {
                case SimpleAgentTemplate t0:
                    agentTemplate = t0;
                    break;

                case AdaptiveSimpleAgentTemplate t1:
                    agentTemplate = DataConfig.AI.FindElement<SimpleAgentTemplate>(t1.FallbackAgentTemplateId);
                    break;

                default:
                    throw new NotSupportedException(AgentTemplate.ToString());
            }

            return new SimpleEnv(agentTemplate, character);
        }

        private Agent CreateAgent(Character character)
        {
            // The agent comes from the settings id, while the env above comes from AgentTemplate,
            // which looks up the same id.
            var settings = (StatedCharacterAISettings)Settings;
            var agent = DataConfig.AI.FindElement(settings.AIAgentTemplateId);
            // A missing template throws ArgumentNullException whose message carries the unknown
            // id.
            if (agent == null)
                throw new ArgumentNullException($"Cannot find AI agent '{settings.AIAgentTemplateId}'");

            switch (agent)
            {
                case SimpleAgentTemplate t0:
                    // Simple templates go through the SimpleAgent.Create factory; adaptive
                    // templates go through the AdaptiveSimpleAgent constructor.
                    return SimpleAgent.Create(character, t0);

                case AdaptiveSimpleAgentTemplate t1:
                    return new AdaptiveSimpleAgent(character, t1);

                default:
                    throw new NotSupportedException(agent.ToString());
            }
        }

        public void ChangeAgentTemplate(string agentTemplateId)
        {
            // Passing the current id does nothing and does not restart.
            if (TheSettings.AIAgentTemplateId != agentTemplateId)
            {
                TheSettings.AIAgentTemplateId = agentTemplateId;
                RestartAI();
            }
        }

        public StatedCharacterAISettings TheSettings => (StatedCharacterAISettings)Settings;

        /// <summary>
        /// The template is looked up on every access rather than cached, so it always follows the
        /// current settings id.
        /// </summary>
        public AIAgentTemplate AgentTemplate => DataConfig.AI.FindElement(TheSettings.AIAgentTemplateId);

        #region Some actions
        public Mouse GetChasingMouse()
        {
            Mouse mouse;
            // Only a Cat whose current action is RunningChaseEnemyAction yields a result, and only
            // when the chased enemy's role is a Mouse; otherwise it returns null.
            if (m_env != null && m_env.Character.Role is Cat && m_env.Action is RunningChaseEnemyAction action)
                return (mouse = action.Enemy.Character.Role as Mouse) != null ? mouse : null;

            return null;
        }

        public EnergyPotion GetPickingEnergyPotion()
        {
            return m_env != null && m_env.Character.Role is Mouse && m_env.Action is ApproachEnergyPotionAction action ? action.EnergyPotion : null;
        }

        public Cheese GetPickingCheese()
        {
            return m_env != null && m_env.Character.Role is Mouse && m_env.Action is PickUpCheeseAction action ? action.Cheese : null;
        }

        public Character GetAbortingTimeBombFriend()
        {
            // Unlike the mouse-only getters, this one has no role check.
            return m_env != null && m_env.Action is AbortTimeBombBySelfAction action ? action.Target : null;
        }

        public Vehicle GetApproachVehicle()
        {
            return m_env != null && m_env.Action is ApproachVehicleAction action ? action.Vehicle : null;
        }

        public uint GetLastUseGhostHammerTime()
        {
            // Returns 0 when no env exists.
            return m_env != null ? m_env.LastUseGhostHammerTime : 0;
        }

        public CheeseLamp GetTransportingCheeseLamp()
        {
            // For Mouse characters, returns the Lamp of a current TransportEnergyPotionAction.
            return m_env != null && m_env.Character.Role is Mouse && m_env.Action is TransportEnergyPotionAction action ? action.Lamp : null;
        }

        public CheeseStorageSpot GetTransportingCheeseStorageSpot()
        {
            return m_env != null && m_env.Character.Role is Mouse && m_env.Action is TransportCheeseAction action ? action.Spot : null;
        }

        public Treasure GetPickingTreasure()
        {
            return m_env != null && m_env.Action is PickUpTreasureAction action ? action.Treasure : null;
        }

        public bool IsEnemyVisible(Character character, bool includePredict = true, bool includePerceive = true)
        {
            // Without an env, every character counts as not visible.
            return m_env != null ? m_env.EnemyView.IsVisible(character, includePredict, includePerceive) : false;
        }
        #endregion

        /// <summary>
        /// False when no env exists.
        /// </summary>
        public bool IsEscaping => m_env != null ? m_env.IsEscaping : false;
    }
}
