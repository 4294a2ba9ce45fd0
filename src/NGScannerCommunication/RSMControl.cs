using System;
using System.Collections.Generic;
using NGSolutionGlobals;
using ScannerDriver;

namespace NGScannerCommunication
{
    /// <summary>
    /// The program's side of the scanner driver: every call that touches a connected scanner goes
    /// through here. The driver lists USB and paired Bluetooth scanners; the RS232 scanner is read
    /// with GetSPCIScanner, and an unpaired Bluetooth scanner is reached by PairBTScanner.
    /// </summary>
    public class RSMControl
    {
        #region Local Variables
        private readonly DeviceDriver _Driver;
        #endregion

        #region Properties
        /// <summary>
        /// Sets a scanner's PlugIn and LatestPlugIn from the installed plugins, which this assembly
        /// cannot see; ApplicationManager sets it.
        /// </summary>
        public Action<RSMScanner> PlugInResolver { get; set; }
        #endregion

        #region Methods
        /// <param name="devicesFile">The driver's devices file (appconfig.xml names it).</param>
        public RSMControl(string devicesFile)
        {
            this._Driver = new DeviceDriver(devicesFile);
        }

        /// <summary>
        /// Lists the attached scanners in a new list the caller owns. A status other than OK
        /// means the driver could not be reached, and the list is null.
        /// </summary>
        public RSMStatus GetLocalScanners(out List<RSMScanner> scanners)
        {
            List<Device> devices = this._Driver.Discover();
            scanners = devices == null ? null :
                devices.FindAll(d => d.Interface != "RS232" && d.Interface != "BTUnpaired").ConvertAll(this.ToRSMScanner);
            return devices == null ? RSMStatus.DRIVER_UNAVAILABLE : RSMStatus.OK;
        }

        /// <summary>
        /// Removes the pairing of a directly paired Bluetooth scanner.
        /// </summary>
        public void UnpairBTScanner(int scannerId)
        {
            this.Change(scannerId, delegate(Device device) { device.Interface = "BTUnpaired"; });
        }

        /// <summary>
        /// Reads the configuration a scanner holds: its model, firmware, configuration name and
        /// parameters. The plugin is not set.
        /// </summary>
        public RSMStatus GetConfiguration(RSMScanner scanner, out Scanner configuration)
        {
            Device device;
            RSMStatus status = this.Find(d => d.Id == scanner.Id, out device);
            configuration = status == RSMStatus.OK ? this.ReadConfiguration(device, new Scanner()) : null;
            return status;
        }

        /// <summary>
        /// Writes a configuration's name and parameters to a scanner.
        /// </summary>
        public RSMStatus SetConfiguration(RSMScanner scanner, Scanner configuration)
        {
            return this.Change(scanner.Id, delegate(Device device)
            {
                device.ConfigName = configuration.ConfigName;
                device.Parameters.Clear();
                foreach (KeyValuePair<string, ScannerParameter> parameter in configuration.RawParameterDictionary)
                {
                    device.Parameters[parameter.Key] = parameter.Value.CurrentValue.Value;
                }
            });
        }

        /// <summary>
        /// Reads a scanner's statistics into stats, with its model and serial number.
        /// </summary>
        public RSMStatus GetStatistics(RSMScanner scanner, StatScanner stats)
        {
            Device device;
            RSMStatus status = this.Find(d => d.Id == scanner.Id, out device);
            if (status == RSMStatus.OK)
            {
                stats.Scanner = scanner;
                stats.Model = device.Model;
                stats.SerialNumber = device.SerialNumber;
                stats.Statistics.Clear();
                foreach (KeyValuePair<string, string> statistic in device.Statistics)
                {
                    stats.Statistics[statistic.Key] = statistic.Value;
                }
            }
            return status;
        }

        /// <summary>
        /// Takes the data a scanner has scanned since the last call; the device is written back
        /// only when there was data to take.
        /// </summary>
        public RSMStatus ReadScanData(RSMScanner scanner, out List<string> data)
        {
            lock (DeviceDriver.SyncRoot)
            {
                Device device;
                RSMStatus status = this.Find(d => d.Id == scanner.Id, out device);
                data = status == RSMStatus.OK ? new List<string>(device.ScanData) : null;
                if (status == RSMStatus.OK && data.Count > 0)
                {
                    device.ScanData.Clear();
                    this._Driver.Write(device);
                }
                return status;
            }
        }

        /// <summary>
        /// Downloads firmware to a scanner; afterwards the scanner reports that firmware.
        /// </summary>
        public RSMStatus DownloadFirmware(RSMScanner scanner, string firmware)
        {
            return this.Change(scanner.Id, delegate(Device device) { device.Firmware = firmware; });
        }

        /// <summary>
        /// Pairs the Bluetooth scanner that has scanned the pairing barcode; it then is attached
        /// as a directly paired scanner.
        /// </summary>
        public RSMStatus PairBTScanner(out RSMScanner scanner)
        {
            lock (DeviceDriver.SyncRoot)
            {
                Device device;
                RSMStatus status = this.Find(d => d.Interface == "BTUnpaired", out device);
                scanner = null;
                if (status == RSMStatus.OK)
                {
                    device.Interface = "BTDirect";
                    this._Driver.Write(device);
                    scanner = this.ToRSMScanner(device);
                }
                return status;
            }
        }

        /// <summary>
        /// Reads the parameters of the scanner on the serial (RS232) port. The plugin is not set.
        /// </summary>
        public RSMStatus GetSPCIScanner(out SPCIScanner scanner)
        {
            Device device;
            RSMStatus status = this.Find(d => d.Interface == "RS232", out device);
            scanner = status == RSMStatus.OK ? (SPCIScanner)this.ReadConfiguration(device, new SPCIScanner()) : null;
            return status;
        }

        public RSMStatus SetScannerState(int scannerId, GlobalEnumerations.RSMScannerStates state)
        {
            return this.Change(scannerId, delegate(Device device) { device.State = state.ToString(); });
        }

        /// <summary>
        /// The first device that matches, with DRIVER_UNAVAILABLE or SCANNER_NOT_FOUND when there is none.
        /// </summary>
        private RSMStatus Find(Predicate<Device> match, out Device device)
        {
            List<Device> devices = this._Driver.GetDevices();
            device = devices == null ? null : devices.Find(match);
            return devices == null ? RSMStatus.DRIVER_UNAVAILABLE : device == null ? RSMStatus.SCANNER_NOT_FOUND : RSMStatus.OK;
        }

        /// <summary>
        /// Applies change to the device with the scanner's id and writes it back to the driver,
        /// holding the devices file for the whole change.
        /// </summary>
        private RSMStatus Change(int scannerId, Action<Device> change)
        {
            lock (DeviceDriver.SyncRoot)
            {
                Device device;
                RSMStatus status = this.Find(d => d.Id == scannerId, out device);
                if (status == RSMStatus.OK)
                {
                    change(device);
                    this._Driver.Write(device);
                }
                return status;
            }
        }

        private RSMScanner ToRSMScanner(Device device)
        {
            RSMScanner scanner = new RSMScanner();
            scanner.Id = device.Id;
            scanner.ParentScannerID = device.ParentId;
            // The Bluetooth interfaces are named after the states without their "bs".
            scanner.BluetoothState = device.Interface.StartsWith("BT") ?
                (RSMScannerBluetoothInterfaceStates)Enum.Parse(typeof(RSMScannerBluetoothInterfaceStates), "bs" + device.Interface) :
                RSMScannerBluetoothInterfaceStates.bsNotBluetooth;
            scanner.Model = device.Model;
            scanner.SerialNumber = device.SerialNumber;
            scanner.Firmware = device.Firmware;
            scanner.ConfigName = device.ConfigName;
            scanner.IsBusy = device.State == "busy";
            this.PlugInResolver(scanner);
            return scanner;
        }

        private Scanner ReadConfiguration(Device device, Scanner configuration)
        {
            configuration.ConfigFileName = "";
            configuration.ConfigName = device.ConfigName;
            configuration.Model = device.Model;
            configuration.Firmware = device.Firmware;
            foreach (KeyValuePair<string, string> parameter in device.Parameters)
            {
                ScannerParameter scannerParameter = new ScannerParameter();
                scannerParameter.Number = parameter.Key;
                scannerParameter.CurrentValue = new ParameterValue();
                scannerParameter.CurrentValue.Value = parameter.Value;
                configuration.RawParameterDictionary[parameter.Key] = scannerParameter;
            }
            return configuration;
        }
        #endregion
    }
}
