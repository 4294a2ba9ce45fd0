using System;
using System.Collections.Generic;
using NGSolutionGlobals;

namespace NGScannerCommunication
{
    /// <summary>
    /// The program's side of the scanner driver: every call that touches a connected scanner goes
    /// through here.
    /// </summary>
    public class RSMControl
    {
        #region Methods
        /// <param name="devicesFile">The driver's devices file (appconfig.xml names it).</param>
        public RSMControl(string devicesFile)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Lists the attached scanners in a new list the caller owns. A status other than OK
        /// means the driver could not be reached, and the list is null.
        /// </summary>
        public RSMStatus GetLocalScanners(out List<RSMScanner> scanners)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the pairing of a directly paired Bluetooth scanner.
        /// </summary>
        public void UnpairBTScanner(int scannerId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the configuration a scanner holds: its model, firmware, configuration name and
        /// parameters. The plugin is not set.
        /// </summary>
        public RSMStatus GetConfiguration(RSMScanner scanner, out Scanner configuration)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes a configuration's name and parameters to a scanner.
        /// </summary>
        public RSMStatus SetConfiguration(RSMScanner scanner, Scanner configuration)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads a scanner's statistics into stats, with its model and serial number.
        /// </summary>
        public RSMStatus GetStatistics(RSMScanner scanner, StatScanner stats)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes the data a scanner has scanned since the last call.
        /// </summary>
        public RSMStatus ReadScanData(RSMScanner scanner, out List<string> data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Downloads firmware to a scanner; afterwards the scanner reports that firmware.
        /// </summary>
        public RSMStatus DownloadFirmware(RSMScanner scanner, string firmware)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Pairs the Bluetooth scanner that has scanned the pairing barcode; it then is attached
        /// as a directly paired scanner.
        /// </summary>
        public RSMStatus PairBTScanner(out RSMScanner scanner)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the parameters of the scanner on the serial (RS232) port.
        /// </summary>
        public RSMStatus GetSPCIScanner(out SPCIScanner scanner)
        {
            throw new NotImplementedException();
        }

        public RSMStatus SetScannerState(int scannerId, GlobalEnumerations.RSMScannerStates state)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
