/*
 * Popup shown when a character or skin is unlocked. Initilize shows the name, renders the
 * character model into the CharacterView image through a quad under the UI camera, and plays the
 * unlock sound. It then moves the share button onto a tap-to-continue overlay whose callback
 * disposes this window. OnDispose releases the model view and destroys the quad.
 */
using Brivabex.App;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using Dvm;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class CharacterUnlockWindow : PopupWindow
    {
        [SerializeField]
        private CharacterModelView m_characterModelViewPrefab;
        [SerializeField]
        private GameObject m_quadPrefab;

        private CharacterModelView m_characterModelView;
        private GameObject m_quad;
        private Transform m_shareButton;

        public static CharacterUnlockWindow Create()
        {
            return Window.Load<CharacterUnlockWindow>("Prefabs/UI/CharacterUnlockWindow.prefab");
        }

        /// <summary>
        /// skinId goes to the model view unchanged; the character purchase path passes none.
        /// </summary>
        public void Initilize(ICharacterHasSkins character, string skinId = null)
        {
            var nameTextView = transform.Find("Name/Text").GetComponent<Text>();
            nameTextView.text = AppRuntime.StringTable[string.Format("Character.Name:{0}", character.TemplateId)];
            // The quad is parented to the UI canvas's world camera and destroyed again in
            // OnDispose.
            m_quad = Instantiate(m_quadPrefab, UIRoot.GetInstance().GetComponent<Canvas>().worldCamera.transform);
            m_characterModelView = GameObject.Instantiate(m_characterModelViewPrefab);
            m_characterModelView.Initialize(transform.Find("CharacterView").GetComponent<RawImage>(), m_quad);
            m_characterModelView.Reset(character, skinId);
            UIRoot.GetInstance().PlaySfx_UnlockCharacter();

            var goNextButton = TapToContinueWindow.Create(Dispose);
            m_shareButton = transform.Find("ShareButton");
            m_shareButton.gameObject.SetActive(true);
            // Passing false keeps the button's local layout values under its new parent.
            m_shareButton.SetParent(goNextButton.transform, false);
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_characterModelView);
            Destroy(m_quad);
            base.OnDispose();
        }

        public void Event_OnClickShareButton()
        {
            ShareWindow.ShareScreenshot(m_shareButton, false);
        }
    }
}
