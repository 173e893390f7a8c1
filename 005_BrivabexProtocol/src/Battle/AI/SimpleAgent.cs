using Dvm;
using System;
namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The simple agent. This agent initiates the actions when it's on the idle state,
    /// </summary>
    internal abstract class SimpleAgent : Agent
    {
        /// <summary>
        /// The owner character of this agent.
        /// </summary>
        private Character m_character;

        /// <summary>
        /// The simple AI template.
        /// </summary>
        private SimpleAgentTemplate m_template;

        /// <summary>
        /// Create a new simple agent and attach to the specified character.
        /// </summary>
        /// <param name="character"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public static SimpleAgent Create(Character character, SimpleAgentTemplate template)
        {
            // Picks the agent subclass from the runtime type of Role, so each role gets its own
            // evaluator sequences. A new role needs its own case here, or creation throws.
            switch (character.Role)
            {
                case Cat cat:
                    return new SimpleCatAgent(character, template);
                case Mouse mouse:
                    return new SimpleMouseAgent(character, template);
                case Mimic mimic:
                    return new SimpleMimicAgent(character, template);
                default:
                    // A null Role matches no case and reaches this line, where ToString throws
                    // NullReferenceException instead.
                    throw new NotSupportedException(character.Role.ToString());
            }
        }

        /// <summary>
        /// Initialize a new instance of SimpleAgent class.
        /// </summary>
        /// <param name="character"></param>
        protected SimpleAgent(Character character, SimpleAgentTemplate template)
        {
            // Neither argument is checked for null; both are kept for the agent's lifetime.
            m_character = character;
            m_template = template;
        }


        /// <summary>
        /// Get the owner character of this agent.
        /// </summary>
        public Character Character { get { return m_character; } }

        /// <summary>
        /// Get the simple AI template.
        /// </summary>
        public SimpleAgentTemplate Template { get { return m_template; } }
    }
}
