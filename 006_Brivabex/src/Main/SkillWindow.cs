/*
 * Shows a popup describing one skill: its icon, name, brief and full description, and cooldown.
 * The static Create loads the prefab and fills it. All text comes from string-table keys built
 * from the skill id, and the icon is loaded as an asset reference that the window releases when it
 * is disposed.
 */
using Brivabex.Bundles;
using Brivabex.Protocol.Battle;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.Main
{
	internal class SkillWindow : PopupWindow
	{
		private AssetRef<Sprite> m_skillIconAr;

		public static SkillWindow Create(SkillTemplate skill, WidgetLockStatus status)
		{
			var window = Window.Load<SkillWindow>("Prefabs/UI/SkillWindow.prefab");
			window.Initilize(skill, status);
			return window;
		}

		private void Initilize(SkillTemplate skill, WidgetLockStatus status)
		{
			var info = transform.Find("Info");

			var iconPath = string.Format("UI/Packing/Icons/Skills/{0}.png", skill.Id);
			m_skillIconAr = AppRuntime.AssetDepot.Load<Sprite>(iconPath);
			var icon = info.Find("SkillIcon/Mask/Icon").GetComponent<Image>();
			icon.sprite = m_skillIconAr.Asset;

			var nameLabel = info.Find("Name").GetComponent<Text>();
			nameLabel.text = AppRuntime.StringTable["Skill.Name:" + skill.Id];

			var brief = info.Find("Brief").GetComponent<Text>();
			brief.WrapNewLine(AppRuntime.StringTable["Skill.Brief:" + skill.Id]);

			var description = transform.Find("Description/Text").GetComponent<Text>();
			description.WrapNewLine(AppRuntime.StringTable["Skill.Description:" + skill.Id]);

			var cd = info.Find("Cd/Time").GetComponent<Text>();
			// CooldownDuration is divided by 1000 before formatting; a value of 2500 is shown as
			// 2.5.
			cd.text = string.Format(AppRuntime.StringTable["SkillWindow.SkillCdValue"], skill.CooldownDuration / 1000f);
		}

		protected override void OnDispose()
		{
			// Releases the icon reference taken in Initilize, which this window owns for its whole
			// life.
			m_skillIconAr.Dispose();

			base.OnDispose();
		}
	}
}
