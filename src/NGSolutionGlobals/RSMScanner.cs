namespace NGScannerCommunication
{
    /// <summary>
    /// Result of a call to the scanner driver.
    /// </summary>
    public enum RSMStatus
    {
        OK,
        DRIVER_UNAVAILABLE,
        SCANNER_NOT_FOUND
    }

    /// <summary>
    /// How a scanner is attached over Bluetooth. The order matters: a scanner that is not
    /// Bluetooth and a directly paired one come before the master, and the slave states follow
    /// it, ending with bsBTSlaveUSB.
    /// </summary>
    public enum RSMScannerBluetoothInterfaceStates
    {
        bsNotBluetooth,
        bsBTDirect,
        bsBTMaster,
        bsBTSlave,
        bsBTSlaveUSB
    }
}

namespace NGSolutionGlobals
{
    using NGScannerCommunication;

    /// <summary>
    /// A scanner attached to this computer, as the scanner driver reports it.
    /// </summary>
    public class RSMScanner
    {
        public int Id { get; set; }
        /// <summary>
        /// Id of the Bluetooth master a slave is paired with; 0 for a scanner that is no slave.
        /// </summary>
        public int ParentScannerID { get; set; }
        public RSMScannerBluetoothInterfaceStates BluetoothState { get; set; }
        /// <summary>
        /// The Bluetooth master a slave was chosen through.
        /// </summary>
        public RSMScanner SecondaryScanner { get; set; }
        public string ConfigName { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string Firmware { get; set; }
        /// <summary>
        /// True while the scanner is busy with an operation of its own.
        /// </summary>
        public bool IsBusy { get; set; }
        /// <summary>
        /// The model's plugin whose firmware matches the scanner's (CompareFirmware MATCH); null
        /// when none is installed.
        /// </summary>
        public ScannerPlugIn PlugIn { get; set; }
        /// <summary>
        /// The newest plugin for the scanner's model; not available when none is installed.
        /// </summary>
        public ScannerPlugIn LatestPlugIn { get; set; }
    }

    /// <summary>
    /// A scanner as the staging and firmware code handles it.
    /// </summary>
    public class ScannerEx
    {
        public ScannerEx(int id, string model, string family, string configName, string serialNumber, string port, string firmware, bool isStaged)
        {
            this.Id = id;
            this.Model = model;
            this.Family = family;
            this.ConfigName = configName;
            this.SerialNumber = serialNumber;
            this.Port = port;
            this.Firmware = firmware;
            this.IsStaged = isStaged;
        }

        public int Id { get; private set; }
        public string Model { get; private set; }
        public string Family { get; private set; }
        public string ConfigName { get; private set; }
        public string SerialNumber { get; private set; }
        public string Port { get; private set; }
        public string Firmware { get; private set; }
        public bool IsStaged { get; private set; }
        public RSMScanner Scanner { get; set; }
    }

    /// <summary>
    /// The configuration read from a scanner on a serial (RS232) port.
    /// </summary>
    public class SPCIScanner : Scanner
    {
    }
}
