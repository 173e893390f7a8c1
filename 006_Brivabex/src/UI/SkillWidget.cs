/*
 * A clickable skill tile that shows a skill's icon and name, tinted by side, with optional
 * overlays for unowned, unlockable and level-locked states. Initialize loads the icon and places
 * the tile under its parent, and the icon reference is released when the tile is disposed. Clicks
 * are forwarded to OnClickWidget with the tile itself.
 */
using System;
using Brivabex.App;
using Brivabex.Bundles;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
	internal class SkillWidget : CmBehaviour
	{
		private AssetRef<Sprite> m_portraitAr;
		private bool m_isUnlockable;

		[SerializeField]
		private Color m_catNameLabelColor = Color.white;

		[SerializeField]
		private Color m_mouseNameLabelColor = Color.white;

		public string SkillId { get; private set; }

		public event Action<SkillWidget> OnClickWidget;

		public void Initialize(string skillId, Transform parent, bool isCat)
		{
			SkillId = skillId;

			m_portraitAr = AppRuntime.AssetDepot.Load<Sprite>(string.Format("UI/Packing/Icons/Skills/{0}.png", skillId));

			// Passing false keeps the prefab's local layout rather than its world position under
			// the new parent.
			transform.SetParent(parent, false);

			var icon = transform.Find("Icon").GetComponent<Image>();
			icon.sprite = m_portraitAr.Asset;

			var nameLabel = transform.Find("Name");
			nameLabel.GetComponent<Image>().color = isCat ? m_catNameLabelColor : m_mouseNameLabelColor;
			nameLabel.Find("Text").GetComponent<Text>().text = AppRuntime.StringTable["Skill.Name:" + skillId];
		}

		protected override void OnDispose()
		{
			// Releases the icon reference taken in Initialize.
			m_portraitAr.Dispose();

			base.OnDispose();
		}

		public void Event_OnClickWidget()
		{
			if (OnClickWidget != null)
			{
				OnClickWidget(this);
			}
		}

		public bool Unowned
		{
			set
			{
				var component = transform.Find("Unowned");
				component.gameObject.SetActive(value);
			}
		}

		public bool Unlockable
		{
			get
			{
				return m_isUnlockable;
			}
			set
			{
				// The children change only when the value differs. Because the field starts false,
				// their initial look comes from the prefab until the first set to true.
				if (m_isUnlockable != value)
				{
					m_isUnlockable = value;
					transform.Find("Unlockable").gameObject.SetActive(value);
					transform.Find("UnlockableTips").gameObject.SetActive(value);
				}
			}
		}

		public uint UnlockLevel
		{
			// Every assignment shows the level overlay, whatever the value, and no setter here
			// hides it again.
			set
			{
				GameObject maskGameObject = transform.Find("UnlockLevel").gameObject;
				maskGameObject.SetActive(true);
				maskGameObject.transform.Find("Text").GetComponent<Text>().text = string.Format(AppRuntime.StringTable["CommonWidgets.UnlockLevel"], value);
			}
		}
	}
}
