using System;
using System.Collections.Generic;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// The program's one manager of files, plugins, settings and scanners. GetManager always
    /// returns the same instance.
    /// </summary>
    public partial class ApplicationManager
    {
        #region Local Variables
        private static ApplicationManager _Manager;
        #endregion

        #region Properties
        /// <summary>
        /// The main window, used as owner of dialogs.
        /// </summary>
        public object MainWindowObject { get; set; }

        public AppResources Resources
        {
            get { throw new NotImplementedException(); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when a plugin or settings file the program watches is found unreadable.
        /// </summary>
        public event EventHandler FileCorruptionErrorRaised;
        #endregion

        #region Methods
        public static ApplicationManager GetManager()
        {
            if (_Manager == null)
            {
                _Manager = new ApplicationManager();
            }
            return _Manager;
        }

        public void InitPluginConfigListerners()
        {
            throw new NotImplementedException();
        }

        public void ReleasePluginConfigListeners()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The recent-files list, newest first.
        /// </summary>
        public List<FileItem> GetRecentFiles()
        {
            throw new NotImplementedException();
        }

        public void DeleteFromRecentFileList(FileItem item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The installed plugins.
        /// </summary>
        public List<ScannerPlugIn> GetPlugins()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads a configuration file. State and PluginState tell what was found.
        /// </summary>
        public Scanner GetScanner(string configFile, bool addToRecentFiles, bool readParameters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A new configuration holding the plugin's default parameters.
        /// </summary>
        public Scanner CreateScanner(ScannerPlugIn plugin)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes a configuration to a file and adds it to the recent-files list.
        /// </summary>
        public bool SaveConfiguration(Scanner scanner, string configFile)
        {
            throw new NotImplementedException();
        }

        public Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> GetIncompatibleMDFData(string configFile)
        {
            throw new NotImplementedException();
        }

        public GlobalEnumerations.FirmwareCompareReturnCodes CompareFirmware(string scannerFirmware, string pluginFirmware)
        {
            throw new NotImplementedException();
        }

        public bool IsScannerNotSupportForBarcodePrint(string family)
        {
            throw new NotImplementedException();
        }

        public GlobalEnumerations.ScannerObjectStates GetScannerStatistics(string file, ref StatScanner sc)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes statistics to a file and adds it to the recent-files list.
        /// </summary>
        public bool SaveScannerStatistics(StatScanner sc, string file)
        {
            throw new NotImplementedException();
        }

        public List<string> GetStatFilesFromFolder(string folder)
        {
            throw new NotImplementedException();
        }

        public SMSPackage GetSMSPackage(string file, bool addToRecentFiles)
        {
            throw new NotImplementedException();
        }

        public bool SaveSMSPackage(SMSPackage package, string file)
        {
            throw new NotImplementedException();
        }

        public SMSPackage GetSFDPackage(string file, bool addToRecentFiles)
        {
            throw new NotImplementedException();
        }

        public bool SaveSFDPackage(SMSPackage package, string file)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes a staging package to a flash drive folder, one folder per scanner model.
        /// </summary>
        public bool ExportSFDPackage(SMSPackage package, string folder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The scanner folders of a staging package exported to folder.
        /// </summary>
        public List<string> GetSFDScannerTreeFromPath(string folder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The rule library, keyed by rule number.
        /// </summary>
        public Dictionary<int, ADFRule> GetADFRules()
        {
            throw new NotImplementedException();
        }

        public GlobalEnumerations.IOReturnCodes ImportADFRule(string file, bool overwrite, out Dictionary<int, ADFRule> ruleNames)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies a plugin file into the plugins folder.
        /// </summary>
        public GlobalEnumerations.IOReturnCodes ImportPluginFile(string file)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
