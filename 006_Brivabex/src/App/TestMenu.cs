/*
 * Debug menu drawn with IMGUI. A toggle button opens a scrolling list of Items, and picking one by
 * click or by number key raises OnMenuItem with the zero-based item index and closes the list.
 * Update handles keyboard input and OnGUI handles buttons; both share m_showItems, which the
 * backtick key and the menu button toggle.
 */
using UnityEngine;

namespace Brivabex.App
{
    /// <summary>
    /// 测试用菜单
    /// 打开菜单并执行测试：
    /// 1) 鼠标左键按下
    /// 2) 键盘点击 ~ 键，打开菜单。点击键盘上数字键执行相应的测试，点击小键盘上的数字键为状态中测试预留
    /// </summary>
    internal sealed class TestMenu : CmBehaviour
    {
        /// <summary>
        /// Computed once, when the type initializes, from the screen size at that moment and with
        /// integer division. A 1920x1080 screen gives 640 by 98, and FontSize becomes 30.
        /// </summary>
        public static readonly Vector2 ButtonSize = new Vector2(UnityEngine.Screen.width/3, UnityEngine.Screen.height/11);
        private static readonly int FontSize = (int)(UnityEngine.Screen.height/36.0f);

        public Rect MenuRect;
        public string MenuText;
        public string[] Items;
        public const int Spacing = 10;
        public const int StartY = 60;

        private Vector2 m_scrollPosition;
        private bool m_showItems = false;

        public event System.Action<int> OnMenuItem;

        private void Awake()
        {
            // The menu button sits at y 70 and is one third as wide as a list button, about 213
            // pixels on a 1920-wide screen.
            MenuRect = new Rect(Spacing, 70, ButtonSize.x/3, ButtonSize.y);
        }

        private void Update()
        {
            if (Input.GetKeyDown("`"))
            {
                m_showItems = !m_showItems;
            }

            if (m_showItems)
            {
                // Spacing also serves as the loop bound, so only keys 1 to 9 are checked. Key 1
                // reports index 0, and the length of Items is not consulted.
                for (int index = 1; index < Spacing; ++index)
                {
                    if (Input.GetKeyDown(index.ToString()))
                    {
                        if (OnMenuItem != null)
                        {
                            OnMenuItem(index - 1);
                        }
                        m_showItems = false;
                        break;
                    }
                }
            }
        }

        private void OnGUI()
        {
            // 美术资源在调试模式下，视窗可能开头会一闪，这里TRICK防止
            if (Camera.allCamerasCount == 0)
            {
                GL.Clear(false, true, Color.black);
            }

            // The shared skin font size is swapped for FontSize and restored in finally, so other
            // GUI code keeps its size even if drawing throws.
            int fontSize = GUI.skin.button.fontSize;
            GUI.skin.button.fontSize = FontSize;
            try
            {
                if (GUI.Button(MenuRect, MenuText))
                {
                    m_showItems = !m_showItems;
                }

                if (m_showItems)
                {
                    int index = DrawItems();
                    if (index >= 0)
                    {
                        if (OnMenuItem != null)
                        {
                            OnMenuItem(index);
                        }
                        m_showItems = false;
                    }
                }
            }
            finally
            {
                GUI.skin.button.fontSize = fontSize;
            }
        }
        private int DrawItems()
        {
            int selected = -1;
            // The list starts Spacing below the menu button and fills the rest of the screen
            // height less a bottom margin; in the 1080 example that is y 178 and height 892.
            float maxHeight = MenuRect.yMax + Spacing;
            GUILayout.BeginArea(new Rect(Spacing, maxHeight, ButtonSize.x, Screen.height - maxHeight - Spacing));
            m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);
            GUILayout.BeginVertical();
            for (int itemIndex = 0; itemIndex < Items.Length; ++itemIndex)
            {
                string itemName = string.Format("{0}. {1}", itemIndex + 1, Items[itemIndex]);
                if (GUILayout.Button(itemName, GUILayout.MinHeight(ButtonSize.y)))
                {
                    selected = itemIndex;
                    // Stopping at the click leaves the remaining buttons undrawn for this event; a
                    // return of -1 means nothing was clicked.
                    break;
                }
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
            return selected;
        }
    }
}
