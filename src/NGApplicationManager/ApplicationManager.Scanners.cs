using System;
using System.Collections.Generic;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// ApplicationManager's members for connected scanners.
    /// </summary>
    public partial class ApplicationManager
    {
        #region Properties
        public RSMControl RSMControl
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The discovery service of the discovered-scanners tab.
        /// </summary>
        public DSLManager DSL
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// True while the discovered-scanners tab is open.
        /// </summary>
        public bool IsDSLTabOpen { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// The configuration a connected scanner holds, with its plugin; null when it cannot be read.
        /// </summary>
        public Scanner GetScanner(RSMScanner scanner)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The plugin that serves a connected scanner; null when there is none.
        /// </summary>
        public ScannerPlugIn GetSupportedPlugin(RSMScanner scanner)
        {
            throw new NotImplementedException();
        }

        public GlobalEnumerations.ConfigurationCompatibilities RSMScannerCompatibility(RSMScanner scanner, Scanner config)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The RS232 scanner's configuration; null when none answers.
        /// </summary>
        public SPCIScanner GetSPCIScanner()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Marks a scanner as shown (or no longer shown) in the data view.
        /// </summary>
        public void SelectDataViewScanner(RSMScanner scanner, bool selected)
        {
            throw new NotImplementedException();
        }

        public bool IsSelectedInDataView(ScannerEx scanner)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Marks a scanner as held by a statistics tab, until ReleaseStatsViewScanner.
        /// </summary>
        public void SelectStatsViewScanner(RSMScanner scanner)
        {
            throw new NotImplementedException();
        }

        public bool IsSelectedInStatsView(ScannerEx scanner)
        {
            throw new NotImplementedException();
        }

        public void ReleaseStatsViewScanner(RSMScanner scanner)
        {
            throw new NotImplementedException();
        }

        public bool IsBluetoothScannersFirmwareDownloadReady(List<RSMScanner> scanners)
        {
            throw new NotImplementedException();
        }

        public void SetRSMScannerStateAsync(RSMScanner scanner, GlobalEnumerations.RSMScannerStates state, int timeoutMs)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
