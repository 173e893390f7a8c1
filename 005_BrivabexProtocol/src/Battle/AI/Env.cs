/*
 * Step takes the agent's current action and returns the next Observation.
 */
using Dvm;

namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class Env : DisposableObject
    {
        public abstract Observation Step(IAction action);
    }
}
