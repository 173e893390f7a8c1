/*
 * Loads the rewards popup prefab and lists the granted items, followed by the currencies. Each
 * entry is a copy of the RewardItemPrefab template placed under Content, and an optional title is
 * shown; the confirm button disposes the popup.
 */
using Brivabex.Protocol.DataAdapters;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI = Brivabex.UI;

namespace Brivabex.Main
{
    class RewardsWindow : UI.PopupWindow
    {
        public static RewardsWindow Create(IEnumerable<ICurrency> currencyRewards, IEnumerable<IItem> itemRewards, string title = null)
        {
            var window = UI.Window.Load<RewardsWindow>("Prefabs/UI/RewardsWindow.prefab");
            window.Initialize(currencyRewards, itemRewards, title);
            return window;
        }

        void Initialize(IEnumerable<ICurrency> currencyRewards, IEnumerable<IItem> itemRewards, string title)
        {
            var content = transform.Find("Content");
            var prefab = content.Find("RewardItemPrefab").GetComponent<ItemWidgetWithName>();
            foreach (var currency in itemRewards)
            {
                var item = Instantiate(prefab, content);
                // Items are identified by id, while currencies below use the name of their type as
                // the id.
                item.Initialize(ItemWidget.ItemType.Item, currency.Id, currency.Amount);
            }

            foreach (var currency in currencyRewards)
            {
                var item = Instantiate(prefab, content);
                item.Initialize(ItemWidget.ItemType.Currency, currency.Type.ToString(), currency.Amount);
            }

            // The title may be null, which is its default in Create.
            transform.Find("Title").GetComponent<Text>().text = title;
        }

        public void Event_OnClickConfirmButton()
        {
            Dispose();
        }
    }
}
