/*
 * Builds the versus intro window. Create loads the prefab; Initialize then loads the map sprite
 * for the series, instantiates the animation root chosen by gameplay, and places each character in
 * a matching slot. The controller's completion event calls Dispose on the window, and OnDispose
 * releases both loaded asset references. The controller is kept inactive for two frames before it
 * is switched on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Battle
{
    using Bundles;
    using Protocol;
    using Protocol.Battle;
    using Protocol.Characters;
    using Transform = UnityEngine.Transform;

    #region View

    partial class VsShowWindow : UI.Window
    {
    }

    #endregion

    #region Logic

    partial class VsShowWindow
    {
        #region Get/Set

        /// <summary>
        /// Both properties read the controller built in Initialize, so they are usable only after
        /// Create returns.
        /// </summary>
        public bool AnimatorIsLooping { get { return m_animatorController.IsLooping; } }
        public bool IsStartCompleted { get { return m_animatorController.IsStartCompleted; } }
        #endregion

        #region On/Process Event

        public static VsShowWindow Create(IEnumerable<CharacterInfo> characters, string series, BattleGameplay gameplay, BattleRoomSize size)
        {
            var instance = Load<VsShowWindow>("Prefabs/UI/VsShowWindow.prefab");
            instance.Initialize(characters, series, gameplay, size);
            return instance;
        }

        #endregion

        #region Private / Protected // 一些所有权是属于自己的方法定义

        #region Member 引用成员变量

        [SerializeField]
        private string m_animationRootPath = "Prefabs/UI/VsShow{0}.prefab";

        private VsShowAnimatorController m_animatorController;
        private AssetRef<Sprite> m_mapAssetRef;
        private AssetRef<Transform> m_animationRootAssetRef;

        #endregion

        #region Unity Event  // Untity 引擎事件

        #endregion

        #region Display Logic // 设置显示的相关初始化逻辑以及内部API

        private void Initialize(IEnumerable<CharacterInfo> characters, string series, BattleGameplay gameplay, BattleRoomSize size)
        {
            // The map sprite stays loaded through this reference until OnDispose releases it.
            m_mapAssetRef = App.AppRuntime.AssetDepot.Load<Sprite>(string.Format("Maps/Scenes/{0}.png", series));

            var path = string.Format(m_animationRootPath, gameplay);
            m_animationRootAssetRef = App.AppRuntime.AssetDepot.Load<Transform>(path);
            var animator = Instantiate(m_animationRootAssetRef.Asset, transform);

            animator.Find("Map").GetComponent<Image>().sprite = m_mapAssetRef.Asset;
            m_animatorController = animator.GetComponent<VsShowAnimatorController>();
            m_animatorController.Initialize(gameplay, size);
            // When the controller reports completion, it calls Dispose on this window.
            m_animatorController.OnAnimationComplete += Dispose;

            foreach (var character in characters)
            {
                // Each character takes the first unused slot of its team with the same role, so
                // two characters of one role in one team fill two slots. A character with no free
                // slot only logs a warning and gets no widget.
                var slots = m_animatorController.Slots.FirstOrDefault(c => c.TeamId == character.TeamId);
                var slot = slots == null ? null : slots.Slots.FirstOrDefault(s => s.Character == character.Character && !s.Initialized);
                if (slot != null)
                {
                    slot.Initialized = true;
                    var widget = slot.Slot.GetComponent<CharacterWidgetWithName>();
                    widget.Initialize(character.Id, character.Name, character.TeamId);
                }
                else
                {
                    this.LogWarning("Missing slot. Team: {0}, Character: {1}", character.TeamId, character.Character);
                }
            }

            StartCoroutine(StartAnimation());
        }

        private IEnumerator StartAnimation()
        {
            // The controller is switched off, two frames pass, and then it is switched on, so its
            // animation starts after that delay.
            m_animatorController.gameObject.SetActive(false);
            yield return null;
            yield return null;

            m_animatorController.gameObject.SetActive(true);
        }

        protected override void OnDispose()
        {
            Dvm.DisposableObject.SafeDispose(ref m_mapAssetRef);
            Dvm.DisposableObject.SafeDispose(ref m_animationRootAssetRef);

            base.OnDispose();
        }

        public void ResumeAnimation()
        {
            m_animatorController.ResumeAnimation();
        }

        #endregion

        #endregion

        #region Method

        /// <summary>
        /// Immutable per-character input to Create: id and name go to the slot widget, while role
        /// and team select the slot.
        /// </summary>
        public class CharacterInfo
        {
            public readonly string Id;
            public readonly string Name;
            public readonly CharacterRole Character;
            public readonly BattleTeamId TeamId;

            public CharacterInfo(string id, string name, CharacterRole character, BattleTeamId teamId)
            {
                Id = id;
                Name = name;
                Character = character;
                TeamId = teamId;
            }
        }

        #endregion
    }
    #endregion
} // namespace Brivabex
