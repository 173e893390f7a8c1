/*
 * Runs the team-member picker. It creates the selection window, reacts to tab switches by loading
 * either the user's followers or recent teammates, and feeds those players to the window. A
 * confirmed choice is stored in SelectedPlayer, and the director ends when the window is disposed.
 */
using System;
using System.Collections;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.Users;
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.Main
{
	internal class TeamMemberSelectionDirector : CoroutineDirector
	{
		private TeamMemberSelectionWindow m_window = null;
		private IPlayerDetail m_selectedPlayer;

		public IPlayerDetail SelectedPlayer { get { return m_selectedPlayer; } }

		public static TeamMemberSelectionDirector Create()
		{
			var director = GameDirector.Create<TeamMemberSelectionDirector>();
			director.Initialize();
			return director;
		}

		private void Initialize()
		{
			// Window is expected to be a TeamMemberSelectionWindow, and the cast throws otherwise.
			// Subscribing End to OnDisposing ties the director's life to the window's.
			m_window = (TeamMemberSelectionWindow)Window;
			m_window.OnToggleValueChanged += OnToggleValueChanged;
			m_window.OnClickConfirm += OnClickConfirm;
			m_window.OnDisposing += End;
		}

		/// <summary>
		/// The window passes a view holder, and its name picks the data source. Any other holder
		/// name throws.
		/// </summary>
		private void OnToggleValueChanged(Transform grid)
		{
			switch (grid.name)
			{
				case "FollowerViewHolder":
					CreateCoroutine(GetFollwer(grid));
					break;

				case "TeamViewHolder":
					// Recent teammates are sorted with the most recent battle first, and that
					// order is kept in the view.
					var userIds = AppRuntime.User.Entity.Battle.RecentTeamFriends
						.OrderByDescending(member => member.LastBattleTime)
						.Select(member => member.UserId).ToArray();
					CreateCoroutine(UpdateView(grid, userIds));
					break;

				default:
					throw new ArgumentException(string.Format("Unknonw toggle type '{0}'", grid), "toggle");
			}
		}

		private IEnumerator GetFollwer(Transform grid)
		{
			// Contacts are refreshed before the follower query, so the follower list reflects
			// current data.
			yield return AppRuntime.User.UpdateContacts(false, true, true, true);

			var request = AppRuntime.User.QueryContactFollowers();
			yield return request;
			var response = (QueryContactFollowersAck)request.ResponseMessage;
			if (response.R == QueryContactFollowersAck.Result.Ok)
			{
				CreateCoroutine(UpdateView(grid, response.FollowerUserIds));
			}
			else
			{
				// On failure, the message text is looked up by the result's name, and the grid is
				// left untouched.
				yield return MessageBox.Show(AppRuntime.StringTable["QueryContactFollowersAck.Result." + response.R]);
			}
		}

		private IEnumerator UpdateView(Transform grid, ulong[] userIds)
		{
			// A null or empty id list skips the network query, and the view is reset with null.
			if (userIds != null && userIds.Length > 0)
			{
				var query = AppRuntime.User.UserViewQuery.Query(this, userIds, true);
				yield return query;

				// The players keep the order of userIds. The Select is lazy, so query is read when
				// the window enumerates it.
				var players = userIds.Select(userId => query[userId]);
				m_window.Reset(players, grid);
			}
			else
			{
				m_window.Reset(null, grid);
			}
		}

		private bool OnClickConfirm(IPlayerDetail player)
		{
			// Returning true tells the window to close after the choice is stored.
			m_selectedPlayer = player;
			return true;
		}
	}
}
