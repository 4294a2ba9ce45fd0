/*
 * Exercises the update check end to end: Start points the static Paths into a temporary folder,
 * writes an installed GPI4600 2.1.0 plugin, a config and a server-side manifest, then builds a
 * CheckForUpdatesBackgroundProcess from the manager's check info. Each test starts a check or
 * download, polls IsBusy through WaitIdle, then asserts on CanContinue, CanRetry, CanRestart,
 * StatusText, raised events and files under Paths.UpdatesPath.
 */
using System;
using System.IO;
using System.Threading;
using NGApplicationManager;
using NGCheckForUpdates;
using Xunit;

namespace NGMasterPresentation.Tests
{
    /// <summary>
    /// The update check against a manifest in the test's folder, reached through a file:// address
    /// in appconfig.xml; GPI4600 firmware 2.1.0 is installed.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// Paths are set before anything is written or the check info is requested, so the files
        /// below land in this test's own folder; Data plays the installed program and server plays
        /// the remote side.
        /// </summary>
        private static CheckForUpdatesBackgroundProcess Start(TestFolder folder, string address, string components)
        {
            Paths.DataPath = Path.Combine(folder.Path, "Data");
            Paths.UserDataPath = Path.Combine(folder.Path, "User");
            folder.Write("Data/appconfig.xml", "<appconfig><settings><update><address>" + address + "</address></update></settings></appconfig>");
            folder.Write("Data/plugins/GPI4600.xml", "<plugin model=\"GPI4600\" firmware=\"2.1.0\" />");
            // The components markup goes into the manifest verbatim after the release notes, so
            // each test picks its own list.
            folder.Write("server/manifest.xml", "<manifest><releasenotes>Notes</releasenotes>" + components + "</manifest>");
            // Every component but missing.xml points to this file; its text contains "2.2.0",
            // which the download test looks for afterwards.
            folder.Write("server/plugins/GPI4600-2.2.0.xml", "<plugin model=\"GPI4600\" firmware=\"2.2.0\" />");
            return new CheckForUpdatesBackgroundProcess(ApplicationManager.GetManager().GetCheckForUpdatesInfo());
        }

        private static string Manifest(TestFolder folder)
        {
            return new Uri(Path.Combine(folder.Path, "server", "manifest.xml")).AbsoluteUri;
        }

        private static void WaitIdle(CheckForUpdatesBackgroundProcess process)
        {
            // SpinUntil gives false once 10000 ms pass with IsBusy still set, so a stuck process
            // fails the test instead of hanging it.
            Assert.True(SpinWait.SpinUntil(() => !process.IsBusy, 10000));
        }

        [Fact]
        public void CheckFindsNothingNewerThanInstalled()
        {
            using (TestFolder folder = new TestFolder())
            {
                // 2.1.0 equals the installed firmware and 2.0.4 is older, so neither counts as an
                // update.
                CheckForUpdatesBackgroundProcess process = Start(folder, Manifest(folder),
                    "<component name='GPI4600' version='2.1.0' type='plugin' file='plugins/GPI4600-2.2.0.xml' />" +
                    "<component name='GPI4600' version='2.0.4' type='plugin' file='plugins/GPI4600-2.2.0.xml' />");
                process.BeginCheckForUpdates();
                WaitIdle(process);
                Assert.False(process.CanContinue);
                Assert.False(process.CanRetry);
                // Even with nothing to install, the release notes are still expected on disk.
                Assert.Equal("Notes", File.ReadAllText(Path.Combine(Paths.UpdatesPath, "ReleaseNotes.txt")));
            }
        }

        [Fact]
        public void CheckFindsNewerAndNotInstalledThenContinueDownloads()
        {
            using (TestFolder folder = new TestFolder())
            {
                // 2.2.0 is newer than the installed 2.1.0, and NEW1 has no installed plugin at
                // all, so both should be listed.
                CheckForUpdatesBackgroundProcess process = Start(folder, Manifest(folder),
                    "<component name='GPI4600' version='2.2.0' type='plugin' file='plugins/GPI4600-2.2.0.xml' />" +
                    "<component name='NEW1' version='1.0.0' type='plugin' file='plugins/GPI4600-2.2.0.xml' />");
                ManualResetEventSlim restart = new ManualResetEventSlim();
                // The event is raised away from the test thread, so the handler only sets a flag
                // the test can wait on.
                process.ShowRestartDialog += delegate { restart.Set(); };
                process.BeginCheckForUpdates();
                WaitIdle(process);
                Assert.True(process.CanContinue);
                Assert.Contains("GPI4600 2.2.0", process.StatusText);
                Assert.Contains("NEW1 1.0.0", process.StatusText);
                // A check alone must not ask for a restart; only ContinueUpdate leads there.
                Assert.False(restart.IsSet);

                process.ContinueUpdate();
                Assert.True(restart.Wait(10000));
                Assert.True(process.CanRestart);
                Assert.Contains("2.2.0", File.ReadAllText(Path.Combine(Paths.UpdatesPath, "plugin", "GPI4600-2.2.0.xml")));
                // History lines hold name, version, two spaces, then the manifest's file path.
                Assert.Contains("GPI4600 2.2.0  plugins/GPI4600-2.2.0.xml", File.ReadAllText(Path.Combine(Paths.UpdatesPath, "UpdateHistory.txt")));

                // The restart waits for the program to close; a cancelled close leaves the downloads waiting.
                ApplicationManager.GetManager().RestartForAppComponentUpgrade();
                ApplicationManager.GetManager().EndApplicationClose(false);
                ApplicationManager.GetManager().EndApplicationClose(true);
                Assert.True(File.Exists(Path.Combine(Paths.UpdatesPath, "plugin", "GPI4600-2.2.0.xml")));
            }
        }

        [Fact]
        public void UnreachableManifestOrFileFailsAndRetries()
        {
            using (TestFolder folder = new TestFolder())
            {
                // missing.xml is not written yet; the manifest text is kept and its file removed,
                // so the first attempt fails before any component is fetched.
                CheckForUpdatesBackgroundProcess process = Start(folder, Manifest(folder), "<component name='GPI4600' version='2.2.0' type='plugin' file='plugins/missing.xml' />");
                string manifest = File.ReadAllText(Path.Combine(folder.Path, "server", "manifest.xml"));
                File.Delete(Path.Combine(folder.Path, "server", "manifest.xml"));
                int restartCheck = 0;
                process.RestartUpdateCheck += delegate { restartCheck++; };
                process.StartDownload();
                WaitIdle(process);
                Assert.True(process.CanRetry);
                process.RetryUpdate();
                // Retrying after a manifest failure hands the work back by raising
                // RestartUpdateCheck exactly once.
                Assert.Equal(1, restartCheck);

                // The owner starts the check again; now the listed file is missing.
                folder.Write("server/manifest.xml", manifest);
                process.StartDownload();
                WaitIdle(process);
                Assert.True(process.CanRetry);
                folder.Write("server/plugins/missing.xml", "<plugin model=\"GPI4600\" firmware=\"2.2.0\" />");
                // With the file now present, retrying a file failure finishes in place, as the
                // unchanged count of 1 below shows.
                process.RetryUpdate();
                WaitIdle(process);
                Assert.Equal(1, restartCheck);
                Assert.True(process.CanRestart);
            }
        }
    }
}
