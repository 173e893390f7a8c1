/*
 * Shows a 3D character in the UI. This object's camera renders the character into a RenderTexture
 * sized to a RawImage, and the texture is shown on the RawImage or on a world-space quad.
 * Initialize must run first: it sets the layer, the camera target and the Placeholder that Reset
 * parents characters under. Reset loads the skin's atlas and prefab in a coroutine and replaces
 * the shown character; OnDispose frees the prefab reference and the texture.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Characters;
using Brivabex.Protocol.DataAdapters;
using Dvm;
using UnityEngine;
using UnityEngine.U2D;

namespace Brivabex.UI
{
    using UnityEngine.UI;
    using System.Linq;

    internal class CharacterModelView : CmBehaviour
    {
        [SerializeField]
        private string m_layerName;
        [SerializeField]
        private float m_viewOffset = 0.1f;

        private int m_layer;
        private RenderTexture m_renderTexture;
        private Transform m_placeholder;
        private AssetRef<GameObject> m_characterAr;
        private Coroutine m_resetCoroutine;

        public GameObject Character { get; private set; }

        public void Initialize(RawImage ui, GameObject quad = null)
        {
            m_layer = LayerMask.NameToLayer(m_layerName);

            var rt = ui.GetComponent<RectTransform>();
            var referenceResolution = UIRoot.GetInstance().ReferenceResolution;
            float scale = Screen.height / referenceResolution.y;
            // Frees any texture left from an earlier Initialize before making a new one.
            ReleaseRenderTexture();
            // The texture size follows the real screen. A 400×600 rect with a reference height of
            // 1080 on a 2160-pixel-high screen gives 800×1200 pixels, with no depth buffer.
            m_renderTexture = new RenderTexture((int)(rt.rect.width * scale), (int)(rt.rect.height * scale), 0);
            var camera = GetComponent<Camera>();
            camera.targetTexture = m_renderTexture;
            // The culling mask holds only this layer, and ChangeLayers moves every character
            // object onto it.
            camera.cullingMask = LayerMask.GetMask(m_layerName);

            m_placeholder = transform.Find("Placeholder");
            // Places the placeholder m_viewOffset above the bottom edge of the camera's view.
            m_placeholder.localPosition = new Vector3(0, -camera.orthographicSize + m_viewOffset, 1);

            // Similar to CanvasScaler effect
            if (quad)
            {
                var canvasScaler = UIRoot.GetInstance().GetComponent<Canvas>().worldCamera.orthographicSize;
                // This is world units per reference pixel. With a UI camera orthographic size of 5
                // and a reference height of 1080, unit is 10/1080, so a 540-high rect becomes a
                // quad 5 units tall.
                float unit = 1f / referenceResolution.y * canvasScaler * 2f;
                quad.transform.localScale = new Vector3(rt.rect.width * unit,
                    rt.rect.height * unit, 1);
                quad.transform.localPosition = new Vector3(rt.anchoredPosition.x * unit,
                    rt.anchoredPosition.y * unit, 1);
                quad.GetComponent<MeshRenderer>().material.mainTexture = m_renderTexture;
            }
            else
            {
                ui.texture = m_renderTexture;
            }
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_characterAr);
            ReleaseRenderTexture();
            base.OnDispose();
        }

        private void ReleaseRenderTexture()
        {
            if (m_renderTexture)
            {
                m_renderTexture.Release();
                Destroy(m_renderTexture);
            }
            m_renderTexture = null;
        }

        public void Reset(ICharacterHasSkins character, string skinId = null)
        {
            if (m_resetCoroutine != null)
            {
                // Stopping the earlier load keeps only the newest request running, so two quick
                // calls don't both instantiate a character.
                StopCoroutine(m_resetCoroutine);
            }
            m_resetCoroutine = StartCoroutine(ResetCoroutine(character, skinId));
        }

        private System.Collections.IEnumerator ResetCoroutine(ICharacterHasSkins character, string skinId)
        {
            DisposableObject.SafeDispose(ref m_characterAr);

            var atlasName = AppRuntime.ClientConfig.GetCharacterAtlasName(character.TemplateId);
            // Loads and registers the character's sprite atlas if it is not already preloaded,
            // then waits a frame before loading the prefab.
            if (!GameApp.Instance.AppDirector.ContainsPreloadedAtlas(atlasName))
            {
                var atlasAr = AppRuntime.AssetDepot.Load<SpriteAtlas>(
                    string.Format("SpriteAtlases/{0}.spriteatlas", atlasName));
                GameApp.Instance.AppDirector.AddPreloadedAtlas(atlasAr);
                yield return null;
            }

            skinId = skinId ?? character.CurrentSkin.TemplateId;
            var skinTemplate = character.Template.Skins.FindElement(skinId);
            m_characterAr = AppRuntime.AssetDepot.Load<GameObject>(
                string.Format("Characters/{0}.prefab", skinTemplate.AssetPath));

            if (Character)
            {
                Destroy(Character);
            }

            Character = Instantiate(m_characterAr.Asset);
            var animator = Character.GetComponent<Animator>();
            // AlwaysAnimate keeps the animator running even when Unity would otherwise cull it.
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            animator.SetInteger("SelectionLoopIndex", -1);
            ChangeLayers(Character, m_layer);
            Character.transform.SetParent(m_placeholder, false);
            Character.transform.localPosition = Vector3.zero;

            var cs = Character.GetComponent<ClothShading>();
            // Uses the owned skin with this id if there is one, otherwise a default skin built
            // from the template.
            var skin = character.Skins.FirstOrDefault(s => s.TemplateId == skinId) ??
                       skinTemplate.CreateDefaultSkin();
            cs.ApplyColor(skin);
        }

        /// <summary>
        /// Recursive, so every descendant goes onto the layer the camera renders.
        /// </summary>
        private static void ChangeLayers(GameObject go, int layer)
        {
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                ChangeLayers(child.gameObject, layer);
            }
        }
    }
}
