/*
 * Shows a ladder tier as two images: the tier icon on this object and a number sprite on the child
 * Number. The icon is loaded from the asset depot by tier name, and the number sprite is picked
 * from three serialized sprites for numbers 1 to 3. SetTierSprite reloads only when the shown
 * sprite names differ from the tier's name and number, and it releases the previous asset
 * reference first. OnDispose releases the last one.
 */
using Brivabex.Bundles;
using Brivabex.App;
using Dvm;
using UnityEngine;
using UnityEngine.UI;
using System;
using Brivabex.Protocol.Users;

namespace Brivabex.Main
{
    class TierIconWidget : CmBehaviour
    {
        [SerializeField]
        Sprite m_tierI;
        [SerializeField]
        Sprite m_tierII;
        [SerializeField]
        Sprite m_tierIII;

        Image m_tierIcon;
        Image m_tierNumber;
        AssetRef<Sprite> m_tierRef;

        void Awake()
        {
            m_tierIcon = GetComponent<Image>();
            m_tierNumber = transform.Find("Number").GetComponent<Image>();
        }

        public void SetTierSprite(LadderTier tier)
        {
            // Calls Awake itself when Unity has not run it yet, for example on an object that has
            // never been active.
            if (!m_tierIcon)
            {
                Awake();
            }

            string tierName;
            int tierNumber;
            tier.GetTierInfo(out tierName, out tierNumber);
            // Compares sprite names with tierName and the number's text; for example, tier number
            // 2 skips reloading only if the number sprite is named "2".
            if (m_tierIcon.sprite == null ||
                m_tierIcon.sprite.name != tierName ||
                m_tierNumber.sprite.name != tierNumber.ToString())
            {
                DisposableObject.SafeDispose(ref m_tierRef);
                m_tierRef = AppRuntime.AssetDepot.Load<Sprite>("UI/Packing/Icons/Tier/" + tierName + ".png");
                m_tierIcon.sprite = m_tierRef.Asset;
                m_tierNumber.sprite = GetTierNumberIcon(tierNumber);
            }
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_tierRef);
            base.OnDispose();
        }

        Sprite GetTierNumberIcon(int number)
        {
            switch (number)
            {
                case 1:
                    return m_tierI;
                case 2:
                    return m_tierII;
                case 3:
                    return m_tierIII;
                default:
                    // Only numbers 1 to 3 have sprites; any other value throws.
                    throw new ArgumentException(number.ToString());
            }
        }
    }
}
