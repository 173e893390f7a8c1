/*
 * Models one grass or curtain piece whose front and back leaves take their z rotation from a shake
 * config. Initialize places the piece at a local offset and picks a random grass or purdah shake
 * from the scene. The owning group calls UpdateLeafs every frame. Release drops the config.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    internal class GrassPawn : Pawn
    {
        private enum ShakeType
        {
            Grass,
            Purdah,
        }

        [SerializeField]
        private ShakeType m_shakeType;

        public Transform Front;
        public Transform Back;

        private ShakeConfig m_shake;

        public void Initialize(ScenePawn scenePawn, Vector2 position)
        {
            base.Initialize(scenePawn);
            transform.localPosition = position;

            SetPosition(0);

            // Each piece takes its own random config, so neighbouring pieces can sway differently.
            if (m_shakeType == ShakeType.Grass)
            {
                m_shake = ScenePawn.GetRandomGrassShake();
            }
            else if (m_shakeType == ShakeType.Purdah)
            {
                m_shake = ScenePawn.GetRandomPurdahShake();
            }
        }

        protected override void OnRelease()
        {
            m_shake = null;
            base.OnRelease();
        }

        /// <summary>
        /// Does nothing until Initialize has set a config, and again after release.
        /// </summary>
        public void UpdateLeafs()
        {
            if (m_shake != null)
            {
                UpdateLeaf(Front, m_shake.FrontLeaf);
                UpdateLeaf(Back, m_shake.BackLeaf);
            }
        }

        /// <summary>
        /// Copies the configured leaf angle into the z rotation and keeps the x and y rotation as
        /// they are.
        /// </summary>
        private void UpdateLeaf(Transform leaf, ShakeConfig.Leaf leafConfig)
        {
            var iSeaf = leaf.localEulerAngles;
            iSeaf.z = leafConfig.Angle;
            leaf.localEulerAngles = iSeaf;
        }
    }
}
