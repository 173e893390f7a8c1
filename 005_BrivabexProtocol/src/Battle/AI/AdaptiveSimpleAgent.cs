/*
 * Wraps a SimpleAgent chosen from the template by how far the character's team leads or trails the
 * enemy team. Each GetBestAction call first picks an agent template id for the current score gap.
 * It replaces and disposes the inner agent only when that id changes, then passes the call on to
 * the inner agent.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using Dvm;
    using Physics;

    internal class AdaptiveSimpleAgent : Agent
    {
        private Character m_character;
        private AdaptiveSimpleAgentTemplate m_template;
        /// <summary>
        /// Null until the first GetBestAction call creates it.
        /// </summary>
        private SimpleAgent m_agent;

        public AdaptiveSimpleAgent(Character character, AdaptiveSimpleAgentTemplate template)
        {
            m_character = character;
            m_template = template;
        }

        public override IAction GetBestAction(Observation observation, bool forceNewAction)
        {
            SelectBestAgent(observation);

            return m_agent.GetBestAction(observation, forceNewAction);
        }

        private void SelectBestAgent(Observation observation)
        {
            var delta = CalculateDeltaScore();
            AdaptiveSimpleAgentTemplate.Condition condition = null;
            // The first condition in array order whose inclusive range holds the gap wins.
            // Example: gap -2 with ranges [-5,-1] then [-3,3] picks the first one.
            for (int i = 0; i < m_template.Conditions.Length; ++i)
            {
                var c = m_template.Conditions[i];
                if (c.MinDeltaScore <= delta && c.MaxDeltaScore >= delta)
                {
                    condition = c;
                    break;
                }
            }

            // With no matching range, the template's fallback id is used.
            var newAgentTemplateId = condition?.AgentTemplateId ?? m_template.FallbackAgentTemplateId;
            // Keeping the same template keeps the existing agent and whatever state it holds. On
            // the first call m_agent is null, so the comparison fails and an agent is created.
            if (m_agent?.Template.Id == newAgentTemplateId)
                return;

            if (DataConfig.AI.EnableDebug)
            {
                m_character.LogDebug("{0} ({1}ms): Change agent: {2} -> {3}",
                    m_character, m_character.Simulator.Time,
                    m_agent?.Template.Id, newAgentTemplateId);
            }

            // The old agent is disposed before its replacement is built.
            DisposableObject.SafeDispose(ref m_agent);

            var template = DataConfig.AI.FindElement<SimpleAgentTemplate>(newAgentTemplateId);
            m_agent = SimpleAgent.Create(m_character, template);
        }

        private int CalculateDeltaScore()
        {
            ProcessController processController = m_character.GameManager.ProcessController;

            // Positive when the character's team is ahead, negative when behind; for example 12
            // against 15 gives -3.
            var delta = m_character.Team.Score - m_character.Team.EnemyTeam.Score;
            return (int)delta;
        }
    }
}
