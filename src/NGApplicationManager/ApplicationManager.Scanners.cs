using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// ApplicationManager's members for connected scanners.
    /// </summary>
    public partial class ApplicationManager
    {
        #region Local Variables
        private RSMControl _RSMControl;
        private string _DevicesFile;
        private readonly DSLManager _DSL = new DSLManager();
        /// <summary>
        /// Ids of the scanners the data view shows and of those the statistics tabs hold.
        /// </summary>
        private readonly List<int> _DataViewScanners = new List<int>();
        private readonly List<int> _StatsViewScanners = new List<int>();
        #endregion

        #region Properties
        /// <summary>
        /// The driver over the devices file that /appconfig/settings/scanners/devicesfile names,
        /// relative to Paths.UserDataPath; made again when that path changes.
        /// </summary>
        public RSMControl RSMControl
        {
            get
            {
                string devicesFile = Path.Combine(Paths.UserDataPath, this.Resources.GetSettingNode("/appconfig/settings/scanners/devicesfile"));
                if (devicesFile != this._DevicesFile)
                {
                    this._DevicesFile = devicesFile;
                    this._RSMControl = new RSMControl(devicesFile);
                    this._RSMControl.PlugInResolver = this.SetPlugIns;
                }
                return this._RSMControl;
            }
        }

        /// <summary>
        /// The discovery service of the discovered-scanners tab.
        /// </summary>
        public DSLManager DSL
        {
            get { return this._DSL; }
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
            Scanner configuration;
            if (this.RSMControl.GetConfiguration(scanner, out configuration) != RSMStatus.OK)
            {
                return null;
            }
            return this.SetPlugin(configuration, scanner);
        }

        /// <summary>
        /// The plugin that serves a connected scanner: its own plugin, else the model's newest one;
        /// for a Bluetooth master with no paired slave an unavailable one whose Status is
        /// PLUGIN_NOT_PAIRED; null when there is none.
        /// </summary>
        public ScannerPlugIn GetSupportedPlugin(RSMScanner scanner)
        {
            List<RSMScanner> scanners;
            if (scanner.BluetoothState == RSMScannerBluetoothInterfaceStates.bsBTMaster &&
                (this.RSMControl.GetLocalScanners(out scanners) != RSMStatus.OK || !scanners.Exists(s => s.ParentScannerID == scanner.Id)))
            {
                ScannerPlugIn notPaired = new ScannerPlugIn();
                notPaired.Status = GlobalEnumerations.ScannerPluginStatuses.PLUGIN_NOT_PAIRED;
                return notPaired;
            }
            if (scanner.PlugIn != null && scanner.PlugIn.IsAvailable)
            {
                return scanner.PlugIn;
            }
            return scanner.LatestPlugIn.IsAvailable ? scanner.LatestPlugIn : null;
        }

        /// <summary>
        /// COMPATIBLE when the configuration is for the scanner's model.
        /// </summary>
        public GlobalEnumerations.ConfigurationCompatibilities RSMScannerCompatibility(RSMScanner scanner, Scanner config)
        {
            return scanner.Model == config.Model ? GlobalEnumerations.ConfigurationCompatibilities.COMPATIBLE :
                GlobalEnumerations.ConfigurationCompatibilities.INCOMPATIBLE;
        }

        /// <summary>
        /// The RS232 scanner's configuration, with its plugin; null when none answers.
        /// </summary>
        public SPCIScanner GetSPCIScanner()
        {
            SPCIScanner configuration;
            if (this.RSMControl.GetSPCIScanner(out configuration) != RSMStatus.OK)
            {
                return null;
            }
            RSMScanner scanner = new RSMScanner();
            scanner.Model = configuration.Model;
            scanner.Firmware = configuration.Firmware;
            this.SetPlugIns(scanner);
            this.SetPlugin(configuration, scanner);
            return configuration;
        }

        /// <summary>
        /// Marks a scanner as shown (or no longer shown) in the data view.
        /// </summary>
        public void SelectDataViewScanner(RSMScanner scanner, bool selected)
        {
            this._DataViewScanners.Remove(scanner.Id);
            if (selected)
            {
                this._DataViewScanners.Add(scanner.Id);
            }
        }

        public bool IsSelectedInDataView(ScannerEx scanner)
        {
            return this._DataViewScanners.Contains(scanner.Id);
        }

        /// <summary>
        /// Marks a scanner as held by a statistics tab, until ReleaseStatsViewScanner.
        /// </summary>
        public void SelectStatsViewScanner(RSMScanner scanner)
        {
            this._StatsViewScanners.Add(scanner.Id);
        }

        public bool IsSelectedInStatsView(ScannerEx scanner)
        {
            return this._StatsViewScanners.Contains(scanner.Id);
        }

        public void ReleaseStatsViewScanner(RSMScanner scanner)
        {
            this._StatsViewScanners.Remove(scanner.Id);
        }

        /// <summary>
        /// True when every Bluetooth master in scanners has a paired slave and neither it nor its
        /// slaves are busy.
        /// </summary>
        public bool IsBluetoothScannersFirmwareDownloadReady(List<RSMScanner> scanners)
        {
            List<RSMScanner> attached;
            if (this.RSMControl.GetLocalScanners(out attached) != RSMStatus.OK)
            {
                return false;
            }
            foreach (RSMScanner master in scanners.FindAll(s => s.BluetoothState == RSMScannerBluetoothInterfaceStates.bsBTMaster))
            {
                List<RSMScanner> group = attached.FindAll(s => s.Id == master.Id || s.ParentScannerID == master.Id);
                if (!group.Exists(s => s.ParentScannerID == master.Id) || group.Exists(s => s.IsBusy))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets a scanner's state on a background thread, returning when it is set or after
        /// timeoutMs.
        /// </summary>
        public void SetRSMScannerStateAsync(RSMScanner scanner, GlobalEnumerations.RSMScannerStates state, int timeoutMs)
        {
            RSMControl control = this.RSMControl;
            Task.Run(() => control.SetScannerState(scanner.Id, state)).Wait(timeoutMs);
        }

        /// <summary>
        /// RSMControl's PlugInResolver: PlugIn is the model's plugin whose firmware matches the
        /// scanner's, LatestPlugIn the model's newest plugin, or an unavailable one.
        /// </summary>
        private void SetPlugIns(RSMScanner scanner)
        {
            List<ScannerPlugIn> plugins = this.GetPlugins(scanner.Model);
            scanner.PlugIn = plugins.Find(p => this.CompareFirmware(scanner.Firmware, p.Firmware) == GlobalEnumerations.FirmwareCompareReturnCodes.MATCH);
            scanner.LatestPlugIn = plugins.Count > 0 ? plugins[0] : new ScannerPlugIn();
        }

        /// <summary>
        /// Gives a configuration read from a scanner the scanner's plugin, or else its newest one,
        /// and the plugin's parameter names.
        /// </summary>
        private Scanner SetPlugin(Scanner configuration, RSMScanner scanner)
        {
            configuration.Plugin = scanner.PlugIn ?? scanner.LatestPlugIn;
            configuration.Family = configuration.Plugin.Family;
            configuration.IsMDFSupported = configuration.Plugin.IsMDFSupported;
            configuration.State = configuration.Plugin.IsAvailable ? GlobalEnumerations.ScannerObjectStates.INITIALIZED :
                GlobalEnumerations.ScannerObjectStates.NO_PLUGIN;
            configuration.PluginState = configuration.Plugin.IsAvailable ?
                this.GetPluginState(scanner.Firmware, configuration.Plugin.Firmware) : GlobalEnumerations.PluginStates.NOT_INSTALLED;
            foreach (ScannerParameter parameter in configuration.RawParameterDictionary.Values)
            {
                ScannerParameter known;
                if (configuration.Plugin.Parameters.TryGetValue(parameter.Number, out known))
                {
                    parameter.Name = known.Name;
                }
            }
            return configuration;
        }
        #endregion
    }
}
