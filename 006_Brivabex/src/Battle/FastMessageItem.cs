/*
 * Drives one pooled quick chat line: Awake caches the camp, circle and icon images under Player
 * and the text, then hides the item; ShowMessage fills and reveals it, and SetLastSibling retires
 * it.
 */
using Brivabex.App;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Battle
{
    public class FastMessageItem : CmBehaviour
    {
        private Image m_camp;
        private Image m_circle;
        private Image m_icon;
        private Text m_text;

        private void Awake()
        {
            var player = transform.Find("Player");
            m_camp = player.Find("Camp").GetComponent<Image>();
            m_circle = player.Find("Circle").GetComponent<Image>();
            m_icon = player.Find("Icon").GetComponent<Image>();
            m_text = transform.Find("Text").GetComponent<Text>();

            gameObject.SetActive(false);
        }

        public void ShowMessage(Color campColor, Color circleColor, Sprite icon, string messageId)
        {
            m_camp.color = campColor;
            m_circle.color = circleColor;
            m_icon.sprite = icon;
            // The message id is turned into display text through a string table key, so an id of
            // Hello reads InBattleWindow.FastMessage.Hello.
            m_text.text = AppRuntime.StringTable[$"InBattleWindow.FastMessage.{messageId}"];

            gameObject.transform.SetAsLastSibling();
            gameObject.SetActive(true);
        }

        public void SetLastSibling()
        {
            // Despite its name this also hides the item before moving it to the end of the sibling
            // order.
            gameObject.SetActive(false);
            gameObject.transform.SetAsLastSibling();
        }
    }
}
