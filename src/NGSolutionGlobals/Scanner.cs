using System.Collections.Generic;

namespace NGSolutionGlobals
{
    /// <summary>
    /// A scanner configuration: the parameters of one model, as read from a configuration file, a
    /// connected scanner or a plugin's defaults.
    /// </summary>
    public class Scanner
    {
        public Scanner()
        {
            this.RawParameterDictionary = new Dictionary<string, ScannerParameter>();
        }

        public GlobalEnumerations.ScannerObjectStates State { get; set; }
        public GlobalEnumerations.PluginStates PluginState { get; set; }
        /// <summary>
        /// The plugin that serves this configuration's model; set whenever State is not NO_PLUGIN.
        /// </summary>
        public ScannerPlugIn Plugin { get; set; }
        /// <summary>
        /// Full path of the configuration file; empty for a configuration not saved yet.
        /// </summary>
        public string ConfigFileName { get; set; }
        public string ConfigName { get; set; }
        public string Notes { get; set; }
        public string Model { get; set; }
        public string Family { get; set; }
        /// <summary>
        /// Firmware of the plugin the configuration was made with.
        /// </summary>
        public string Firmware { get; set; }
        public bool IsMDFSupported { get; set; }
        /// <summary>
        /// Parameters keyed by parameter number, e.g. "834".
        /// </summary>
        public Dictionary<string, ScannerParameter> RawParameterDictionary { get; private set; }
    }

    /// <summary>
    /// One parameter of a configuration.
    /// </summary>
    public class ScannerParameter
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public ParameterValue CurrentValue { get; set; }
    }

    /// <summary>
    /// A parameter value as the scanner holds it: bytes written as hex, e.g. "0x00 0x01".
    /// </summary>
    public class ParameterValue
    {
        public string Value { get; set; }
    }
}
