/*
 * Base for battle components that casts its scene to BattleScene and exposes that scene's
 * GameManager.
 */
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    public class BattleComponent : Component
    {
        public new BattleScene Scene => (BattleScene)base.Scene;

        public GameManager GameManager => Scene.GameManager;
    }
}
