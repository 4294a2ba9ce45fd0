using System;
using NGSolutionGlobals;

namespace NGCheckForUpdates
{
    /// <summary>
    /// Checks for updates and downloads them on a background thread; the Start tab shows its state.
    /// </summary>
    public class CheckForUpdatesBackgroundProcess
    {
        #region Events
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
            throw new NotImplementedException();
        }

        public void BeginCheckForUpdates()
        {
            throw new NotImplementedException();
        }

        public void StartDownload()
        {
            throw new NotImplementedException();
        }

        public void ContinueUpdate()
        {
            throw new NotImplementedException();
        }

        public void RetryUpdate()
        {
            throw new NotImplementedException();
        }

        public void CancelCheckForUpdates()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the update history; false when there is none.
        /// </summary>
        public bool ViewUpdateReport()
        {
            throw new NotImplementedException();
        }

        public void SetAutoUpdateCheckError(GlobalEnumerations.AutoUpdateState state)
        {
            throw new NotImplementedException();
        }

        public void SetPendingUpdateAvailable()
        {
            throw new NotImplementedException();
        }

        public void SetAutoC4UDisabled()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
