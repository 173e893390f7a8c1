using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Brivabex.App;
using Brivabex.UI;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class VersionUpdateTests
    {
        /// <summary>
        /// Start-up with UpdateVersion against python's http.server serving a folder that the
        /// README's script lays out, at bundle version 2 with one changed bundle ("battle", whose
        /// battle camera gains a child): the client shows the update hint, downloads the bundle
        /// (a wrong MD5 would retry it forever), restarts, goes on to the login and loads the
        /// battle camera from the new bundle.
        /// </summary>
        [Fact]
        public void DownloadsTheChangedBundleAndRestartsOnIt()
        {
            var work = Path.Combine(Path.GetTempPath(), "Brivabex", "updates-" + System.Environment.ProcessId);
            var shipped = Path.Combine(ClientStart.Root, "006_Brivabex", "Assets", "StreamingAssets", "ab", "battle");
            var battle = Path.Combine(work, "bundles", "battle");
            foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(battle, Path.GetRelativePath(shipped, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            File.AppendAllText(Path.Combine(battle, "Assets", "Prefabs", "Battle", "CameraPawn.prefab"), "  GameObject Note\n");
            var folder = Path.Combine(work, "site");
            Process.Start("python3", new[] { Path.Combine(ClientStart.Root, "examples", "update_folder.py"), folder, "2", battle }).WaitForExit();

            using (var server = Serve(folder, out var port))
            {
                try
                {
                    ClientHost.Start(updateUrl: "http://127.0.0.1:" + port);
                    var hint = ClientHost.WaitFor<MessageBox>(3000);
                    Assert.Equal(AppRuntime.StringTable["VersionHint.UpdateAb"], hint.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
                    ClientHost.Click(hint.transform.Find("ButtonGroup1/Button0"));

                    // The check after the restart finds the bundles up to date and goes on to the login.
                    ClientHost.WaitFor<InputBox>(6000);
                    Assert.Equal(2u, AppRuntime.LocalManifestVersion);
                    using (var camera = AppRuntime.AssetDepot.Load<GameObject>("Prefabs/Battle/CameraPawn.prefab"))
                        Assert.NotNull(camera.Asset.transform.Find("Note"));
                }
                finally
                {
                    server.Kill();
                    Directory.Delete(Path.Combine(Application.persistentDataPath, "ab"), true);
                }
            }
        }

        /// <summary>
        /// A bundle listed with no MD5 that the server does not have (404): the failed download
        /// is reported and retried, not written as the bundle.
        /// </summary>
        [Fact]
        public void AFailedDownloadWithNoChecksumIsReported()
        {
            var work = Path.Combine(Path.GetTempPath(), "Brivabex", "updates-failed-" + System.Environment.ProcessId);
            var battle = Path.Combine(work, "bundles", "battle");
            Directory.CreateDirectory(battle);
            File.WriteAllText(Path.Combine(battle, "Note.txt"), "note");
            var folder = Path.Combine(work, "site");
            Process.Start("python3", new[] { Path.Combine(ClientStart.Root, "examples", "update_folder.py"), folder, "2", battle }).WaitForExit();
            var manifest = Path.Combine(folder, "Windows", "2", "Manifest.json");
            File.WriteAllText(manifest, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(manifest), "\"MD5\": \"\\w*\"", "\"MD5\": \"\""));
            File.Delete(Path.Combine(folder, "Windows", "2", "battle"));

            using (var server = Serve(folder, out var port))
            {
                try
                {
                    ClientHost.Start(updateUrl: "http://127.0.0.1:" + port);
                    ClientHost.Click(ClientHost.WaitFor<MessageBox>(3000).transform.Find("ButtonGroup1/Button0"));

                    Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<MessageBox>() is MessageBox box && box
                        && box.transform.Find("Text")?.GetComponent<UnityEngine.UI.Text>().text == AppRuntime.StringTable["Loading.DownloadingFailed"]
                        || !ClientHost.Pause(), 3000), "no failure shown");
                }
                finally
                {
                    server.Kill();
                    if (Directory.Exists(Path.Combine(Application.persistentDataPath, "ab")))
                        Directory.Delete(Path.Combine(Application.persistentDataPath, "ab"), true);
                }
            }
        }

        /// <summary>An HTTP file server for the folder on a free port, once it answers.</summary>
        static Process Serve(string folder, out int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = Process.Start("python3", new[] { "-m", "http.server", port.ToString(), "--bind", "127.0.0.1", "--directory", folder });
            for (var i = 0; i < 100 && !Answers(port); i++)
                System.Threading.Thread.Sleep(50);
            return server;
        }

        static bool Answers(int port)
        {
            using (var client = new TcpClient())
            {
                try { client.Connect(IPAddress.Loopback, port); return true; }
                catch (SocketException) { return false; }
            }
        }
    }
}
