/*
 * Drives ApplicationManager and its RSMControl against a devices.xml in the user folder. Start
 * writes an appconfig that names that file, two GPI4600 plugins (2.1.0 and 1.9.0), and the device
 * list built by Device. Each test then lists scanners through GetLocalScanners and asserts the
 * plugins, states and compatibility the manager derives from them. Writes made through RSMControl
 * (configuration, firmware, pairing) are checked by listing again, so the devices file is state
 * shared between the control and later calls. The last test covers discovery, its busy flag,
 * aborting and the exit signal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NGApplicationManager;
using NGScannerCommunication;
using NGSolutionGlobals;
using Xunit;

namespace NGMasterPresentation.Tests
{
    /// <summary>
    /// Connected scanners through ApplicationManager and its RSMControl, over a devices file of
    /// the scanner-driver stand-in that each test writes.
    /// </summary>
    public class ScannerTests
    {
        #region Helpers
        /// <summary>
        /// Points the program's folders into the test folder, names devices.xml as the devices
        /// file, installs GPI4600 plugins 2.1.0 and 1.9.0, and writes the devices (none: no file).
        /// </summary>
        private static ApplicationManager Start(TestFolder folder, params string[] devices)
        {
            Paths.DataPath = Path.Combine(folder.Path, "Data");
            Paths.UserDataPath = Path.Combine(folder.Path, "User");
            // The devices file is named relative to the user folder: devices.xml is read from
            // User/devices.xml, where it is written below.
            folder.Write("Data/appconfig.xml", "<appconfig><settings><scanners><devicesfile>devices.xml</devicesfile></scanners></settings></appconfig>");
            // Two plugins of one model, so a scanner's firmware can select either 1.9.0 or 2.1.0.
            foreach (string firmware in new[] { "2.1.0", "1.9.0" })
            {
                folder.Write("Data/plugins/GPI4600-" + firmware + ".xml", string.Format("<plugin model='GPI4600' family='Imager' name='GPI4600 Imager' firmware='{0}' mdf='true'>" +
                    "<version firmware='{0}' download='FULL'/><parameter number='834' name='Multicode Mode' default='0x00 0x00'/></plugin>", firmware));
            }
            // With no devices, no file is written, and listing then reports DRIVER_UNAVAILABLE.
            if (devices.Length > 0)
            {
                folder.Write("User/devices.xml", "<devices>" + string.Concat(devices) + "</devices>");
            }
            return ApplicationManager.GetManager();
        }

        /// <summary>
        /// The serial is S plus the id and the configname Desk plus the id, e.g. Device(5, ...)
        /// gives S5 and Desk 5; parent holds a slave's master id, and content carries parameter or
        /// scan entries.
        /// </summary>
        private static string Device(int id, string bus, string firmware = "2.1.0", int parent = 0, string model = "GPI4600", string state = "", string content = "")
        {
            return string.Format("<device id='{0}' interface='{1}' parent='{2}' model='{3}' serial='S{0}' firmware='{4}' state='{5}' configname='Desk {0}'>{6}</device>",
                id, bus, parent, model, firmware, state, content);
        }

        private static List<RSMScanner> ListScanners(ApplicationManager manager)
        {
            List<RSMScanner> scanners;
            // Asserting OK here makes a failed listing stop the test at once instead of handing
            // back null.
            Assert.Equal(RSMStatus.OK, manager.RSMControl.GetLocalScanners(out scanners));
            return scanners;
        }

        private static RSMScanner Get(ApplicationManager manager, int id)
        {
            // Single throws unless exactly one listed scanner has the id.
            return ListScanners(manager).Single(s => s.Id == id);
        }
        #endregion

        [Fact]
        public void ListsTheAttachedScannersWithTheirPlugins()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, Device(1, "USB"), Device(2, "BTMaster"), Device(3, "BTSlave", parent: 2),
                    Device(4, "BTDirect", "1.9.5"), Device(5, "BTUnpaired"), Device(6, "RS232"), Device(7, "USB", model: "LS2208"));

                List<RSMScanner> scanners = ListScanners(manager);

                // The unpaired and RS232 devices (5 and 6) are left out; the LS2208 is listed even
                // though it has no plugin.
                Assert.Equal(new[] { 1, 2, 3, 4, 7 }, scanners.Select(s => s.Id));
                RSMScanner usb = scanners[0];
                Assert.Equal(new[] { "GPI4600", "S1", "2.1.0", "Desk 1" }, new[] { usb.Model, usb.SerialNumber, usb.Firmware, usb.ConfigName });
                Assert.Equal(RSMScannerBluetoothInterfaceStates.bsNotBluetooth, usb.BluetoothState);
                Assert.Equal("2.1.0", usb.PlugIn.Firmware);
                Assert.Equal(2, scanners[2].ParentScannerID);
                // Device 4 runs 1.9.5: its plugin is 1.9.0, while LatestPlugIn is the newest
                // installed, 2.1.0.
                Assert.Equal("1.9.0", scanners[3].PlugIn.Firmware);
                Assert.Equal("2.1.0", scanners[3].LatestPlugIn.Firmware);
                // A model with no plugin has a null PlugIn, but LatestPlugIn is an object that
                // reports itself unavailable.
                Assert.Null(scanners[4].PlugIn);
                Assert.False(scanners[4].LatestPlugIn.IsAvailable);
            }
        }

        [Fact]
        public void NoDevicesFileMeansNoDriverAndAnUnknownScannerIsNotFound()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder);
                RSMScanner scanner = new RSMScanner { Id = 1, BluetoothState = RSMScannerBluetoothInterfaceStates.bsBTMaster };
                List<RSMScanner> scanners;

                // Without a devices file the out list stays null.
                Assert.Equal(RSMStatus.DRIVER_UNAVAILABLE, manager.RSMControl.GetLocalScanners(out scanners));
                Assert.Null(scanners);
                Assert.Null(manager.GetScanner(scanner));
                Assert.Null(manager.GetSPCIScanner());
                // Not ready with no driver, even for a master.
                Assert.False(manager.IsBluetoothScannersFirmwareDownloadReady(new List<RSMScanner> { scanner }));

                // Now a file exists but holds only device 2 over USB, so lookups of id 1, the
                // RS232 lookup and pairing all report not found or null.
                folder.Write("User/devices.xml", "<devices>" + Device(2, "USB") + "</devices>");
                Assert.Equal(RSMStatus.SCANNER_NOT_FOUND, manager.RSMControl.DownloadFirmware(scanner, "2.1.0"));
                Assert.Null(manager.GetScanner(scanner));
                Assert.Null(manager.GetSPCIScanner());
                Assert.Equal(RSMStatus.SCANNER_NOT_FOUND, manager.RSMControl.PairBTScanner(out scanner));
            }
        }

        [Fact]
        public void SupportedPluginFollowsFirmwareAndPairing()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, Device(1, "USB", "1.9.2"), Device(2, "USB", "2.0.4"), Device(3, "USB", model: "LS2208"),
                    Device(4, "BTMaster"), Device(5, "BTMaster"), Device(6, "BTSlave", parent: 5), Device(7, "BTUnpaired"));

                // Firmware 1.9.2 selects the 1.9.0 plugin, 2.0.4 the 2.1.0 one, and the LS2208
                // none.
                Assert.Equal("1.9.0", manager.GetSupportedPlugin(Get(manager, 1)).Firmware);
                Assert.Equal("2.1.0", manager.GetSupportedPlugin(Get(manager, 2)).Firmware);
                Assert.Null(manager.GetSupportedPlugin(Get(manager, 3)));
                // Master 4 has no slave, so its plugin comes back PLUGIN_NOT_PAIRED and
                // unavailable; master 5, with slave 6, gets an available one.
                ScannerPlugIn notPaired = manager.GetSupportedPlugin(Get(manager, 4));
                Assert.Equal(GlobalEnumerations.ScannerPluginStatuses.PLUGIN_NOT_PAIRED, notPaired.Status);
                Assert.False(notPaired.IsAvailable);
                Assert.True(manager.GetSupportedPlugin(Get(manager, 5)).IsAvailable);

                RSMScanner paired;
                // Pairing takes the unpaired device 7 and makes it BTDirect in later listings; a
                // second pairing finds no unpaired device left.
                Assert.Equal(RSMStatus.OK, manager.RSMControl.PairBTScanner(out paired));
                Assert.Equal(RSMScannerBluetoothInterfaceStates.bsBTDirect, paired.BluetoothState);
                Assert.Equal("2.1.0", manager.GetSupportedPlugin(paired).Firmware);
                Assert.Equal(RSMScannerBluetoothInterfaceStates.bsBTDirect, Get(manager, 7).BluetoothState);
                Assert.Equal(RSMStatus.SCANNER_NOT_FOUND, manager.RSMControl.PairBTScanner(out paired));

                // Unpairing 7 drops it from the list and makes it pairable again.
                manager.RSMControl.UnpairBTScanner(7);
                Assert.DoesNotContain(ListScanners(manager), s => s.Id == 7);
                Assert.Equal(RSMStatus.OK, manager.RSMControl.PairBTScanner(out paired));
            }
        }

        [Fact]
        public void ConfigurationOfAScannerCarriesItsPluginStateAndCompatibility()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, Device(1, "USB", content: "<parameter number='834' value='0x01 0x00'/>"),
                    Device(2, "USB", "2.0.4"), Device(3, "USB", "3.0.0"), Device(4, "USB", model: "LS2208"), Device(5, "RS232", "1.9.1"));

                // Device 1's content overrides the plugin default for 834, while the parameter
                // name comes from the plugin.
                Scanner installed = manager.GetScanner(Get(manager, 1));
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.INITIALIZED, installed.State);
                Assert.Equal(GlobalEnumerations.PluginStates.INSTALLED, installed.PluginState);
                Assert.True(installed.IsMDFSupported);
                Assert.Equal("Multicode Mode", installed.RawParameterDictionary["834"].Name);
                Assert.Equal("0x01 0x00", installed.RawParameterDictionary["834"].CurrentValue.Value);
                // Firmware 2.0.4 and 3.0.0, against installed 2.1.0 and 1.9.0, give MINOR_MATCH
                // and MAJOR_MATCH.
                Assert.Equal(GlobalEnumerations.PluginStates.MINOR_MATCH, manager.GetScanner(Get(manager, 2)).PluginState);
                Assert.Equal(GlobalEnumerations.PluginStates.MAJOR_MATCH, manager.GetScanner(Get(manager, 3)).PluginState);
                Scanner noPlugin = manager.GetScanner(Get(manager, 4));
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.NO_PLUGIN, noPlugin.State);
                Assert.False(noPlugin.Plugin.IsAvailable);
                // The RS232 device at 1.9.1 is reached through GetSPCIScanner and selects the
                // 1.9.0 plugin.
                SPCIScanner rs232 = manager.GetSPCIScanner();
                Assert.Equal("Desk 5", rs232.ConfigName);
                Assert.Equal("1.9.0", rs232.Plugin.Firmware);

                // A configuration read from a GPI4600 is compatible with another GPI4600 at 2.0.4
                // but not with the LS2208.
                Assert.Equal(GlobalEnumerations.ConfigurationCompatibilities.COMPATIBLE, manager.RSMScannerCompatibility(Get(manager, 2), installed));
                Assert.Equal(GlobalEnumerations.ConfigurationCompatibilities.INCOMPATIBLE, manager.RSMScannerCompatibility(Get(manager, 4), installed));
            }
        }

        [Fact]
        public void FirmwareDownloadIsReadyWhenEveryMasterHasAnIdleSlave()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, Device(1, "USB"), Device(2, "BTMaster"), Device(3, "BTSlave", parent: 2),
                    Device(4, "BTMaster"), Device(5, "BTMaster"), Device(6, "BTSlave", parent: 5, state: "busy"));
                RSMScanner usb = Get(manager, 1);
                RSMScanner master = Get(manager, 2);

                // A USB scanner next to master 2, whose slave 3 is idle, is ready; adding master
                // 4, which has no slave, is not; master 5, whose slave 6 is busy, is not.
                Assert.True(manager.IsBluetoothScannersFirmwareDownloadReady(new List<RSMScanner> { usb, master }));
                Assert.False(manager.IsBluetoothScannersFirmwareDownloadReady(new List<RSMScanner> { master, Get(manager, 4) }));
                Assert.False(manager.IsBluetoothScannersFirmwareDownloadReady(new List<RSMScanner> { Get(manager, 5) }));

                // Setting the slave to ssUserCancel clears its busy state; the check follows
                // straight after the call with nothing awaited.
                manager.SetRSMScannerStateAsync(Get(manager, 6), GlobalEnumerations.RSMScannerStates.ssUserCancel, 5000);
                Assert.True(manager.IsBluetoothScannersFirmwareDownloadReady(new List<RSMScanner> { Get(manager, 5) }));
            }
        }

        [Fact]
        public void WhatIsWrittenToAScannerIsReadBack()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, Device(1, "USB", "2.0.4", content: "<parameter number='834' value='0x00 0x00'/><scan>A1</scan><scan>B2</scan>"));
                RSMScanner scanner = Get(manager, 1);

                Scanner configuration = manager.GetScanner(scanner);
                configuration.ConfigName = "Retail";
                configuration.RawParameterDictionary["834"].CurrentValue.Value = "0x01 0x00";
                // The configuration and firmware writes go to the device entry; the new listing
                // shows the new name and firmware, and 834 reads back 0x01 0x00 with PluginState
                // now INSTALLED.
                Assert.Equal(RSMStatus.OK, manager.RSMControl.SetConfiguration(scanner, configuration));
                Assert.Equal(RSMStatus.OK, manager.RSMControl.DownloadFirmware(scanner, "2.1.0"));

                scanner = Get(manager, 1);
                Assert.Equal("Retail", scanner.ConfigName);
                Assert.Equal("2.1.0", scanner.PlugIn.Firmware);
                configuration = manager.GetScanner(scanner);
                Assert.Equal("0x01 0x00", configuration.RawParameterDictionary["834"].CurrentValue.Value);
                Assert.Equal(GlobalEnumerations.PluginStates.INSTALLED, configuration.PluginState);

                List<string> data;
                // The scan entries come back in file order.
                Assert.Equal(RSMStatus.OK, manager.RSMControl.ReadScanData(scanner, out data));
                Assert.Equal(new[] { "A1", "B2" }, data);
                string devices = Path.Combine(folder.Path, "User", "devices.xml");
                // After the file is back-dated, a second read returns nothing and the write time
                // stays as set, so reading does not rewrite the file.
                File.SetLastWriteTimeUtc(devices, new DateTime(2000, 1, 1));
                manager.RSMControl.ReadScanData(scanner, out data);
                Assert.Empty(data);
                Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTimeUtc(devices));

                // Changes made from two threads at once are all kept.
                Task naming = Task.Run(delegate
                {
                    // One hundred SetConfiguration calls race one hundred firmware downloads on
                    // the same device, on two threads.
                    for (int i = 0; i < 100; i++)
                    {
                        configuration.ConfigName = "Desk " + i;
                        manager.RSMControl.SetConfiguration(scanner, configuration);
                    }
                });
                for (int i = 0; i < 100; i++)
                {
                    manager.RSMControl.DownloadFirmware(scanner, "2.1." + i);
                    // Each firmware is read back right after its download, from 2.1.0 up to
                    // 2.1.99, while names are being written from the other thread.
                    Assert.Equal("2.1." + i, manager.GetScanner(scanner).Firmware);
                }
                naming.Wait();
                // The last name written, Desk 99, survives the firmware writes.
                Assert.Equal("Desk 99", manager.GetScanner(scanner).ConfigName);
            }
        }

        [Fact]
        public void ScannerIsInUseWhileAViewHoldsIt()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, Device(31, "USB"));
                RSMScanner scanner = Get(manager, 31);
                // Built by hand with the same id 31 and serial S31, not taken from the listing;
                // the views are expected to match it to the selected scanner.
                ScannerEx staged = new ScannerEx(31, "GPI4600", "", "", "S31", "", "2.1.0", false);

                manager.SelectDataViewScanner(scanner, true);
                manager.SelectStatsViewScanner(scanner);
                Assert.True(manager.IsSelectedInDataView(staged) && manager.IsSelectedInStatsView(staged));

                // Passing false deselects the data view and ReleaseStatsViewScanner clears the
                // stats view, so neither holds the scanner afterwards.
                manager.SelectDataViewScanner(scanner, false);
                manager.ReleaseStatsViewScanner(scanner);
                Assert.False(manager.IsSelectedInDataView(staged) || manager.IsSelectedInStatsView(staged));
            }
        }

        [Fact]
        public void DiscoveryIsBusyUntilItEndsAndAnAbortWaitsForIt()
        {
            using (TestFolder folder = new TestFolder())
            using (ManualResetEventSlim completed = new ManualResetEventSlim())
            using (ManualResetEventSlim exited = new ManualResetEventSlim())
            {
                ApplicationManager manager = Start(folder, Device(1, "USB"), Device(2, "USB"), Device(3, "BTMaster"), Device(4, "BTSlave", parent: 3));
                EventHandler onCompleted = delegate { completed.Set(); };
                EventHandler onExit = delegate { exited.Set(); };
                manager.DSL.DiscoveryCompleted += onCompleted;
                manager.DSL.RaiseExitApp += onExit;
                try
                {
                    // With nothing running, Abort(true) returns true.
                    Assert.True(manager.DSL.Abort(true));
                    // Discovery runs in the background: it is busy just after starting, idle once
                    // DiscoveryCompleted fires, and has found all four devices.
                    manager.DSL.StartDiscovery();
                    Assert.True(manager.DSL.IsBusy());
                    Assert.True(completed.Wait(5000));
                    Assert.False(manager.DSL.IsBusy());
                    Assert.Equal(4, manager.DSL.DiscoveredScanners.Count);
                    // Closing empties the discovered list.
                    manager.DSL.CloseDSL();
                    Assert.Empty(manager.DSL.DiscoveredScanners);

                    completed.Reset();
                    manager.DSL.StartDiscovery();
                    // Abort(false) right after a start returns true, clears busy and keeps no
                    // results.
                    Assert.True(manager.DSL.Abort(false));
                    Assert.False(manager.DSL.IsBusy());
                    Assert.Empty(manager.DSL.DiscoveredScanners);

                    // A discovery that outlasts the wait at exit signals the exit once it ends.
                    folder.Write("User/devices.xml", "<devices>" + string.Concat(Enumerable.Range(1, 60).Select(id => Device(id, "USB"))) + "</devices>");
                    // Sixty devices make discovery last longer than Abort(true) waits, so the
                    // abort returns false; the discovery then ends without DiscoveryCompleted and
                    // with no results.
                    manager.DSL.StartDiscovery();
                    Assert.False(manager.DSL.Abort(true));
                    Assert.True(exited.Wait(5000));
                    Assert.False(manager.DSL.IsBusy());
                    Assert.False(completed.IsSet);
                    Assert.Empty(manager.DSL.DiscoveredScanners);
                }
                finally
                {
                    manager.DSL.DiscoveryCompleted -= onCompleted;
                    manager.DSL.RaiseExitApp -= onExit;
                }
            }
        }
    }
}
