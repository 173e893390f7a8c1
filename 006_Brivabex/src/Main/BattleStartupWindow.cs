/*
 * Popup for choosing a camp before starting a battle. The start handler finds the first child
 * under Camps whose Toggle is on and parses that child's name as a Camp value for OnStart.
 */
using System;
using System.Linq;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class BattleStartupWindow : Brivabex.UI.PopupWindow
    {
        public enum Camp
        {
            Whatever,
            Cats,
            Mice,
        }

        public event Action<Camp> OnStart;

        public BattleStartupWindow()
        {
        }

        public static BattleStartupWindow Create()
        {
            return Load<BattleStartupWindow>("Prefabs/UI/BattleStartupWindow.prefab");
        }

        public void Event_OnClickStart()
        {
            if (OnStart == null) return;
            // First throws if no toggle is on, and Enum.Parse throws unless the child name exactly
            // matches a Camp name. Every child under Camps needs a Toggle component.
            var label = this.transform.Find("Camps").Cast<UnityEngine.Transform>()
                .Where(t => t.GetComponent<Toggle>().isOn).Select(t => t.name).First();
            var camp = (Camp)Enum.Parse(typeof(Camp), label);
            OnStart(camp);
        }
    }
}
