/*
 * Flies a picked item's icon from an opened treasure box to the picker. Initialize resolves the
 * picker's CharacterPawn, the icon sprite and the screen point of the battle window's item button.
 * It then runs a DOTween sequence that scales the icon up and spirals it outward. Once that
 * sequence completes, Update moves and shrinks the icon toward the character's hit transform, or
 * toward the item button for holdable items. The icon returns to the pool on arrival or after
 * m_maxFlyDuration.
 */
using Brivabex.App;
using Brivabex.Protocol.Battle;
using Brivabex.UI;
using DG.Tweening;
using UnityEngine;

namespace Brivabex.Battle
{
    /// <summary>
    /// 宝箱道具图标向上飞出效果：
    ///     箱子表演特效打开后飞出道具途径宝箱TreasurePawn.cs->TreasureEffect.cs->TreasureTweenEffect.cs
    /// </summary>
    internal class TreasureTweenEffect : EffectPawn
    {
        [SerializeField]
        private float m_scale = 2f;

        [SerializeField]
        private float m_upDuration = 0.5f;

        [SerializeField]
        private float m_spiralSpeed = 1.5f;

        [SerializeField]
        private float m_spiralFrequency = 10f;

        [SerializeField]
        private float m_maxFlyDuration = 1f;

        private PickableItem m_item;

        private CharacterPawn m_characterPawn;

        private float m_duration;

        private bool m_upComplete;

        private SpriteRenderer m_icon;

        private Vector3 m_scaleV3;

        private Vector3 m_upPosition;

        /// <summary>
        /// 道具栏图片的世界坐标
        /// </summary>
        private Vector3 ItemButtonPosition
        {
            get
            {
                // The cached screen point is re-projected through Camera.main on every read, so
                // the target follows the camera as it moves.
                return Camera.main.ScreenToWorldPoint(m_itemButtonScreenPoint);
            }
        }

        private InBattleWindow m_inBattleWindow;

        /// <summary>
        /// The item button's screen point, computed once in Initialize with the app's default
        /// camera.
        /// </summary>
        private Vector2 m_itemButtonScreenPoint;

        #region Unity消息
        protected override void Awake()
        {
            base.Awake();
            m_icon = transform.Find("Icon").GetComponent<SpriteRenderer>();        
            m_scaleV3 = new Vector3(m_scale, m_scale, m_scale);
        }

        #endregion

        public void Initialize(ScenePawn scenePawn, PickableItem item)
        {
            base.Initialize(scenePawn);

            m_inBattleWindow = UIRoot.GetInstance(true).NormalRoot.Find("InBattleWindow").GetComponent<InBattleWindow>();
            m_itemButtonScreenPoint = RectTransformUtility.WorldToScreenPoint(GameApp.Instance.DefaultCamera, m_inBattleWindow.ItemButtonPosition());

            m_item = item;
            // Holdable items use a half-size icon.
            m_icon.transform.localScale = m_item.Template.IsHoldable ? Vector3.one * 0.5f : Vector3.one;
            // This is null when the character's Context is not a CharacterPawn, and Update then
            // releases the effect as soon as the rise ends.
            m_characterPawn = m_item.Picker.Character.Context as CharacterPawn;

            var itemEffectConfig = ScenePawn.GetItemConfig(m_item.ItemTemplate.Id);
            if(itemEffectConfig != null)
            {
                m_icon.sprite = itemEffectConfig.ItemSprite;  
            }
            else
            {
                this.LogWarning("[{0}] ItemEffectConfig not find Treasure Sprite. {1}", Time.time, m_item.ItemTemplate.Id);
            }

            Sequence sq = DOTween.Sequence();
            // Scale and spiral run together over m_upDuration. The completion callback records
            // where the icon ended up as the start of the flight and lets Update begin.
            sq.Append(transform.DOScale(m_scaleV3, m_upDuration))
                .Join(transform.DOSpiral(m_upDuration, Vector3.forward, SpiralMode.Expand, m_spiralSpeed, m_spiralFrequency))
                .OnComplete(() =>
                {                
                    m_upPosition = transform.position;
                    m_upComplete = true;
                });
        }

        /// <inheritdoc />
        protected override void OnRelease()
        {
            m_item = null;
            m_characterPawn = null;
            m_duration = 0;
            m_upComplete = false;
            m_icon.sprite = null;

            transform.localScale = Vector3.one;

            base.OnRelease();
        }

        private void Update()
        {
            if(!m_upComplete)
            {
                return;
            }

            if(m_characterPawn != null)
            {
                m_duration += Time.deltaTime;

                // The fraction of the flight that has elapsed, which Lerp clamps to 1. With
                // m_maxFlyDuration 1 and 0.25 elapsed, the icon is a quarter of the way there and,
                // with m_scale 2, at scale 1.5.
                float dur = m_duration / m_maxFlyDuration;

                Vector3 pos;
                if (m_item.Template.IsHoldable)
                {
                    // Holdable items aim at the item button's world x and y but keep the
                    // character's hit depth.
                    pos = new Vector3(ItemButtonPosition.x, ItemButtonPosition.y, m_characterPawn.AvatarPawn.HitTransform.position.z);
                }
                else
                {               
                    pos = m_characterPawn.AvatarPawn.HitTransform.position;
                }

                transform.position = Vector3.Lerp(m_upPosition, pos, dur);
                transform.localScale = Vector3.Lerp(m_scaleV3, Vector3.zero, dur);
                // The lerped position's x and y go through GetDynamicStuffPosition with
                // EffectOffset, which sets the final position.
                transform.position = SimulatorExtensions.GetDynamicStuffPosition(ScenePawn.Scene.Template, (Vector2)transform.position, SimulatorExtensions.EffectOffset);

                // The time limit ends the flight even when the distance test never passes, for
                // example if the target keeps moving.
                if (Vector3.Distance(transform.position, pos) < 0.01f || m_duration > m_maxFlyDuration)
                {
                    if (m_item.Template.IsHoldable)
                    {
                        // For holdable items, the battle window's item button is updated with this
                        // item only when the flight ends.
                        m_inBattleWindow.SetShowItemButton(m_item);
                    }
                    ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
                }
            }
            else
            {
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }
    }
}
