using System;
using System.Collections.Generic;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// The discovery service: finds the attached scanners in the background for the
    /// discovered-scanners tab.
    /// </summary>
    public class DSLManager
    {
        #region Events
        /// <summary>
        /// Raised, possibly off the UI thread, when a discovery has finished.
        /// </summary>
        public event EventHandler DiscoveryCompleted;
        /// <summary>
        /// Raised once an abort requested while the application exits has finished.
        /// </summary>
        public event EventHandler RaiseExitApp;
        #endregion

        #region Methods
        /// <summary>
        /// The scanners the last discovery found.
        /// </summary>
        public List<RSMScanner> DiscoveredScanners
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Starts a discovery in the background.
        /// </summary>
        public void StartDiscovery()
        {
            throw new NotImplementedException();
        }

        public bool IsBusy()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Aborts a running discovery. True when it has stopped; otherwise RaiseExitApp follows
        /// once it stops, if the application is exiting.
        /// </summary>
        public bool Abort(bool exitingApplication)
        {
            throw new NotImplementedException();
        }

        public void CloseDSL()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
