/*
 * Portrait button used for picking a character. It is tinted by side and placed into the given
 * container, and selection is shown by toggling the "Selection" child.
 */
using Brivabex.Bundles;
using Brivabex.Protocol;
using UnityEngine;

namespace Brivabex.UI
{
    /// <summary>
    /// 选人界面中出现的头像按钮，单击选中某个角色
    /// </summary>
    internal class CharacterWidgetSelectable : CharacterWidget
    {
        [SerializeField]
        private Color m_catBgColor       = Color.white;
        [SerializeField]
        private Color m_mouseBgColor     = Color.white;

		/// <summary>
		/// 初始化头像模型，根据猫鼠阵营拿到对应的阵营配色
		/// </summary>
		/// <param name="characterId"></param>
		/// <param name="parent"></param>
		/// <param name="isCat"></param>
		public void Initialize(string characterId, Transform parent, bool isCat)
		{
			Initialize(characterId, isCat? m_catBgColor : m_mouseBgColor);

			// Passing false keeps the widget's local layout instead of preserving its world
			// position.
			transform.SetParent(parent, false);
		}

		/// <summary>
		/// 设置为不可选中，并将头像显示为指定颜色
		/// </summary>
		/// <param name="color"></param>
		public void SetUnselectable(Color color)
		{
			Portrait.color = color;
			// Disabling the Button component makes clicks ignored while the portrait keeps the
			// given tint.
			Portrait.GetComponent<UnityEngine.UI.Button>().enabled = false;
		}

		/// <summary>
		/// 物品是否被选中，里面有选中的框，通过显示和隐藏那些框做表现
		/// </summary>
		public bool Selected
		{
			get { return transform.Find("Selection").gameObject.activeSelf; }
			set { transform.Find("Selection").gameObject.SetActive(value); }
		}
	}
}
