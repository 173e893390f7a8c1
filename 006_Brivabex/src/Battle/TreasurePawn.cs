/*
 * Presents a dropped treasure box. Initialize binds to the item's Treasure role, picks the box
 * sprite from the item config, starts the drop scale tween and subscribes to open and refresh
 * events. Update starts the body and light fade when the idle box nears its end. On opening, the
 * box plays a sound for the local opener, shows the opened sprite, spawns a TreasureEffect
 * carrying the picked item and schedules its own return to the pool. OnRelease rewinds every tween
 * and restores the light so a pooled instance starts clean.
 */
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Battle;
using DG.Tweening;
using UnityEngine;

namespace Brivabex.Battle
{
    /// <summary>
    /// 道具箱：掉落的道具箱
    /// </summary>
    internal class TreasurePawn : ItemSceneElementPawn, ScenePawn.IPreloadEffects
    {
        /// <summary>
        /// These are ids of DOTweenAnimation components matched in Awake, and each must exist or
        /// First throws.
        /// </summary>
        [SerializeField]
        private string m_openScale = "OpenScale";

        [SerializeField]
        private string m_refreshScale = "RefreshScale";

        [SerializeField]
        private string m_fade = "Fade";

        [SerializeField]
        private GameObject m_effect;

        [SerializeField]
        private float m_removeTime = 0.8f;
        
        private Treasure m_treasure;

        private ItemEffectConfig m_treasureConfig; 

        private SpriteRenderer m_body;

        private SpriteRenderer m_light;

        private UnityEngine.Transform m_effectPosition;

        private DOTweenAnimation m_openScaleTween;

        private DOTweenAnimation m_refreshScaleTween;

        private DOTweenAnimation m_fadeBodyAnimation;
        
        private DOTweenAnimation m_fadeLightAnimation;

        private GuideArrow m_guideArrow;

        [SerializeField]
        private float m_fadeTime = 5.0f;

        #region Unity消息
        private void Awake()
        {
            m_body = transform.Find("Body").GetComponent<SpriteRenderer>();
            m_light = m_body.transform.Find("Light").GetComponent<SpriteRenderer>();
            m_effectPosition = transform.Find("Effect");

            m_openScaleTween = GetComponents<DOTweenAnimation>().First(a => a.id == m_openScale);
            m_refreshScaleTween = GetComponents<DOTweenAnimation>().First(a => a.id == m_refreshScale);
            // Body and Light each carry their own fade animation with the same id.
            m_fadeBodyAnimation = transform.Find("Body").GetComponents<DOTweenAnimation>().First(a => a.id == m_fade);
            m_fadeLightAnimation = transform.Find("Body/Light").GetComponents<DOTweenAnimation>().First(a => a.id == m_fade);

            m_guideArrow = transform.Find("Arrow").GetComponent<GuideArrow>();
        }
        #endregion

        /// <inheritdoc />
        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            // The entity must be an Item whose Role is a Treasure, otherwise the cast throws.
            m_treasure = (Treasure)((Item)Entity).Role;
            m_treasure.Context = this;

            // Without a config the body keeps its prefab sprite, and OnTreasureOpened keeps that
            // sprite too.
            m_treasureConfig = ScenePawn.GetItemConfig(m_treasure.ItemTemplate.Id);
            if(m_treasureConfig != null)
            {
                m_body.sprite = m_treasureConfig.ItemSprite;
            }
            else
            {
                this.LogWarning("[{0}] ItemEffectConfig not find Treasure Sprite. {1}", Time.time, m_treasure.ItemTemplate.Id);
            }            

            m_treasure.OnTreasureOpened += OnTreasureOpened;
            m_treasure.OnRefreshed += OnRefreshed;

            m_guideArrow.Initialize(m_treasure.Transform, true);

            // 开始掉落动画
            m_openScaleTween.DORestartById(m_openScale);

            SetPosition(m_light.transform, 3);
        }

        /// <inheritdoc />
        protected override void OnRelease()
        {
            m_guideArrow.Release();

            m_treasure.OnRefreshed -= OnRefreshed;
            m_treasure.OnTreasureOpened -= OnTreasureOpened;
            m_treasure = null;
            m_treasureConfig = null;

            m_body.sprite = null;

            // Scale is reset because the open and refresh tweens change it.
            transform.localScale = Vector3.one;

            m_openScaleTween.DORewind();
            m_refreshScaleTween.DORewind();
            m_fadeBodyAnimation.DORewind();
            // The light fade uses the Brivabex helper while the others use DORewind; all four are
            // rewound so a reused box starts fully visible.
            m_fadeLightAnimation.CmRewind();
            // The light is re-enabled because opening the box hides it.
            m_light.gameObject.SetActive(true);

            base.OnRelease();
        }

        private void Update()
        {
            // The fade starts once RemainingTime drops below m_fadeTime * 1000, so the default of
            // 5 gives a threshold of 5000 in RemainingTime's units. The playing checks stop a
            // running fade from being restarted every frame.
            if(m_treasure.IsIdle 
                && !m_fadeBodyAnimation.CmIsPlaying() 
                && !m_fadeLightAnimation.CmIsPlaying()
                && m_treasure.RemainingTime < m_fadeTime * 1000)
            {
                m_fadeBodyAnimation.DORestartById(m_fadeBodyAnimation.id);
                m_fadeLightAnimation.DORestartById(m_fadeLightAnimation.id);
            }
        }

        private void OnTreasureOpened(Treasure sender, TreasureOperator opener, PickableItem item)
        {
            // Only the local opener hears a sound, and which sound depends on whether the template
            // is a supply box.
            if (!m_treasure.Template.IsSupply && opener.IsLocalCharacter)
            {
                //打开SellTreasure
                ScenePawn.SfxPlayer.Play("Hint", "TreasureRedOpened");
            }
            else if (m_treasure.Template.IsSupply && opener.IsLocalCharacter)
            {
                //打开SupplyTreasure
                ScenePawn.SfxPlayer.Play("Hint", "TreasureBlueOpened");
            }
           
            m_guideArrow.Active = false;
            transform.parent = ScenePawn.transform;
            if (m_treasureConfig != null)
            {
                m_body.sprite = m_treasureConfig.TreasureOpenedSprite;
            }
            m_light.gameObject.SetActive(false);
            // Invoke calls OnRefreshComplete by name after m_removeTime to return the box to the
            // pool, so renaming that method breaks removal.
            Invoke("OnRefreshComplete", m_removeTime);

            // The effect is created at the Effect child's position and receives the picked item so
            // it can spawn the icon for the picker.
            TreasureEffect csEffect = CreateEffectPawn(
                m_effect,
                m_effectPosition.position,
                Quaternion.identity,
                ScenePawn.transform).GetComponent<TreasureEffect>();

            csEffect.Initialize(ScenePawn, item);
        }

        private void OnRefreshed(Treasure sender)
        {
            transform.parent = ScenePawn.transform;
            // A refresh replays the scale tween but leaves the sprite and light as they are.
            m_refreshScaleTween.DORestartById(m_refreshScale);
        }

        public void OnRefreshComplete()
        {
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }

        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_effect;
            }
        }
    }
}
