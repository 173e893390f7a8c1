/*
 * Adds visuals to a one-way passage scene element. A wall arrow is shown only when an upward
 * raycast hits nothing. A "CantThrough" marker with an error sound appears when the local
 * character is blocked. Initialize subscribes to the block event and schedules ShowWallArrow by
 * name 0.1 s later. OnRelease cancels that pending call and unsubscribes.
 */
using System.Collections;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class OneWayPassagePawn : ItemSceneElementPawn
    {
        [SerializeField] private float m_canThroughShowTime = 1f;

        private SceneElementPawn m_elementPawn;
        private OneWayPassage m_oneWayPassage;

        private GameObject m_cantThrough;
        private WaitForSeconds m_wait;

        private void Awake()
        {
            m_cantThrough = transform.Find("CantThrough").gameObject;
            m_cantThrough.SetActive(false);
            // The wait object is built once from the serialized time, so a later change to
            // m_canThroughShowTime does not affect it.
            m_wait = new WaitForSeconds(m_canThroughShowTime);
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_elementPawn = (SceneElementPawn) entityPawn;
            m_oneWayPassage = ((SceneElement) Entity).OneWayPassage;
            m_oneWayPassage.OnOneWayPassageBlockStarted += OnOneWayPassageBlockStarted;
            Invoke("ShowWallArrow", 0.1f);
        }

        protected override void OnRelease()
        {
            CancelInvoke("ShowWallArrow");
            m_oneWayPassage.OnOneWayPassageBlockStarted -= OnOneWayPassageBlockStarted;
            base.OnRelease();
        }

        private void ShowWallArrow()
        {
            var arrow = transform.Find("WallArrow");
            if (arrow)
            {
                // The ray starts at the passage collider's center, offset from this object's
                // position in cm, and goes straight up (0,1). Its length is half the collider
                // height plus 0.1; for example, a height of 2 gives 1.1. It checks only the mask
                // built from layer 14, and the arrow is shown only if nothing is hit.
                var show = !m_elementPawn.ScenePawn.Scene.Physics.Raycast(
                    transform.position.AsCm() + m_elementPawn.SceneElement.OneWayPassage.BoxCollider.Center, new Vector2D(0f, 1f),
                    m_elementPawn.SceneElement.OneWayPassage.BoxCollider.Size.Y / 2f + 0.1f, CollisionLayerMask.ToMasks(14));

                SetPosition(arrow);
                arrow.gameObject.SetActive(show);
            }
        }

        private void OnOneWayPassageBlockStarted(OneWayPassage sender, uint characterEntityId)
        {
            // Only blocks of the local character count, and the activeSelf check keeps a second
            // coroutine from starting while the marker is still shown.
            if (ScenePawn.LocalCharacter.Id == characterEntityId && !m_cantThrough.activeSelf)
            {
                StartCoroutine(ShowCantThrough());
            }
        }
        
        private IEnumerator ShowCantThrough()
        {
            m_cantThrough.SetActive(true);
            ScenePawn.SfxPlayer.PlayDontInterrupt("Hint", "ErrorHint");
            yield return m_wait;
            m_cantThrough.SetActive(false);
        }
    }
}
