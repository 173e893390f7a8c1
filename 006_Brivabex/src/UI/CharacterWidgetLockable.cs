/*
 * Portrait widget for a character that may still be locked. It is styled from a per-side config
 * (cat or not) that supplies the background, frame color and unlockable sprite. Initialize must
 * run first, because Unlockable and ShowRedPoint use the references it finds. The Unowned,
 * Unlockable and UnlockLevel setters and ShowRedPoint only toggle or fill child objects.
 */
using Brivabex.App;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
	/// <summary>
	/// 可解锁的角色展示items
	/// 包括不可解锁、可解锁、已解锁三种状态下的items相关内容
	/// </summary>
    internal class CharacterWidgetLockable : CharacterWidget
    {
        [SerializeField]
        private ColorConfig[] m_colorConfigs;
        private Image m_unlockable;
        private bool m_isUnlockable;
        GameObject m_redPoint;

        [System.Serializable]
        private class ColorConfig
        {
            public bool    IsCat;
            public Sprite  UnlockableSprite;
            public Color   BgColor        = Color.white;
            public Color   FrameColor     = Color.white;
        }

		/// <summary>
		/// 初始化，角色id与角色猫鼠类型，需要用猫鼠类型来取对应的主题色样式
		/// </summary>
		/// <param name="characterId"></param>
		/// <param name="isCat"></param>
		public void Initialize(string characterId, bool isCat)
        {
            // First throws if no config has a matching IsCat, so both sides need an entry.
            var colorConfig = m_colorConfigs.First(c => c.IsCat == isCat);
			//初始化父类，传递角色id及背景颜色
            Initialize(characterId, colorConfig.BgColor);

			//角色名
            transform.Find("Name").GetComponent<Text>().text = AppRuntime.StringTable[$"Character.Name:{characterId}"];

			//可解锁标识
            m_unlockable = transform.Find("Unlockable").GetComponent<Image>();
            m_unlockable.sprite = colorConfig.UnlockableSprite;

			//设置头像框的颜色
            transform.Find("Frame").GetComponent<Image>().color = colorConfig.FrameColor;


            // The red point is a child of the unlockable mark, so it is visible only while that
            // mark is active.
            m_redPoint = m_unlockable.transform.Find("RedPoint").gameObject;
        }

        /// <summary>
        /// 提供外部调用显示或隐藏遮罩
        /// </summary>
        public bool Unowned
        {
            set { transform.Find("Portrait/Unowned").gameObject.SetActive(value); }
        }

		/// <summary>
		/// 可解锁状态
		/// </summary>
        public bool Unlockable
        {
            get { return m_isUnlockable; }
            set
            {
                // Returns early when the value is unchanged. Because m_isUnlockable starts false,
                // setting false before any true leaves the mark as it was authored in the prefab.
                if (m_isUnlockable == value)
                    return;

                m_isUnlockable = value;

				//如果是可解锁的角色那么显示可解锁标识
                m_unlockable.gameObject.SetActive(value);
            }
        }

		/// <summary>
		/// 解锁等级
		/// </summary>
		public uint UnlockLevel
        {
            set
            {
                // Showing the level label is one-way; no setter path hides it again.
                var display = transform.Find("UnlockLevel").gameObject;
                display.SetActive(true);
                display.transform.Find("Text").GetComponent<Text>().text =
                    string.Format(AppRuntime.StringTable["CommonWidgets.UnlockLevel"], value);
            }
        }

        public void ShowRedPoint(bool show)
        {
            m_redPoint.SetActive(show);
        }
    }
}
