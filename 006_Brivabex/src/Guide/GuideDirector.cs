/*
 * Runs one tutorial battle chapter and connects its tutorial script to the guide window.
 * MainCoroutine creates the tutorial battle director and starts WaitForLoadScene alongside it. It
 * then waits until that director finishes and records whether the tutorial completed.
 * WaitForLoadScene waits for the scene, hooks game-over and abort cleanup, and may show a tips
 * popup with the game paused. Last, it sets this director as the tutorial controller's context.
 * From then on the IContext methods forward show and hide requests to GuideWindow. The show
 * requests are ignored once the game is over, while the hide requests still run.
 */
using Brivabex.App;
using UnityEngine;
using System.Collections;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.Battle;
using Brivabex.UI;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Physics;

namespace Brivabex.Guide
{
	/// <summary>
	/// The serialized defaults apply only when Create is not used. Create writes the fields right
	/// after construction, before Start reads them.
	/// </summary>
	[EntryDirector]
	internal class GuideDirector : CoroutineDirector, TutorialController.IContext
	{
		[SerializeField]
		uint m_tutorialChapterId = 1;

		[SerializeField]
		bool m_isAbortable = true;

		GuideWindow m_window;
		BattleRootDirector m_battleRootDirector;

		bool m_isGuideCompleted;
		bool m_isGuideAborted;
		bool m_isFirst;

		public bool IsGuideCompleted { get { return m_isGuideCompleted; } }
		public bool IsGuideAborted { get { return m_isGuideAborted; } }

		public static GuideDirector Create(uint chapterId, bool isAbortable, bool isFirst)
		{
			var instance = Create<GuideDirector>();
			instance.m_tutorialChapterId = chapterId;
			instance.m_isAbortable = isAbortable;
			instance.m_isFirst = isFirst;

			return instance;
		}

		private void Start()
		{
			m_window = Window.GetComponent<GuideWindow>();
			CreateMainCoroutine(MainCoroutine());
		}

		IEnumerator MainCoroutine()
		{
			// With no logged-in user, the battle uses user id 1 and the name "Player".
			var userId = AppRuntime.User != null ? AppRuntime.User.Entity.UserId : 1ul;
			var displayName = AppRuntime.User != null ? AppRuntime.User.Entity.Player.InternalDisplayName : "Player";

			m_battleRootDirector = BattleRootDirector.CreateTutorial(m_tutorialChapterId, userId, displayName, m_isAbortable);
			// When the battle director pops, the abort flag is copied from its in-battle director.
			m_battleRootDirector.OnPop += d => m_isGuideAborted = m_battleRootDirector.InBattleDirector.IsBattleAborted;

			// This runs as a separate coroutine because MainCoroutine is blocked on the battle
			// director below until the battle ends.
			CreateCoroutine(WaitForLoadScene());

			yield return m_battleRootDirector;

			var tc = m_battleRootDirector.User.Scene.GameManager.TutorialController;
			// IsCompleted is nullable; null counts as not completed.
			m_isGuideCompleted = tc.IsCompleted != null && tc.IsCompleted.Value;
		}

		IEnumerator WaitForLoadScene()
		{
			var user = m_battleRootDirector.User;
			// The scene and its tutorial controller appear after some frames of loading, so both
			// are polled here.
			while (user.Scene == null || user.Scene.GameManager.TutorialController == null)
			{
				yield return null;
			}

			user.Scene.GameManager.ProcessController.OnGameOver += OnGameOver;

			while (m_battleRootDirector.InBattleDirector == null)
			{
				yield return null;
			}

			// The tips popup appears only for a logged-in user who has started neither the Horns
			// nor the Hulk tutorial in this gameplay, and never in Story gameplay. The game stays
			// paused until the popup is confirmed.
			if (AppRuntime.User != null && 
			    !AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(Protocol.Characters.CharacterRole.Horns, user.Scene.Settings.BattleGameplay) &&
			    !AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(Protocol.Characters.CharacterRole.Hulk, user.Scene.Settings.BattleGameplay) &&
			    user.Scene.Settings.BattleGameplay != BattleGameplay.Story)
			{
				m_window.PauseGame(true);
				yield return UI.MessageBox.Show(AppRuntime.StringTable["Guide.Tips"], UI.PopupBox.Button.Confirm);
				m_window.PauseGame(false);
			}

			// An abort runs the same cleanup as game over, with no sender.
			m_battleRootDirector.InBattleDirector.OnAbort += () => OnGameOver(null);

			// The context is assigned last, after the cleanup hooks and any tips popup.
			user.Scene.GameManager.TutorialController.Context = this;
		}

		void OnGameOver(ProcessController sender)
		{
			//need to clear persistent task
			HideUIText(true);
			HideUIText(false);
			HideUIHint();

			m_window.HideNavPath();
			m_window.CloseBubbleBox(true);
			m_window.HideTransformHighlight();
		}

		#region TutrialController.Context
		/// <summary>
		/// Show requests return early after game over so nothing reappears after cleanup; HideUI
		/// has no such check.
		/// </summary>
		void TutorialController.IContext.ShowUI(string[] paths)
		{
			if (IsGameOver)
				return;

			foreach (var path in paths)
			{
				m_window.ShowUI(path, true);
			}
		}

		void TutorialController.IContext.HideUI(params string[] paths)
		{
			foreach (var path in paths)
			{
				m_window.ShowUI(path, false);
			}
		}

		void TutorialController.IContext.ShowUIPage(string pageName, string localizationKey)
		{
			if (IsGameOver)
				return;

			m_window.ShowPage(pageName, AppRuntime.StringTable[localizationKey]);
		}

		void TutorialController.IContext.HideUIPage() { m_window.ClosePage(); }
		bool TutorialController.IContext.IsUIPageVisible { get { return m_window.IsShowingPage; } }

		void TutorialController.IContext.ShowUIHint(string uiPath, int uiSiblingIndex, bool buttonClick, Vector2D offset, UIHintType hintType, bool useFrameSize, Vector2D? frameSize, Vector2D? frameOffset)
		{
			if (IsGameOver)
				return;

			switch (hintType)
			{
				case UIHintType.Highlight:

					// Null frame size or offset becomes Vector2.zero.
					m_window.ShowUIHighlight(uiPath, uiSiblingIndex, offset.AsUnity(), useFrameSize, frameSize == null ? Vector2.zero : frameSize.Value.AsUnity(),
						frameOffset == null ? Vector2.zero : frameOffset.Value.AsUnity());
					break;

				case UIHintType.Click:
				// Click and Press hints share the same click-hint visual; they differ only in the
				// resume event below.
				case UIHintType.Press:

					m_window.ShowClickHint(uiPath, uiSiblingIndex, offset.AsUnity());
					break;

				case UIHintType.Slide:

					m_window.ShowSliderHint(uiPath, uiSiblingIndex, offset.AsUnity());
					break;

				default:

					throw new System.ArgumentException(hintType.ToString());
			}

			// With buttonClick, the game pauses until the player acts. A slide resumes it through
			// the slider event, Highlight and Click through a click on the target, and Press
			// through a press on it. The click and press events also close the highlight.
			if(buttonClick)
			{
				m_window.PauseGame(true);
				if(hintType == UIHintType.Slide)
				{
					m_window.SetSliderEvent(() => m_window.PauseGame(false));
				}
				else
				{
					switch(hintType)
					{
						case UIHintType.Highlight:
						case UIHintType.Click:

							m_window.SetClickTargetEvent(uiPath, () => { m_window.PauseGame(false); m_window.CloseUIHighlight(); });
							break;

						case UIHintType.Press:

							m_window.SetPressTargetEvent(uiPath, () => { m_window.PauseGame(false); m_window.CloseUIHighlight();});
							break;

						default:

							throw new System.NotSupportedException(hintType.ToString());
					}
				}
			}
		}

		void TutorialController.IContext.HideUIHint() { HideUIHint(); }

		void TutorialController.IContext.ShowUIText(string localizationKey, UITextType type, UIAnchor anchor, Vector2D offset, Vector2D size, bool fullScreenClick)
		{
			if (IsGameOver)
				return;

			var text = AppRuntime.StringTable[localizationKey];

			// Only the width (size.X) is passed on; the height is not used.
			m_window.ShowTextBox(text, anchor, offset.AsUnity(), size.X, fullScreenClick, type == UITextType.Tips);
			// A full-screen click pauses the game until any click on the screen.
			if (fullScreenClick)
			{
				m_window.PauseGame(true);
				m_window.SetClickFullScreenEvent(() => m_window.PauseGame(false));
			}
		}

		/// <summary>
		/// The Tips type maps to true and every other type to false.
		/// </summary>
		void TutorialController.IContext.HideUIText(UITextType type) { HideUIText(type == UITextType.Tips); }

		void TutorialController.IContext.ShowTransformHint(Protocol.Battle.Transform transform, string localizationKey, Vector2D offset)
		{
			if (IsGameOver)
				return;

			var text = AppRuntime.StringTable[localizationKey];

			m_window.ShowBubbleBox(transform, offset.AsUnity(), text);
		}

		void TutorialController.IContext.HideTransformHint() { m_window.CloseBubbleBox(false); }

		void TutorialController.IContext.ShowTransformHighlight(Protocol.Battle.Transform transform, Vector2D offset, Vector2D size)
		{
			if (IsGameOver)
				return;

			m_window.ShowTransformHighlight(transform, offset, size);
		}

		void TutorialController.IContext.HideTransformHighlight() { m_window.HideTransformHighlight(); }

		void TutorialController.IContext.ShowNavPath(Protocol.Battle.Transform from, Protocol.Battle.Transform to)
		{
			if (IsGameOver)
				return;

			m_window.ShowNavPath(from, to);
		}

		void TutorialController.IContext.HideNavPath() { m_window.HideNavPath(); }
		#endregion

		void HideUIText(bool showText) { m_window.CloseTextBox(showText); }
		void HideUIHint()
		{
			m_window.CloseUIHighlight();
			m_window.CloseClickHint();
			m_window.CloseSliderHint();
		}

		/// <summary>
		/// This reads through the battle scene, so it needs the scene to exist; the context that
		/// leads here is set only after the scene has loaded.
		/// </summary>
		bool IsGameOver { get { return m_battleRootDirector.User.Scene.GameManager.ProcessController.IsGameOver; } }
		internal bool IsFirst { get { return m_isFirst; } }
	}
}
