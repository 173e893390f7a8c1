/*
 * Base for character tiles. Initialize tints the background image and loads the portrait sprite by
 * character id, and clicks are passed on as OnClickWidget with the widget itself. The loaded
 * sprite's asset reference is released before the next load and on dispose.
 */
using System;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Main;
using Dvm;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    internal abstract class CharacterWidget : CmBehaviour
    {
        private AssetRef<Sprite> m_portraitAr;

        public event Action<CharacterWidget> OnClickWidget;

        public string CharacterId { get; private set; }

        protected Image Portrait { get; private set; }

        protected Image Bg { get; private set; }

        protected void Initialize(string characterId, Color bgColor)
        {
            Bg = transform.Find("Portrait").GetComponent<Image>();
            Bg.color = bgColor;
            Portrait = Bg.transform.Find("Image").GetComponent<Image>();
            SetPortrait(characterId);
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_portraitAr);
            base.OnDispose();
        }

        /// <summary>
        /// CharacterId is updated even when the id is empty; in that case the portrait is hidden
        /// and the previous asset reference stays held until the next load or dispose.
        /// </summary>
        public void SetPortrait(string characterId)
        {
            CharacterId = characterId;
            if (!string.IsNullOrEmpty(characterId))
            {
                // The previous reference is released before the next sprite is loaded.
                DisposableObject.SafeDispose(ref m_portraitAr);
                m_portraitAr = AppRuntime.AssetDepot.Load<Sprite>(string.Format("UI/Packing/Icons/Portraits/{0}.png", characterId));
                Portrait.sprite = m_portraitAr.Asset;
                Portrait.gameObject.SetActive(true);
            }
            else
            {
                Portrait.gameObject.SetActive(false);
            }
        }

        public void Event_OnClickWidget()
        {
            if (OnClickWidget != null)
                OnClickWidget(this);
        }
    }
}
