using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using NGApplicationManager;
using NGSolutionGlobals;
using NGCheckForUpdates.Properties;

namespace NGCheckForUpdates
{
    /// <summary>
    /// Checks for updates and downloads them on a background thread; the Start tab shows its state.
    /// The update manifest, read with WebClient from CheckForUpdatesInfo.UpdateAddress (file:// works):
    /// <code>
    /// &lt;manifest&gt;
    ///   &lt;releasenotes&gt;text, written to UpdatesPath\ReleaseNotes.txt&lt;/releasenotes&gt;
    ///   &lt;component name="M1" version="1.3.0" type="plugin" file="plugins/M1.xml" /&gt;
    /// &lt;/manifest&gt;
    /// </code>
    /// name is a key of CheckForUpdatesInfo.InstalledVersions (a plugin's model or the program's assembly
    /// name); a component whose version is higher than the installed one, or that is not installed, is
    /// an update. file is relative to the manifest's address; it is downloaded to UpdatesPath\type\,
    /// type being "plugin" or "program" (see ApplicationManager.EndApplicationClose). Each
    /// finished download adds a line "date  name version  file" to UpdatesPath\UpdateHistory.txt.
    /// </summary>
    public class CheckForUpdatesBackgroundProcess : INotifyPropertyChanged
    {
        #region Local Variables
        private CheckForUpdatesInfo Info;
        /// <summary>
        /// The components of the last check that are newer than the installed ones; null until a
        /// check has read the manifest.
        /// </summary>
        private List<XmlElement> Updates;
        private Uri ManifestUri;
        private WebClient Client;
        private volatile bool Cancelled;
        #endregion

        #region Properties
        public string StatusText { get; private set; }
        public bool IsBusy { get; private set; }
        /// <summary>
        /// C4U_CheckForUpdates applies.
        /// </summary>
        public bool CanCheck
        {
            get { return !this.IsBusy; }
        }
        /// <summary>
        /// C4U_Continue applies: a check found updates that are not downloaded.
        /// </summary>
        public bool CanContinue { get; private set; }
        /// <summary>
        /// C4U_RetryCheckForUpdates applies: the last check or download failed or was cancelled.
        /// </summary>
        public bool CanRetry { get; private set; }
        /// <summary>
        /// C4U_RestartCheckForUpdates applies: downloaded updates wait for a restart.
        /// </summary>
        public bool CanRestart { get; private set; }

        private string HistoryFile
        {
            get { return Path.Combine(Paths.UpdatesPath, "UpdateHistory.txt"); }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by RetryUpdate when the check itself failed: the owner starts the check again.
        /// </summary>
        public event EventHandler RestartUpdateCheck;
        /// <summary>
        /// Raised off the UI thread once downloaded updates wait for a restart.
        /// </summary>
        public event EventHandler ShowRestartDialog;
        #endregion

        #region Methods
        /// <summary>
        /// Binds to the update information without starting a check or a download.
        /// </summary>
        public CheckForUpdatesBackgroundProcess(CheckForUpdatesInfo info)
        {
            this.Info = info;
        }

        /// <summary>
        /// Reads the manifest; updates found wait for ContinueUpdate.
        /// </summary>
        public void BeginCheckForUpdates()
        {
            this.Run(true, false);
        }

        /// <summary>
        /// Reads the manifest and downloads what is newer.
        /// </summary>
        public void StartDownload()
        {
            this.Run(true, true);
        }

        /// <summary>
        /// Downloads the updates the last check found.
        /// </summary>
        public void ContinueUpdate()
        {
            this.Run(false, true);
        }

        /// <summary>
        /// Downloads again after a failed download; after a failed check, asks the owner to start
        /// the check again (RestartUpdateCheck).
        /// </summary>
        public void RetryUpdate()
        {
            if (this.Updates == null)
            {
                if (this.RestartUpdateCheck != null)
                {
                    this.RestartUpdateCheck(this, EventArgs.Empty);
                }
            }
            else
            {
                this.ContinueUpdate();
            }
        }

        public void CancelCheckForUpdates()
        {
            if (this.IsBusy)
            {
                this.Cancelled = true;
                this.Client.CancelAsync();
            }
        }

        /// <summary>
        /// Opens the update history; false when there is none.
        /// </summary>
        public bool ViewUpdateReport()
        {
            if (!File.Exists(this.HistoryFile))
            {
                return false;
            }
            ApplicationManager.GetManager().OpenWithViewer(this.HistoryFile);
            return true;
        }

        public void SetAutoUpdateCheckError(GlobalEnumerations.AutoUpdateState state)
        {
            this.SetState(state == GlobalEnumerations.AutoUpdateState.CHECK_FAILED ? NGCheckForUpdatesRes.CheckFailed : NGCheckForUpdatesRes.DownloadFailed,
                          false, false, true, false);
        }

        public void SetPendingUpdateAvailable()
        {
            this.SetState(NGCheckForUpdatesRes.RestartPending, false, false, false, true);
        }

        public void SetAutoC4UDisabled()
        {
            this.SetState(NGCheckForUpdatesRes.AutoCheckDisabled, false, false, false, false);
        }

        private void SetState(string status, bool busy, bool canContinue, bool canRetry, bool canRestart)
        {
            this.StatusText = status;
            this.IsBusy = busy;
            this.CanContinue = canContinue;
            this.CanRetry = canRetry;
            this.CanRestart = canRestart;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(string.Empty));
            }
        }

        /// <summary>
        /// Starts the work on a thread-pool thread unless some is running.
        /// </summary>
        private void Run(bool check, bool download)
        {
            if (this.IsBusy)
            {
                return;
            }
            this.Cancelled = false;
            this.Client = new WebClient();
            this.SetState(check ? NGCheckForUpdatesRes.Checking : NGCheckForUpdatesRes.Downloading, true, false, false, false);
            ThreadPool.QueueUserWorkItem(delegate(object state) { this.Work(check, download); });
        }

        private void Work(bool check, bool download)
        {
            try
            {
                if (check)
                {
                    this.ReadManifest();
                }
                if (this.Updates.Count == 0)
                {
                    this.SetState(NGCheckForUpdatesRes.UpToDate, false, false, false, false);
                }
                else if (!download)
                {
                    List<string> names = new List<string>();
                    foreach (XmlElement component in this.Updates)
                    {
                        names.Add(component.GetAttribute("name") + " " + component.GetAttribute("version"));
                    }
                    this.SetState(string.Format(NGCheckForUpdatesRes.UpdatesAvailable, string.Join(", ", names)), false, true, false, false);
                }
                else
                {
                    this.Download();
                    this.SetPendingUpdateAvailable();
                    if (this.ShowRestartDialog != null)
                    {
                        this.ShowRestartDialog(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception)
            {
                if (this.Cancelled)
                {
                    this.SetState(NGCheckForUpdatesRes.Cancelled, false, false, true, false);
                }
                else
                {
                    this.SetAutoUpdateCheckError(this.Updates == null ? GlobalEnumerations.AutoUpdateState.CHECK_FAILED : GlobalEnumerations.AutoUpdateState.DOWNLOAD_FAILED);
                }
            }
        }

        /// <summary>
        /// Reads the manifest, writes its release notes and keeps the components newer than the
        /// installed ones in Updates.
        /// </summary>
        private void ReadManifest()
        {
            this.Updates = null;
            this.ManifestUri = new Uri(this.Info.UpdateAddress);
            XmlDocument manifest = new XmlDocument();
            manifest.LoadXml(this.Client.DownloadString(this.ManifestUri));
            XmlNode notes = manifest.SelectSingleNode("/manifest/releasenotes");
            File.WriteAllText(Path.Combine(Paths.UpdatesPath, "ReleaseNotes.txt"), notes == null ? string.Empty : notes.InnerText.Trim());
            List<XmlElement> updates = new List<XmlElement>();
            foreach (XmlElement component in manifest.SelectNodes("/manifest/component"))
            {
                string installed;
                if (!this.Info.InstalledVersions.TryGetValue(component.GetAttribute("name"), out installed) ||
                    new Version(component.GetAttribute("version")) > new Version(installed))
                {
                    updates.Add(component);
                }
            }
            this.Updates = updates;
        }

        /// <summary>
        /// Fetches each update into UpdatesPath\type\ and records it in the history.
        /// </summary>
        private void Download()
        {
            foreach (XmlElement component in this.Updates)
            {
                if (this.Cancelled)
                {
                    throw new OperationCanceledException();
                }
                string file = component.GetAttribute("file");
                string folder = Path.Combine(Paths.UpdatesPath, component.GetAttribute("type"));
                Directory.CreateDirectory(folder);
                this.Client.DownloadFile(new Uri(this.ManifestUri, file), Path.Combine(folder, Path.GetFileName(file)));
                File.AppendAllText(this.HistoryFile, string.Format("{0:yyyy-MM-dd HH:mm}  {1} {2}  {3}{4}",
                    DateTime.Now, component.GetAttribute("name"), component.GetAttribute("version"), file, Environment.NewLine));
            }
        }
        #endregion
    }
}
