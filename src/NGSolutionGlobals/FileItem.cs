using System.Collections.Generic;

namespace NGSolutionGlobals
{
    /// <summary>
    /// An entry of the recent-files list.
    /// </summary>
    public class FileItem
    {
        public string FilenameWithPath { get; set; }
        public GlobalEnumerations.FileTypes Type { get; set; }
    }

    /// <summary>
    /// A data formatting rule of the rule library.
    /// </summary>
    public class ADFRule
    {
        public string Name { get; set; }
        public string Criteria { get; set; }
        public string Action { get; set; }
    }

    /// <summary>
    /// What the compatible-firmware messages show: how a scanner's or configuration's firmware
    /// differs from the plugin's. Scanner model and firmware are null for a configuration.
    /// </summary>
    public class IncompatiblePluginDialogData
    {
        public IncompatiblePluginDialogData(GlobalEnumerations.FirmwareCompareReturnCodes compare, string scannerModel, string pluginFullNameEx, string scannerFirmware, string pluginFirmware)
        {
            this.Compare = compare;
            this.ScannerModel = scannerModel;
            this.PluginFullNameEx = pluginFullNameEx;
            this.ScannerFirmware = scannerFirmware;
            this.PluginFirmware = pluginFirmware;
        }

        public GlobalEnumerations.FirmwareCompareReturnCodes Compare { get; private set; }
        public string ScannerModel { get; private set; }
        public string PluginFullNameEx { get; private set; }
        public string ScannerFirmware { get; private set; }
        public string PluginFirmware { get; private set; }
    }

    /// <summary>
    /// What the find-scanner dialog is asked to do with the scanner it finds.
    /// </summary>
    public class FindScannerFlow
    {
        public GlobalEnumerations.ScannerContext Conntext { get; set; }
        public GlobalEnumerations.FindScannerMode Mode { get; set; }
        public string ConfigurationFile { get; set; }
        public Scanner ScannerObject { get; set; }
    }

    /// <summary>
    /// Where the update check looks for updates and what is installed to compare with.
    /// </summary>
    public class CheckForUpdatesInfo
    {
        public CheckForUpdatesInfo()
        {
            this.InstalledVersions = new Dictionary<string, string>();
        }

        /// <summary>
        /// Address of the update manifest.
        /// </summary>
        public string UpdateAddress { get; set; }

        /// <summary>
        /// Installed versions keyed by component name: the program's assembly name, each plugin's model.
        /// </summary>
        public Dictionary<string, string> InstalledVersions { get; private set; }
    }
}
