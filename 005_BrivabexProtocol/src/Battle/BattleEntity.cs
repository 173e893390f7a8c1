/*
 * Base for battle entities that casts its scene to BattleScene and exposes that scene's
 * GameManager.
 */
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    public class BattleEntity : Entity
    {
        public new BattleScene Scene => (BattleScene)base.Scene;

        public GameManager GameManager => Scene.GameManager;
    }
}
