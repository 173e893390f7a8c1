/*
 * Shows a banana peel item in the scene. The peel model is hidden on release and shown once the
 * peel is used. While a character skates on it, the peel rides on that character and the character
 * plays its hurt animation. When skating ends away from its entity pawn, the peel returns itself
 * to the scene pool.
 */
using UnityEngine;
using Brivabex.Protocol.Battle;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    internal class BananaPeelPawn : ItemSceneElementPawn
    {
        private Transform m_model;

        private BananaPeel m_bananaPeel;

        public BananaPeelPawn()
        {
        }

        private void Awake()
        {
            // Unity runs Awake before Initialize, so m_model is already set when a peel that is
            // already used needs to be shown.
            m_model = transform.Find("BananaPeel");
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_bananaPeel = ((Item)Entity).BananaPeel;

            // A peel that is already used when the pawn is set up will not raise OnUsed again, so
            // its model is shown here directly.
            if (m_bananaPeel.IsUsed)
            {
                UpdateVisibility();
            }

            m_bananaPeel.OnUsed += BananaPeel_OnUsed;
            m_bananaPeel.OnSkatingStarted += OnSkatingStarted;
            m_bananaPeel.OnSkatingCompleted += OnSkatingCompleted;
        }

        protected override void OnRelease()
        {
            m_bananaPeel.OnUsed -= BananaPeel_OnUsed;
            m_bananaPeel.OnSkatingStarted -= OnSkatingStarted;
            m_bananaPeel.OnSkatingCompleted -= OnSkatingCompleted;

            // Hiding the model means a pooled instance starts out invisible the next time it is
            // used.
            m_model.gameObject.SetActive(false);
            
            base.OnRelease();
        }

        private void BananaPeel_OnUsed(PickableItem sender, ItemPicker picker)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            m_model.gameObject.SetActive(true);
        }

        private void OnSkatingStarted(BananaPeel sender, BananaPeelSkater transporter)
        {
            CharacterPawn cp = transporter.Character.Context as CharacterPawn;
            if (cp != null)
            {
                // Attaching the peel to the avatar root at zero local offset makes it travel with
                // the skating character.
                transform.parent = cp.AvatarRoot;
                transform.localPosition = Vector3.zero;

                cp.GetComponent<CharacterAnimationPawn>().PlayAnimation("Hurt");
            }
        }

        private void OnSkatingCompleted(BananaPeel sender, BananaPeelSkater transporter)
        {
            // Only a peel that OnSkatingStarted moved onto a character goes back to the pool; a
            // peel still under its entity pawn stays where it is.
            if (transform.parent != EntityPawn.transform)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }
    }
}
