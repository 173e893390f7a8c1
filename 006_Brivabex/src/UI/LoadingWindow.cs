/*
 * Shows a loading screen that runs weighted loading tasks one after another and fills a progress
 * bar from them. MainCoroutine starts each task's AsyncRun as a separate coroutine, then polls the
 * task's Progress onto that task's slice of the bar. AsyncDownloadingTask fetches a file, checks
 * its MD5 and retries after a warning box. Finished turns true once every task is done and any tap
 * to continue has happened.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Brivabex;
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.UI
{
	class AsyncDownloadingTask : LoadingTask
	{
		string m_url;
		string m_localPath;
		string m_md5;
		float m_progress;

		public AsyncDownloadingTask(float cost, string description, string url, string localPath, string md5)
			: base(cost, description)
		{
			this.m_url = url;
			this.m_localPath = localPath;
			this.m_md5 = md5;
		}

		/// <summary>
		/// The outer loop repeats the whole download after each failure; only a successful write
		/// reaches the yield break that ends the coroutine.
		/// </summary>
		public override IEnumerator AsyncRun()
		{
			while (true)
			{
				using (WWW www = new WWW(m_url))
				{
					while (true)
					{
						m_progress = www.progress;
						if (www.isDone)
							break;
						yield return null;
					}

					// An empty checksum skips verification. On an error or a mismatch the progress resets to 0
					// and the retry waits until the warning box is gone.
					if (!string.IsNullOrEmpty(www.error) || (!string.IsNullOrEmpty(m_md5) && Manifest.GetMD5String(www.bytes) != m_md5))
					{
						m_progress = 0;
						var messageBox = MessageBox.Show(AppRuntime.StringTable["Loading.DownloadingFailed"], topmost: true);
						while (messageBox) // Not destroyed
							yield return null;

						// retry!
						continue;
					}

					System.IO.File.WriteAllBytes(m_localPath, www.bytes);
				}
				yield break;
			}
		}
		public override float Progress { get { return m_progress; } }
	}

	class LoadingWindow : Window
	{
		[SerializeField] float m_maxMapHeight = 276;

		bool m_pause;

		RectTransform m_inner;
		Text m_text;
		Text m_status;
		Image m_image;
		Text m_tips;
		bool m_tapToContinue;

		float m_totalWidth;
		float m_progress;
		bool m_finished;

		public LoadingWindow() { }

		protected void Awake()
		{
			var progressRoot = transform.Find("Progress");
			m_totalWidth = progressRoot.GetComponent<RectTransform>().rect.width;
			m_inner = progressRoot.Find("Inner").GetComponent<RectTransform>();
			m_text = progressRoot.Find("Text").GetComponent<Text>();
			m_status = transform.Find("Status").GetComponent<Text>();
			m_image = transform.Find("Map/Image").GetComponent<Image>();
			m_tips = transform.Find("Tips").GetComponent<Text>();
		}

		public void Initialize(IEnumerable<LoadingTask> tasks, Sprite sprite, bool showTips = true, bool tapToContinue = false)
		{
			StartCoroutine(MainCoroutine(tasks));

			if (sprite != null)
			{
				// With the default limit of 276, a 200x138 texture first scales the image size by
				// 138/276. The width is then set to the new height times 200/138, so the image
				// keeps the texture's aspect ratio.
				if (sprite.texture.height < m_maxMapHeight)
					m_image.rectTransform.sizeDelta *= sprite.texture.height / m_maxMapHeight;
				m_image.sprite = sprite;
				m_image.rectTransform.sizeDelta = new Vector2(m_image.rectTransform.sizeDelta.y * sprite.texture.width / sprite.texture.height, m_image.rectTransform.sizeDelta.y);
				m_image.transform.parent.gameObject.SetActive(true);
			}

			if (showTips)
				ShowTips();
			m_tapToContinue = tapToContinue;
		}

		public void Pause(bool pause)
		{
			m_pause = pause;
		}

		void ShowTips()
		{
			// Tips rotate across loads. The stored index picks the key Loading.Tips plus that
			// index; a missing key wraps the index to 0, and the next index is saved. A stored 5
			// with no Loading.Tips5 shows Loading.Tips0 and saves 1.
			var index = AppRuntime.Preferences.Misc.LoadingTipsIndex.Value;
			var key = "Loading.Tips" + index;

			var text = AppRuntime.StringTable["Loading.Tips"];
			if (AppRuntime.StringTable.Exists(key))
			{
				m_tips.WrapNewLine(text + AppRuntime.StringTable[key]);
			}
			else
			{
				index = 0;
				m_tips.WrapNewLine(text + AppRuntime.StringTable["Loading.Tips" + index]);
			}
			++index;
			AppRuntime.Preferences.Misc.LoadingTipsIndex.Value = index;
			AppRuntime.Preferences.Save();
		}

		IEnumerator MainCoroutine(IEnumerable<LoadingTask> tasks)
		{
			// Each task fills a share of the bar equal to its cost over the sum of all costs: with
			// costs 1 and 3, the first spans 0 to 0.25 and the second 0.25 to 1.
			var totalCost = tasks.Sum(t => t.Cost);

			var waitForSeconds = new WaitForSeconds(0.3f);
			var pause = new WaitUntil(() => !m_pause);

			foreach (var task in tasks)
			{
				// The pause gate is checked only between tasks, so a task already running keeps
				// going.
				yield return pause;

				StartCoroutine(task.AsyncRun());

				m_status.text = task.Description;
				var startProgress = m_progress;
				var endProgress = m_progress + (task.Cost / totalCost);
				// The bar refreshes every 0.3 seconds, and the next task starts only once this one
				// reports a Progress of at least 1.
				while (task.Progress < 1)
				{
					Progress = Mathf.Lerp(startProgress, endProgress, task.Progress);
					yield return waitForSeconds;
				}
				Progress = endProgress;
			}
			// Finished stays false until the tap window's callback runs.
			if (m_tapToContinue)
			{
				m_status.gameObject.SetActive(false);
				TapToContinueWindow.Create(() => { m_finished = true; }, m_status.rectTransform.anchoredPosition.y);
				while (!m_finished)
					yield return waitForSeconds;
			}
			else
			{
				m_finished = true;
			}
		}

		float Progress
		{
			set
			{
				// At 0.456 the inner bar's right offset becomes 0.456 of the full width and the
				// label reads 46%.
				var p = Mathf.Clamp01(value);
				if (m_progress == p)
					return;
				m_progress = p;
				m_inner.offsetMax = new Vector2(p * m_totalWidth, 0);
				m_text.text = string.Format("{0}%", Mathf.RoundToInt(p * 100));
			}
		}

		public bool Finished { get { return m_finished; } }
	}
}
