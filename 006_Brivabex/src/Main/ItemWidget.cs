/*
 * Shows an icon and a count for an item, currency or treasure. It loads the sprite that matches
 * the type and releases it when the widget is disposed. Initialize also activates the widget, so
 * it can start hidden in a prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.Bundles;
using Dvm;

namespace Brivabex.Main
{
    public class ItemWidget : CmBehaviour
    {
        public enum ItemType
        {
            Item,
            Currency,
            Treasure,
        }

        /// <summary>
        /// An unknown type throws before any UI is touched.
        /// </summary>
        public virtual void Initialize(ItemType type, string id, uint count)
        {
            switch (type)
            {
                case ItemType.Item:
                    m_assetRef = AppRuntime.ClientConfig.LoadItemSprite(id);
                    break;
                case ItemType.Currency:
                    m_assetRef = AppRuntime.ClientConfig.LoadCurrencySprite(id);
                    break;
                case ItemType.Treasure:
                    m_assetRef = AppRuntime.ClientConfig.LoadTreasureSprite(id);
                    break;
                default:
                    throw new ArgumentException(type.ToString());
            }
            transform.Find("Icon").GetComponent<Image>().sprite = m_assetRef.Asset;
            transform.Find("Count").GetComponent<Text>().text = count.ToString();
            gameObject.SetActive(true);
        }

        protected override void OnDispose()
        {
            // Releases the sprite reference loaded by Initialize before the base class disposes.
            DisposableObject.SafeDispose(ref m_assetRef);
            base.OnDispose();
        }

        private AssetRef<Sprite> m_assetRef;
    }
}
