/*
 * Abstract result of Env.Step; subclasses supply the Reward value for that step.
 */
using Dvm;

namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class Observation : DisposableObject
    {
        public abstract float Reward { get; }
    }
}
