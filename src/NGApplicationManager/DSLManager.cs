using System;
using System.Collections.Generic;
using System.Threading;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// The discovery service: finds the attached scanners in the background for the
    /// discovered-scanners tab.
    /// </summary>
    public class DSLManager
    {
        #region Local Variables
        /// <summary>
        /// How long Abort waits for a running discovery to end.
        /// </summary>
        private const int AbortWaitMs = 1000;
        private readonly object _Lock = new object();
        private List<RSMScanner> _DiscoveredScanners = new List<RSMScanner>();
        private bool _Busy;
        private bool _AbortRequested;
        private bool _Exiting;
        #endregion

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
            get { return this._DiscoveredScanners; }
        }

        /// <summary>
        /// Starts a discovery in the background, unless one is running.
        /// </summary>
        public void StartDiscovery()
        {
            lock (this._Lock)
            {
                if (this._Busy)
                {
                    return;
                }
                this._Busy = true;
                this._AbortRequested = false;
                this._Exiting = false;
            }
            RSMControl control = ApplicationManager.GetManager().RSMControl;
            new Thread(() => this.Discover(control)) { IsBackground = true }.Start();
        }

        public bool IsBusy()
        {
            lock (this._Lock)
            {
                return this._Busy;
            }
        }

        /// <summary>
        /// Aborts a running discovery and waits up to AbortWaitMs for it to end. True when it has
        /// ended; otherwise RaiseExitApp follows once it ends, if the application is exiting.
        /// </summary>
        public bool Abort(bool exitingApplication)
        {
            lock (this._Lock)
            {
                if (this._Busy)
                {
                    this._AbortRequested = true;
                    // Discover pulses the lock when it ends.
                    Monitor.Wait(this._Lock, AbortWaitMs);
                }
                this._Exiting = this._Busy && exitingApplication;
                return !this._Busy;
            }
        }

        public void CloseDSL()
        {
            this._DiscoveredScanners = new List<RSMScanner>();
        }

        /// <summary>
        /// The discovery itself: its result is dropped when an abort was asked for meanwhile.
        /// </summary>
        private void Discover(RSMControl control)
        {
            List<RSMScanner> scanners;
            control.GetLocalScanners(out scanners);
            bool aborted;
            bool exiting;
            lock (this._Lock)
            {
                aborted = this._AbortRequested;
                exiting = this._Exiting;
                if (!aborted)
                {
                    this._DiscoveredScanners = scanners ?? new List<RSMScanner>();
                }
                this._Busy = false;
                Monitor.PulseAll(this._Lock);
            }
            if (!aborted && this.DiscoveryCompleted != null)
            {
                this.DiscoveryCompleted(this, EventArgs.Empty);
            }
            else if (aborted && exiting && this.RaiseExitApp != null)
            {
                this.RaiseExitApp(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
