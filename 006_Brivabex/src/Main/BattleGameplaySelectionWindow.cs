/*
 * Popup for choosing a battle gameplay mode. Each choice button stores the selection and disposes
 * the window, and the caller reads SelectedGameplay afterwards; it stays null if the window closes
 * any other way. Create's flag decides whether the red point on the 3v3 entry is shown.
 */
using Brivabex.App;
using Brivabex.Protocol.Battle;
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.Main
{
    class BattleGameplaySelectionWindow : PopupWindow
    {
        bool m_redPoint;
        BattleGameplay? m_selectedGameplay;

        public BattleGameplaySelectionWindow()
        {

        }

        public static BattleGameplaySelectionWindow Create(bool redPint)
        {
            var window = Load<BattleGameplaySelectionWindow>("Prefabs/UI/BattleGameplaySelectionWindow.prefab");
            window.m_redPoint = redPint;
            return window;
        }

        protected override void Start()
        {
            base.Start();

            transform.Find("Sym3v3/RedPoint").gameObject.SetActive(m_redPoint);
        }

        public void Event_OnClick3v3()
        {
            m_selectedGameplay = BattleGameplay.Sym3v3;

            // Choosing 3v3 records a per-user preference, saves it at once, and hides the red
            // point before disposing.
            AppRuntime.Preferences.PerUser.Sym3v3.Value = true;
            AppRuntime.Preferences.Save();

            transform.Find("Sym3v3/RedPoint").gameObject.SetActive(false);

            Dispose();
        }

        public void Event_OnClickCheese()
        {
            m_selectedGameplay = BattleGameplay.Cheese;
            Dispose();
        }

        public BattleGameplay? SelectedGameplay
        {
            get { return m_selectedGameplay; }
        }
    }
}
