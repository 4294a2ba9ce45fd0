using System.Collections.Generic;

namespace NGSolutionGlobals
{
    /// <summary>
    /// A plugin: what the program knows of one scanner model and its firmware.
    /// </summary>
    public class ScannerPlugIn
    {
        public ScannerPlugIn()
        {
            this.ScannerPlugInVersionList = new Dictionary<string, ScannerPlugInVersion>();
            this.Parameters = new Dictionary<string, ScannerParameter>();
        }

        public string Model { get; set; }
        public string Family { get; set; }
        public string FullNameEx { get; set; }
        public string Firmware { get; set; }
        public bool IsAvailable { get; set; }
        public GlobalEnumerations.ScannerPluginStatuses Status { get; set; }
        public bool IsFirmwareDownloadSupported { get; set; }
        /// <summary>
        /// True when the model supports multicode (MDF).
        /// </summary>
        public bool IsMDFSupported { get; set; }
        public bool IsBarcodePrintSupported { get; set; }
        /// <summary>
        /// The firmware versions the plugin carries, keyed by firmware.
        /// </summary>
        public Dictionary<string, ScannerPlugInVersion> ScannerPlugInVersionList { get; private set; }
        /// <summary>
        /// The model's parameters keyed by number; CurrentValue holds the default value.
        /// </summary>
        public Dictionary<string, ScannerParameter> Parameters { get; private set; }
    }

    public class ScannerPlugInVersion
    {
        public string Firmware { get; set; }
        public GlobalEnumerations.FirmwareDownloadCapabilities FirmwareDownloadCapability { get; set; }
    }
}
