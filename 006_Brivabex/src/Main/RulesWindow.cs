/*
 * Loads the rules popup prefab and fills its title and body text, passing the body through
 * UIHelpers.WrapNewLine.
 */
using UnityEngine;
using UnityEngine.UI;
using UI = Brivabex.UI;

namespace Brivabex.Main
{
    class RulesWindow : UI.PopupWindow
    {
        public static RulesWindow Create(string title, string content)
        {
            var window = UI.Window.Load<RulesWindow>("Prefabs/UI/RulesWindow.prefab");
            window.Initialzie(title, content);
            return window;
        }

        private void Initialzie(string title, string content)
        {
            transform.Find("Title/Text").GetComponent<Text>().text = title;
            UI.UIHelpers.WrapNewLine(transform.Find("Content/Text").GetComponent<Text>(), content);
        }
    }
}
