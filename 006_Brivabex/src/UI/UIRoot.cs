/*
 * Root canvas for the UI, found by the GameObject name "UIRoot" or else instantiated from a prefab
 * through AppRuntime.AssetDepot and kept across scene loads. Awake connects the canvas to the
 * app's default camera, exposes the Normal and Topmost child layers plus a separate persistent
 * UIInvisible object, derives a reference resolution that matches the screen's aspect, and checks
 * for a notch. OnDispose releases the prefab reference and destroys the invisible root. The sound
 * methods pass fixed group and clip names to the attached SfxPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

using Dvm;

using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Bundles;

namespace Brivabex.UI
{
    public class UIRoot : CmBehaviour
    {
        public Transform InvisibleRoot { get; private set; }
        public Transform NormalRoot { get; private set; }
        public Transform TopmostRoot { get; private set; }

        public Vector2 PredefinedReferenceResolution { get; private set; }
        public Vector2 ReferenceResolution { get; private set; }

        public float ScaleFactor { get { return m_canvas.scaleFactor; } }
        public bool  HasNotch      { get; private set; }

        private AssetRef<GameObject>    m_assetRef;
        private Canvas                 m_canvas;
        private CmGraphicRaycaster      m_graphicRaycaster;
        private SfxPlayer               m_sfxPlayer;

        /// <summary>
        /// Returns an existing object found by name, which must be active to be found; if it has no
        /// UIRoot component, the result is null. Also returns null when autoCreate is false or no
        /// asset depot exists yet.
        /// </summary>
        public static UIRoot GetInstance(bool autoCreate = true)
        {
            var go = GameObject.Find("UIRoot");
            if (go)
                return go.GetComponent<UIRoot>();

            if (!autoCreate)
                return null;

            if (AppRuntime.AssetDepot == null)
                return null;

            var assetRef = AppRuntime.AssetDepot.Load<GameObject>("Prefabs/UI/UIRoot.prefab");

            // Awake runs inside Instantiate, before m_assetRef is set below; the name is reset to
            // the asset's name so later lookups by name can match when the prefab is named
            // "UIRoot".
            go = GameObject.Instantiate(assetRef.Asset);
            go.name = assetRef.Asset.name;

            var uiRoot = go.GetComponent<UIRoot>();
            uiRoot.m_assetRef = assetRef;
            GameObject.DontDestroyOnLoad(uiRoot.gameObject);

            return uiRoot;
        }

        private void Awake()
        {
            m_canvas = GetComponent<Canvas>();
            m_canvas.worldCamera = GameApp.Instance.DefaultCamera;
			m_graphicRaycaster = GetComponent<CmGraphicRaycaster>();

            // Created outside this hierarchy and kept across scenes, so OnDispose has to destroy
            // it separately.
            var invisibleRoot = new GameObject("UIInvisible");
            GameObject.DontDestroyOnLoad(invisibleRoot);

            this.InvisibleRoot = invisibleRoot.transform;
            this.NormalRoot = transform.Find("Normal");
            this.TopmostRoot = transform.Find("Topmost");
            this.PredefinedReferenceResolution = GetComponent<CanvasScaler>().referenceResolution;
            float referenceHeight = this.PredefinedReferenceResolution.y;
            // Keeps the predefined height and fits the width to the screen's aspect; e.g.
            // reference height 1080 on a 2400x1080 screen gives 2400 x 1080.
            this.ReferenceResolution = new Vector2(referenceHeight * UnityEngine.Screen.width / UnityEngine.Screen.height,
                referenceHeight);

            this.HasNotch = UIHelpers.GetNotch();

            m_sfxPlayer = GetComponent<SfxPlayer>();

        }

        internal CmGraphicRaycaster GraphicRaycaster
        {
            get { return m_graphicRaycaster; }
        }

        protected override void OnDispose()
        {
            // m_assetRef is set only when GetInstance created this object; an instance found by
            // name never has it set.
            DisposableObject.SafeDispose(ref m_assetRef);

            if (InvisibleRoot && InvisibleRoot.gameObject)
                GameObject.Destroy(InvisibleRoot.gameObject);

            base.OnDispose();
        }

        /// <summary>
        /// Each sound method plays a clip by group and name through the SfxPlayer fetched in Awake.
        /// </summary>
        public void PlaySfx_Click()
        {
            m_sfxPlayer.Play("Button", "Click");
        }

        public void PlaySfx_Switch()
        {
            m_sfxPlayer.Play("Button", "Switch");
        }

        public void PlaySfx_WindowClose()
        {
            m_sfxPlayer.Play("Button", "WindowClose");
        }

        public void PlaySfx_RankUpgrade()
        {
            m_sfxPlayer.Play("Others", "RankUpgrade");
        }

        public void PlaySfx_RankDowngrade()
        {
            m_sfxPlayer.Play("Others", "RankDowngrade");
        }

        public void PlaySfx_UnlockCharacter()
        {
            m_sfxPlayer.Play("Others", "UnlockCharacter");
        }

        public void PlaySfx_GetRewards()
        {
            m_sfxPlayer.Play("Others", "GetRewards");
        }
    }
}
