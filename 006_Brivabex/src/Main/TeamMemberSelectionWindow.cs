/*
 * A popup with two tabbed contact lists, followers and recent teammates, from which the user picks
 * one player. Tab changes are reported through OnToggleValueChanged, and whoever handles it
 * supplies the players via Reset. Each tab keeps its last selected player across switches. Confirm
 * passes the selection to OnClickConfirm, and the window closes only when that handler returns
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Brivabex.Protocol.DataAdapters;
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.Main
{
	internal class TeamMemberSelectionWindow : PopupWindow
	{
		[SerializeField]
		private ContactListView m_contactListViewPrefab = null;
		private Transform m_friendView;
		private Transform m_teamView;
		private ContactListView m_currentView;
		private IPlayerDetail m_friendViewSelectedPlayer;
		private IPlayerDetail m_teamViewSelectedPlayer;

		public event Action<Transform> OnToggleValueChanged;
		public event Func<IPlayerDetail, bool> OnClickConfirm;

		public static TeamMemberSelectionWindow Create()
		{
			return Window.Load<TeamMemberSelectionWindow>("Prefabs/UI/TeamMemberSelectionWindow.prefab");
		}

		protected override void Start()
		{
			base.Start();

			m_friendView = transform.Find("FollowerViewHolder");
			m_teamView = transform.Find("TeamViewHolder");

			// Turning the first tab on raises the toggle's value-changed event if it was off, so
			// the first list is loaded without user input.
			transform.Find("Tabs").GetChild(0).GetComponent<Toggle>().isOn = true;
		}

		public void Reset(IEnumerable<IPlayerDetail> players, Transform viewHolder)
		{
			// Before switching, the outgoing view's selection is saved for its holder and that
			// holder is hidden, so returning to the tab can restore the choice.
			if (m_currentView)
			{
				if (m_currentView.transform.parent == m_friendView)
				{
					m_friendViewSelectedPlayer = m_currentView.CurrentSelectedPlayer;
				}
				else
				{
					m_teamViewSelectedPlayer = m_currentView.CurrentSelectedPlayer;
				}
				m_currentView.transform.parent.gameObject.SetActive(false);
			}
			viewHolder.gameObject.SetActive(true);
			// A list view is created only the first time a holder is shown, and later calls reuse
			// child 0.
			if (viewHolder.childCount <= 0)
			{
				var gridView = Instantiate(m_contactListViewPrefab, viewHolder);
				gridView.Initialize(false);
			}

			m_currentView = viewHolder.GetChild(0).GetComponent<ContactListView>();

			m_currentView.ResetPlayers(players, ContactListViewType.WithoutExtraButton);
			if (players != null)
			{
				// The saved selection is restored only when there are players to select from.
				if (players.Any())
				{
					m_currentView.SelectPlayer(viewHolder == m_friendView ? m_friendViewSelectedPlayer : m_teamViewSelectedPlayer);
				}
			}
		}

		public void OnValueChanged(Toggle toggle)
		{
			// Toggle groups also report the tab being switched off, and those calls are ignored so
			// each switch loads only once.
			if (!toggle.isOn)
			{
				return;
			}

			if (OnToggleValueChanged != null)
			{
				// Tabs are matched to holders by name: a toggle named "Team" maps to
				// "TeamViewHolder".
				if (toggle.name + "ViewHolder" == m_friendView.name)
				{
					OnToggleValueChanged(m_friendView);
				}
				else if (toggle.name + "ViewHolder" == m_teamView.name)
				{
					OnToggleValueChanged(m_teamView);
				}
			}
		}

		public void OnClickConfirmButton()
		{
			if (m_currentView == null || m_currentView.CurrentSelectedPlayer == null)
			{
				TipsBox.Show(AppRuntime.StringTable["TeamMemberSelectionWindow.NotSelected"]);
				return;
			}

			// The window stays open when there is no handler or the handler returns false.
			if (OnClickConfirm != null && OnClickConfirm(m_currentView.CurrentSelectedPlayer))
			{
				Dispose();
			}
		}

		public void OnClickCancleButton()
		{
			Dispose();
		}
	}
}
