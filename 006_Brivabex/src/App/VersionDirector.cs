/*
 * Works out which update the app needs and then carries it out behind a loading window.
 * QueryUpdateTask fetches RootVersions.json. If the remote app version is newer, it returns an
 * app-update task. Otherwise it fetches the remote bundle manifest and compares it with the local
 * one to build a list of sync items. A VersionDirector given that task through Initialize queues
 * downloads into a Temp folder under the persistent bundle directory, records files to delete in
 * PStatus, and writes the new manifest once the window finishes. OnStartup, run on a later launch,
 * moves the downloads into place and deletes the recorded files.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.Protocol.Messages;
using Brivabex.Platforms;
using Brivabex.UI;
using System.IO;

namespace Brivabex.App
{
	internal class VersionDirector: CoroutineDirector
	{
		/// <summary>
		/// Result of QueryUpdateTask: either an app update (LatestAppVersion and AppSource set) or
		/// a bundle update (AbSync, Manifest and UpdateUrl set); Type and IsEmpty are derived from
		/// which fields are filled.
		/// </summary>
		public class UpdateTask
		{
			/// <summary>
			/// Used only for Empty; every property keeps its default, so IsEmpty is true.
			/// </summary>
			private UpdateTask()
			{
			}

			public UpdateTask(string latestAppVersion, RootVersions.AppSource appSource)
			{
				LatestAppVersion = latestAppVersion;
				AppSource = appSource;
			}

			public UpdateTask(IEnumerable<SyncItem> abSync, Manifest manifest, string updateUrl)
			{
				// The sync sequence is copied into an array, so later enumerations in CoMainUpdate
				// see one fixed list.
				this.AbSync = abSync.ToArray();
				this.Manifest = manifest;
				this.UpdateUrl = updateUrl;
			}

			public UpdateTask(Manifest manifest, string updateUrl)
			{
				string pdataPath, streamingPath;
				AppDirector.GetBundlesDirectories(out pdataPath, out streamingPath);

				// Used when the manifests differ but every file is unchanged: each manifest
				// element found in neither the persistent nor the streaming directory is still
				// listed as Add; if all are present, AbSync is empty.
				AbSync = manifest.Elements
					.Where(e => !File.Exists(Path.Combine(pdataPath, e.Name)) && !File.Exists(Path.Combine(streamingPath, e.Name)))
					.Select(e => new SyncItem(SyncType.Add, e)).ToArray();

				this.Manifest = manifest;
				this.UpdateUrl = updateUrl;
			}

			public static readonly UpdateTask Empty = new UpdateTask();

			public enum UpdateType
			{
				Latest,
				UpdateApp,
				UpdateAb
			}

			public string LatestAppVersion { get; private set; }

			public RootVersions.AppSource AppSource { get; private set; }

			public SyncItem[] AbSync { get; private set; }

			public Manifest Manifest { get; private set; }

			public string UpdateUrl { get; private set; }

			/// <summary>
			/// An empty task is Latest; a non-empty LatestAppVersion means UpdateApp; any other
			/// non-empty task is UpdateAb.
			/// </summary>
			public UpdateTask.UpdateType Type
			{
				get
				{
					if (IsEmpty)
						return UpdateTask.UpdateType.Latest;

					if (!string.IsNullOrEmpty(LatestAppVersion))
						return UpdateTask.UpdateType.UpdateApp;

					return UpdateTask.UpdateType.UpdateAb;
				}
			}

			public bool IsEmpty
			{
				get
				{
					// A bundle task with any items is non-empty, even when every item is Remove or
					// Keep.
					return string.IsNullOrEmpty(LatestAppVersion) && (AbSync == null || AbSync.Length == 0);
				}
			}
		}

		private const string TempDownloadDirectory = "Temp";

		private static bool IsUnderDirectory(string baseDirectory, string path)
		{
			// Both paths are made absolute, and the base gets exactly one trailing separator, so a
			// base of "pdata/Temp" does not match "pdata/TempX/a"; an empty base is taken as the
			// current directory, and the ordinal match is case-sensitive.
			string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
		}

		public VersionDirector()
		{
		}

		public void Initialize(UpdateTask updateTask)
		{
			// The main coroutine runs the whole update; CoMainUpdate throws for a null or empty
			// task.
			CreateMainCoroutine(CoMainUpdate(updateTask));
		}

		private IEnumerator CoMainUpdate(UpdateTask updateTask)
		{
			bool first = true;
			// AbSync is null for an app-only task, so the permission check below tests it before
			// use.
			if (updateTask == null || updateTask.IsEmpty)
			{
				throw new InvalidOperationException("UpdateTask is empty");
			}

			// 请求读写权限
			if (updateTask.AbSync != null && updateTask.AbSync.Any(i => i.Type == SyncType.Add || i.Type == SyncType.Modify))
			{
				while (true)
				{
					var p = new AskForPermission(AndroidHelper.Permission.ReadWriteExternalStorage, AppRuntime.StringTable["PermissionDenied.ReadWriteExternalStorage.VersionDirector"]);
					yield return p;
					if (p.Granted == first)
					{
						break;
					}
				}
			}

			// 若渠道里有新版本的应用程序，则先更新应用程序
			if (!string.IsNullOrEmpty(updateTask.LatestAppVersion))
			{
				var appSource = updateTask.AppSource;
				if (appSource.Indirect)
				{
					Application.OpenURL(appSource.Url);
				}
				else
				{
					Application.OpenURL(appSource.Url);
				}

				while (true)
					yield return null;
			}

			string pdataPath;
			var downloadTasks = new List<LoadingTask>();
			{
				// Each bundle URL becomes {UpdateUrl}/{platform}/{element version}/{element name}.
				var url = string.Format("{0}/{1}", updateTask.UpdateUrl, PlatformHelper.Current);
				string streamingPath;

				AppDirector.GetBundlesDirectories(out pdataPath, out streamingPath);

				foreach (var item in updateTask.AbSync)
				{
					switch (item.Type)
					{
						case SyncType.Add:
						case SyncType.Modify:
						{
							var _url = string.Format("{0}/{1}/{2}", url, item.Element.Version, item.Element.Name);

							// 下载到临时目录，等更新结束再拷贝到pdata
							var tempPath = Path.Combine(pdataPath, TempDownloadDirectory);
							if (!Directory.Exists(tempPath))
							{
								Directory.CreateDirectory(tempPath);
							}

							// A name with ".." or a rooted path could resolve outside Temp; such
							// an item is logged and skipped, because this break leaves the switch
							// before a download is queued.
							var path = Path.Combine(tempPath, item.Element.Name);
							if (!IsUnderDirectory(tempPath, path))
							{
								Debug.LogErrorFormat("Bundle name '{0}' resolves outside the download directory", item.Element.Name);
								break;
							}

							// Each download has weight 1.0 and is given the element's MD5 along
							// with the URL and target path.
							downloadTasks.Add(new AsyncDownloadingTask(1.0f, string.Format(AppRuntime.StringTable["Loading.Downloading"], item.Element.Name), _url, path, item.Element.MD5));
						}
						break;

						case SyncType.Remove:
							// do nothing
							break;

						// Keep类型表示文件内容未修改，不需要下载
						case SyncType.Keep:
						{
							// A Keep item is downloaded anyway, through the Modify branch, when
							// its file is in neither bundle directory.
							if (!File.Exists(Path.Combine(pdataPath, item.Element.Name)) && !File.Exists(Path.Combine(streamingPath, item.Element.Name)))
							{
								goto case SyncType.Modify;
							}
						}
						break;

						default: throw new InvalidOperationException("Unknown sync type");
					}
				}
			}

			// Removals are deferred: the full paths of Remove items that exist and lie inside
			// pdata are stored in PStatus, and OnStartup deletes them later.
			GameApp.Instance.PStatus.AbFilesToRemove = updateTask.AbSync.Where(item => item.Type == SyncType.Remove)
				.Select(item => new { item = item, path = System.IO.Path.Combine(pdataPath, item.Element.Name) })
				.Where(a => IsUnderDirectory(pdataPath, a.path) && File.Exists(a.path))
				.Select(a => a.path).ToArray();

			var window = (LoadingWindow)Window;
			window.Topmost = true;
			// The loading window runs the queued downloads; the coroutine checks Finished once per
			// frame.
			window.Initialize(downloadTasks, null, false, false);
			while (!window.Finished)
			{
				yield return null;
			}

			// 写清单
			File.WriteAllText(Path.Combine(pdataPath, "Manifest.json"), updateTask.Manifest.ToJson());
		}

		/// <summary>
		/// onComplete receives the task and the Apple-review flag for appVersion; an empty
		/// RootVersions response gives Empty and false.
		/// </summary>
		public static IEnumerator QueryUpdateTask(string updateUrl, string appVersion, string channelId, string defaultAppSourceUrl,
			Manifest localManifest, Action<UpdateTask, bool> onComplete)
		{

			// 获取RootVersions
			RootVersions rootVersions;
			using (WWW www = new WWW(updateUrl + "/RootVersions.json"))
			{
				yield return www;

				if (string.IsNullOrEmpty(www.text))
				{
					Debug.LogError("Request empty RootVersions.json");
					onComplete(UpdateTask.Empty, false);
					yield break;
				}

				rootVersions = RootVersions.Load(www.text);
			}

			// 获取自己平台的App和Ab的版本信息
			PlatformId platform = PlatformHelper.Current;
			bool appleReview = rootVersions.IsAppleReview(appVersion);

			// 先对比App的版本信息
			string latestVersion = rootVersions.GetAppVersion(platform);
			// System.Version compares each component as a number, so "1.10.0" counts as newer than
			// "1.9.0"; a malformed string throws.
			if (new Version(latestVersion) > new Version(appVersion))
			{
				// 直接向渠道去获取应用程序的下载链接来更新
				var url = rootVersions.GetAppSourceUrl(platform, channelId);
				if (url == null)
				{
					// With no channel-specific source, the default URL is used and marked
					// Indirect.
					url = new RootVersions.AppSource { Url = defaultAppSourceUrl, Indirect = true };
				}

				onComplete(new UpdateTask(latestVersion, url), appleReview);
				yield break;
			}

			// 然后检查Ab的版本信息
			uint abVersion = rootVersions.GetAbVersion(platform);
			// An Ab version of 0 ends the query with an empty task.
			if (abVersion == 0)
			{
				onComplete(UpdateTask.Empty, appleReview);
				yield break;
			}

			// 获取Ab清单
			Manifest manifest;
			using (WWW www = new WWW(string.Format("{0}/{1}/{2}/{3}", updateUrl, platform, abVersion, "Manifest.json")))
			{
				yield return www;
				manifest = Manifest.Load(www.text);
			}

			if (localManifest == null)
			{
				// With no local manifest, every remote element is listed for download as Add.
				onComplete(new UpdateTask(manifest.ConvertToAddSyncItems(), manifest, updateUrl), appleReview);
			}
			else
			{
				// 通常编辑模式下安装包自带的本地清单文件和Streaming资源是匹配的，所以不需要更新
				// 但当每次打包时传入的ab版本比较低时，此处会更新
				if (localManifest.Embedded && localManifest.Version >= manifest.Version)
				{
					onComplete(UpdateTask.Empty, appleReview);
				}
				else
				{
					// GetSync compares local against remote; if any item is not Keep, a bundle
					// task with that list is returned.
					var sync = localManifest.GetSync(manifest);
					if (sync.Any(item => item.Type != SyncType.Keep))
					{
						onComplete(new UpdateTask(sync, manifest, updateUrl), appleReview);
					}
					else
					{
						// 这时清单文件不一致，但是文件信息一致，虽然不需要更新但保留更新清单
						onComplete(new UpdateTask(manifest, updateUrl), appleReview);
					}
				}
			}
		}

		/// <summary>
		/// 移动app启动时调用，处理临时目录的中的文件
		/// </summary>
		public static void OnStartup()
		{
			string pdataPath, streamingPath;
			AppDirector.GetBundlesDirectories(out pdataPath, out streamingPath);

			var tempPath = Path.Combine(pdataPath, TempDownloadDirectory);
			if (Directory.Exists(tempPath))
			{
				foreach (var file in Directory.GetFiles(tempPath))
				{
					// Files move flat into pdata by file name, replacing any existing file of that
					// name, and the emptied Temp folder is deleted.
					var target = Path.Combine(pdataPath, Path.GetFileName(file));
					if (File.Exists(target))
					{
						File.Delete(target);
					}
					File.Move(file, target);
				}

				Directory.Delete(tempPath);
			}

			// 删除标记删除的文件
			if (GameApp.Instance.PStatus.AbFilesToRemove != null)
			{
				foreach (var item in GameApp.Instance.PStatus.AbFilesToRemove)
				{
					File.Delete(item);
				}
				// The list is cleared after the deletions, so each recorded file is handled on one
				// startup only.
				GameApp.Instance.PStatus.AbFilesToRemove = null;
			}
		}
	}
}
