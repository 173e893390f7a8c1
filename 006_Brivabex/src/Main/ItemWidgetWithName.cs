/*
 * Adds a localized name to the item widget, looked up in the string table with a key prefix chosen
 * by item type. The base call sets the icon and count first, so an unknown type throws there
 * before the name switch is reached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.Bundles;

namespace Brivabex.Main
{
    public class ItemWidgetWithName : ItemWidget
    {
        public override void Initialize(ItemType type, string id, uint count)
        {
            base.Initialize(type, id, count);

            // Each type uses its own key pattern; for example, an item with id X reads
            // ItemProps.Name:X.
            switch (type)
            {
                case ItemType.Item:
                    transform.Find("Name").GetComponent<Text>().text = AppRuntime.StringTable[$"ItemProps.Name:{id}"];
                    break;
                case ItemType.Currency:
                    transform.Find("Name").GetComponent<Text>().text = AppRuntime.StringTable[$"Resources.{id}"];
                    break;
                case ItemType.Treasure:
                    transform.Find("Name").GetComponent<Text>().text = AppRuntime.StringTable[$"TreasureTemplate.Name:{id}"];
                    break;
                default:
                    throw new ArgumentException(type.ToString());
            }
        }
    }
}
