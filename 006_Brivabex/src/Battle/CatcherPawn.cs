/*
 * Shows a catcher item tinted with its team's color. When a catch hits a character that has a
 * pawn, the catcher moves under that character's model root and plays a sound for the local
 * player. It then watches that character's buffs, and once the buff it caused is removed, it
 * returns itself to the pool. Release undoes the subscriptions and resets the model for reuse.
 */
using UnityEngine;
using Brivabex.Protocol.Battle;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    internal class CatcherPawn : ItemSceneElementPawn
    {
        private Transform m_model;

        private Catcher m_catcher;

        private BuffManager m_caughtBuffManager;

        private SpriteRenderer m_catcherSpriteRenderer;

        public CatcherPawn()
        {
        }

        private void Awake()
        {
            m_model = transform.Find("Catcher");
            m_catcherSpriteRenderer = m_model.GetComponent<SpriteRenderer>();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_catcher = ((Item)Entity).Catcher;

            m_catcher.OnCaught += Catcher_OnCaught;
            
            // A team without a color leaves the sprite's existing color unchanged.
            Color? teamColor = ScenePawn.GetTeamColor(m_catcher.Team.TeamId);
            if (teamColor.HasValue)
            {
                m_catcherSpriteRenderer.color = teamColor.Value;
            }
        }

        protected override void OnRelease()
        {
            m_catcher.OnCaught -= Catcher_OnCaught;
            if (m_caughtBuffManager != null)
            {
                m_caughtBuffManager.OnBuffRemoved -= BuffManager_OnBuffRemoved;
                m_caughtBuffManager = null;
            }
            m_catcher = null;
            // The model's local offset, changed during a catch, is reset so a reused instance
            // starts at the origin.
            m_model.localPosition = Vector3.zero;
            
            base.OnRelease();
        }
        
        private void Catcher_OnCaught(Catcher sender, Character target, bool hit)
        {
            // A miss leaves the catcher where it is.
            if (!hit)
                return;
            
            CharacterPawn cp = target.Context as CharacterPawn;
            if (cp)
            {
                transform.parent = cp.ModelRoot;
                SetPosition(m_model, (Vector2)cp.ModelRoot.position, 3);

                // The buff manager is stored so OnRelease can unsubscribe if the pawn is released
                // before the buff ends.
                target.BuffManager.OnBuffRemoved += BuffManager_OnBuffRemoved;
                m_caughtBuffManager = target.BuffManager;

                if (target.IsLocalCharacter)
                {
                    ScenePawn.SfxPlayer.Play("Motion", "MouseTriggerCatcher");
                }
            }
        }

        private void BuffManager_OnBuffRemoved(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            // Only the buff whose SourceInstanceId matches this catcher ends the catch; buffs from
            // other sources are ignored.
            if (buff.SourceInstanceId == m_catcher.Id)
            {
                // The handler unsubscribes before returning the instance to the pool, so a later
                // buff removal on that character does not reach a pooled catcher.
                sender.OnBuffRemoved -= BuffManager_OnBuffRemoved;

                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }
    }
}
