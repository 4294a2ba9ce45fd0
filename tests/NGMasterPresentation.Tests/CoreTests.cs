/*
 * Exercises ApplicationManager against real files in a throwaway TestFolder. Each test first calls
 * Start to point Paths.DataPath and Paths.UserDataPath into the folder and write plugin XML. It
 * then writes configuration, statistics, package, rule or appconfig files, mostly with the Plugin,
 * Config and AppConfig string builders, and asserts the states, return codes and recent-files
 * entries the manager reports. Start must come before any manager call, because the manager is
 * expected to read settings and plugins from whatever Paths currently names, even after it was
 * obtained. The watcher test clears the SynchronizationContext and restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NGApplicationManager;
using NGSolutionGlobals;
using Xunit;

namespace NGMasterPresentation.Tests
{
    /// <summary>
    /// The program's own files through ApplicationManager and NGEvents: settings, plugins,
    /// configurations, statistics, packages, rules and the recent-files list.
    /// </summary>
    public class CoreTests
    {
        #region Helpers
        /// <summary>
        /// A well-formed GUID in braces, used as Config's default; the INVALID_GUID case swaps in a
        /// string that is not a GUID, so only the guid differs from a good file.
        /// </summary>
        private const string ConfigGuid = "{8C1D6F2A-3B4E-4F5A-9C7D-1E2F3A4B5C6D}";

        /// <summary>
        /// Points the program's folders into the test folder and installs a GPI4600 plugin for
        /// each firmware given.
        /// </summary>
        private static ApplicationManager Start(TestFolder folder, params string[] firmwares)
        {
            // Both paths are set before any file is written, so the plugin files land under the
            // Data folder the manager reads and user files stay inside the test folder.
            Paths.DataPath = Path.Combine(folder.Path, "Data");
            Paths.UserDataPath = Path.Combine(folder.Path, "User");
            // With no firmwares given, no plugin file is written, which leaves an empty plugin
            // library for tests that need none.
            foreach (string firmware in firmwares)
            {
                // The file name carries the firmware, so Start(folder, "2.1.0", "1.9.2") writes
                // GPI4600-2.1.0.xml and GPI4600-1.9.2.xml as two separate plugins of one model.
                folder.Write("Data/plugins/GPI4600-" + firmware + ".xml", Plugin("GPI4600", "Imager", firmware, true));
            }
            // The manager is fetched after the paths are set; the tests expect it to follow later
            // changes to Paths too, as the settings test checks.
            return ApplicationManager.GetManager();
        }

        /// <summary>
        /// Writes the model and firmware both as attributes and as a FULL-download version entry,
        /// adds a fixed 1.0.0 entry with download NONE, and declares parameters 1 (default 0x01)
        /// and 834 (default 0x00 0x00); the name is the model plus " Imager", e.g. "GPI4600
        /// Imager".
        /// </summary>
        private static string Plugin(string model, string family, string firmware, bool barcodePrint)
        {
            return string.Format("<plugin model='{0}' family='{1}' name='{0} Imager' firmware='{2}' mdf='true' barcodeprint='{3}'>" +
                "<version firmware='{2}' download='FULL'/><version firmware='1.0.0' download='NONE'/>" +
                "<parameter number='1' name='Code 39' default='0x01'/><parameter number='834' name='Multicode Mode' default='0x00 0x00'/></plugin>",
                model, family, firmware, barcodePrint ? "true" : "false");
        }

        /// <summary>
        /// With the defaults (version 2, ConfigGuid, model GPI4600, firmware 2.1.0, parameter 834
        /// at 0x01 0x00) the file opens INITIALIZED against the plugins Start installs, so each
        /// defect case overrides exactly one named argument.
        /// </summary>
        private static string Config(string firmware = "2.1.0", string parameters = "<parameter number='834' name='Multicode Mode' value='0x01 0x00'/>",
            string version = "2", string guid = ConfigGuid, string model = "GPI4600")
        {
            return string.Format("<configuration version='{0}' guid='{1}' name='Retail' model='{2}' firmware='{3}'><notes>Front desk</notes>{4}</configuration>",
                version, guid, model, firmware, parameters);
        }

        /// <summary>
        /// Only RecentFilesCount varies; the two preference entries give the Preferences count of
        /// 2, and the location and filter nodes answer the GetSettingNode lookups.
        /// </summary>
        private static string AppConfig(string recentFilesCount)
        {
            return "<appconfig><settings><file><configuration><location>C:\\configs</location><filter>Configurations|*.pff</filter></configuration></file>" +
                "<preferences><preference name='RecentFilesCount'>" + recentFilesCount + "</preference><preference name='AutoCheckForUpdates'>true</preference></preferences>" +
                "</settings></appconfig>";
        }
        #endregion

        #region Settings and plugins
        /// <summary>
        /// Reads the Data folder shipped in the source tree, found by climbing from the test
        /// binaries to the folder that holds NGMasterPresentation.sln.
        /// </summary>
        [Fact]
        public void ShippedDataGiveSettingsAndAPluginForNewConfigurations()
        {
            using (TestFolder folder = new TestFolder())
            {
                string root = AppContext.BaseDirectory;
                // Climbs one directory per pass; TrimEnd drops the trailing separator that
                // BaseDirectory carries, since GetDirectoryName on a path ending in a separator
                // returns the same folder instead of its parent.
                while (!File.Exists(Path.Combine(root, "NGMasterPresentation.sln")))
                {
                    root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
                }
                // Start still runs first so UserDataPath points into the test folder; only
                // DataPath is then switched to the shipped data.
                ApplicationManager manager = Start(folder);
                Paths.DataPath = Path.Combine(root, "src", "NGMasterPresentation", "Data");

                Assert.Contains("*.pff", manager.Resources.GetSettingNode("/appconfig/settings/file/configuration/filter"));
                Assert.Equal("10", manager.Resources.Preferences["RecentFilesCount"]);
                Assert.Equal("false", manager.Resources.Preferences["AutoCheckForUpdates"]);
                // Assert.Single both checks that the shipped plugins folder yields exactly one
                // plugin and returns it for the checks that follow.
                ScannerPlugIn plugin = Assert.Single(manager.GetPlugins());
                Assert.True(plugin.IsAvailable && plugin.IsMDFSupported && plugin.IsFirmwareDownloadSupported);
                // The plugin's own firmware must appear among the keys of its version list.
                Assert.Contains(plugin.Firmware, plugin.ScannerPlugInVersionList.Keys);
                Assert.False(manager.IsScannerNotSupportForBarcodePrint(plugin.Family));

                // A scanner made from a plugin has no file yet, so ConfigFileName is empty, and it
                // holds one raw parameter per plugin parameter, each at the plugin default.
                Scanner scanner = manager.CreateScanner(plugin);
                Assert.Equal("", scanner.ConfigFileName);
                Assert.Equal(plugin.Model, scanner.Model);
                Assert.Equal("0x00 0x00", scanner.RawParameterDictionary["834"].CurrentValue.Value);
                Assert.Equal(plugin.Parameters.Count, scanner.RawParameterDictionary.Count);
            }
        }

        [Fact]
        public void SettingsFollowDataPathAndPreferencesAreSaved()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder);
                // Two appconfig copies differ only in RecentFilesCount (5 and 7), so each read
                // shows which folder the manager used.
                string file = folder.Write("Data/appconfig.xml", AppConfig("5"));
                folder.Write("Other/appconfig.xml", AppConfig("7"));

                Assert.Equal("C:\\configs", manager.Resources.GetSettingNode("/appconfig/settings/file/configuration/location"));
                // A node that the settings lack reads as an empty string, not null.
                Assert.Equal("", manager.Resources.GetSettingNode("/appconfig/settings/update/address"));
                Assert.Equal(2, manager.Resources.Preferences.Count);
                manager.Resources.Preferences["RecentFilesCount"] = "6";
                // SavePreferences writes into the appconfig.xml under the current DataPath, which
                // is why the Data copy's text must now hold 6.
                manager.Resources.SavePreferences();
                Assert.Contains(">6</preference>", File.ReadAllText(file));

                // Repointing DataPath with no new manager makes the Other copy's 7 visible.
                Paths.DataPath = Path.Combine(folder.Path, "Other");
                Assert.Equal("7", manager.Resources.Preferences["RecentFilesCount"]);
                // With no appconfig.xml at the path, preferences come back empty and the filter
                // node reads as empty.
                Paths.DataPath = Path.Combine(folder.Path, "Missing");
                Assert.Empty(manager.Resources.Preferences);
                Assert.Equal("", manager.Resources.GetSettingNode("/appconfig/settings/file/configuration/filter"));
            }
        }

        [Fact]
        public void PluginsAreImportedAndTellBarcodePrintSupportByFamily()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // One .plg has a plugin root and one does not, so import success and failure are
                // told apart by content.
                string plugin = folder.Write("in/PS2000.plg", Plugin("PS2000", "Presentation", "3.0.0", false));
                string notPlugin = folder.Write("in/other.plg", "<configuration/>");

                // A successful import copies the file into the plugins folder under its model
                // name, PS2000.xml.
                Assert.Equal(GlobalEnumerations.IOReturnCodes.SUCCESS, manager.ImportPluginFile(plugin));
                Assert.True(File.Exists(Path.Combine(Paths.PluginsPath, "PS2000.xml")));
                // A file whose root is not a plugin gives FAILED, and a path that does not exist
                // gives FILE_NOT_FOUND.
                Assert.Equal(GlobalEnumerations.IOReturnCodes.FAILED, manager.ImportPluginFile(notPlugin));
                Assert.Equal(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND, manager.ImportPluginFile(Path.Combine(folder.Path, "none.plg")));
                // The imported plugin is listed beside GPI4600 at once, without a new manager.
                Assert.Equal(new[] { "GPI4600", "PS2000" }, manager.GetPlugins().Select(p => p.Model).OrderBy(m => m));

                // Support is asked by family: PS2000 was written with barcodeprint false, so the
                // Presentation family reports no support, while Imager (true) and a null family do
                // not.
                Assert.True(manager.IsScannerNotSupportForBarcodePrint("Presentation"));
                Assert.False(manager.IsScannerNotSupportForBarcodePrint("Imager"));
                Assert.False(manager.IsScannerNotSupportForBarcodePrint(null));
            }
        }

        [Fact]
        public void UnreadableWatchedFileRaisesFileCorruptionUntilReleased()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                folder.Write("Data/appconfig.xml", AppConfig("10"));
                int raised = 0;
                // Interlocked, because the handler runs on the watcher's thread while the test
                // thread reads the count.
                EventHandler handler = delegate { Interlocked.Increment(ref raised); };
                manager.FileCorruptionErrorRaised += handler;
                // With no SynchronizationContext the event is raised on the watcher's thread.
                SynchronizationContext context = SynchronizationContext.Current;
                // The previous context is saved and put back in finally, so later code on this
                // thread keeps it.
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    // Starts the watchers before any write below; they are released in finally
                    // even if an assertion fails.
                    manager.InitPluginConfigListerners();
                    // A file rewritten whole within the writer's pause raises nothing.
                    folder.Write("Data/plugins/GPI4600-2.1.0.xml", "<plugin model=");
                    // A 100 ms gap between the broken write and the restored one; the 1.5 s spin
                    // then shows that no event came.
                    Thread.Sleep(100);
                    folder.Write("Data/plugins/GPI4600-2.1.0.xml", Plugin("GPI4600", "Imager", "2.1.0", true));
                    Assert.False(SpinWait.SpinUntil(() => raised > 0, 1500));

                    // Left broken, the same file raises the event within 5 s.
                    folder.Write("Data/plugins/GPI4600-2.1.0.xml", "<plugin model=");
                    Assert.True(SpinWait.SpinUntil(() => raised > 0, 5000));

                    // Cleared so the next wait can only be satisfied by the appconfig.xml event.
                    raised = 0;
                    // A watched appconfig.xml left truncated raises the same event as a broken
                    // plugin file.
                    folder.Write("Data/appconfig.xml", "<appconfig>");
                    Assert.True(SpinWait.SpinUntil(() => raised > 0, 5000));

                    // The 300 ms pause comes before the reset, so a late event from the earlier
                    // writes is counted before the counter is cleared and cannot pass for one
                    // raised after release.
                    manager.ReleasePluginConfigListeners();
                    Thread.Sleep(300);
                    raised = 0;
                    // A broken new plugin file raises nothing within 1 s once the watchers are
                    // released.
                    folder.Write("Data/plugins/broken.xml", "<plugin");
                    Assert.False(SpinWait.SpinUntil(() => raised > 0, 1000));
                }
                finally
                {
                    // Released again in case an assertion stopped the test early; the test expects
                    // a second release after the first to cause no error.
                    manager.ReleasePluginConfigListeners();
                    manager.FileCorruptionErrorRaised -= handler;
                    SynchronizationContext.SetSynchronizationContext(context);
                }
            }
        }
        #endregion

        #region Configurations
        [Fact]
        public void SavedConfigurationOpensWithItsParametersAndPlugin()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                Scanner created = manager.CreateScanner(manager.GetPlugins()[0]);
                created.ConfigName = "Retail";
                created.Notes = "Front desk";
                // Parameter 834 is moved off its plugin default 0x00 0x00, so the reopened file
                // can only show 0x01 0x00 if the value was saved.
                created.RawParameterDictionary["834"].CurrentValue.Value = "0x01 0x00";
                string file = Path.Combine(folder.Path, "retail.pff");

                // Saving sets ConfigFileName to the target path and adds exactly one CONFIGURATION
                // entry to the recent files.
                Assert.True(manager.SaveConfiguration(created, file));
                Assert.Equal(file, created.ConfigFileName);
                Assert.Equal(GlobalEnumerations.FileTypes.CONFIGURATION, Assert.Single(manager.GetRecentFiles()).Type);

                // The reopened scanner takes name, notes, model, family and firmware from the file
                // and its plugin, and the parameter set is the plugin's two, 1 and 834.
                Scanner scanner = manager.GetScanner(file, true, true);
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.INITIALIZED, scanner.State);
                Assert.Equal(GlobalEnumerations.PluginStates.INSTALLED, scanner.PluginState);
                Assert.Equal(new[] { "Retail", "Front desk", file, "GPI4600", "Imager", "2.1.0" },
                    new[] { scanner.ConfigName, scanner.Notes, scanner.ConfigFileName, scanner.Model, scanner.Family, scanner.Firmware });
                Assert.Equal("GPI4600 Imager", scanner.Plugin.FullNameEx);
                Assert.True(scanner.IsMDFSupported);
                Assert.Equal(new[] { "1", "834" }, scanner.RawParameterDictionary.Keys.OrderBy(k => k));
                Assert.Equal("0x01 0x00", scanner.RawParameterDictionary["834"].CurrentValue.Value);
                // The firmware recorded in the file is reported under CONFIG_PLUGIN_FIRMWARE.
                Assert.Equal("2.1.0", manager.GetIncompatibleMDFData(file)[GlobalEnumerations.IncompatibleMDFInfo.CONFIG_PLUGIN_FIRMWARE]);
            }
        }

        [Fact]
        public void DefectiveConfigurationsGiveTheirStatesAndStayOutOfRecentFiles()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // Keys are file contents and values the expected state: truncated XML and a
                // package root give CONFIG_FILE_INVALID, an unknown model NO_PLUGIN, version 1
                // CONFIG_OUTDATED, a bad guid INVALID_GUID, a repeated parameter number CORRUPTED,
                // and the value 'on' CONFIG_CORRUPT.
                Dictionary<string, GlobalEnumerations.ScannerObjectStates> cases = new Dictionary<string, GlobalEnumerations.ScannerObjectStates>
                {
                    { "<configuration version=", GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID },
                    { "<smspackage name='x'/>", GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID },
                    { Config(model: "XX1000"), GlobalEnumerations.ScannerObjectStates.NO_PLUGIN },
                    { Config(version: "1"), GlobalEnumerations.ScannerObjectStates.CONFIG_OUTDATED },
                    { Config(guid: "not-a-guid"), GlobalEnumerations.ScannerObjectStates.INVALID_GUID },
                    { Config(parameters: "<parameter number='1' value='0x01'/><parameter number='1' value='0x00'/>"), GlobalEnumerations.ScannerObjectStates.CORRUPTED },
                    { Config(parameters: "<parameter number='1' value='on'/>"), GlobalEnumerations.ScannerObjectStates.CONFIG_CORRUPT }
                };
                int index = 0;
                foreach (KeyValuePair<string, GlobalEnumerations.ScannerObjectStates> item in cases)
                {
                    // The post-increment names the files case0.adc to case6.adc, so no case
                    // overwrites another.
                    string file = folder.Write("case" + index++ + ".adc", item.Key);
                    Assert.Equal(item.Value, manager.GetScanner(file, true, true).State);
                }
                // A path with no file gives CONFIG_NOT_FOUND rather than an exception.
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.CONFIG_NOT_FOUND,
                    manager.GetScanner(Path.Combine(folder.Path, "missing.pff"), true, true).State);
                // Past its faults a configuration is read on, and the first fault is answered.
                Scanner faulty = manager.GetScanner(folder.Write("faulty.pff", Config(parameters: "<parameter number='1' value='0x01'/>" +
                    "<parameter number='1' value='0x00'/><parameter number='2' value='on'/><parameter number='834' value='0x01 0x00'/>")), true, true);
                // The file holds both a repeated parameter 1 and an 'on' value; CORRUPTED, the
                // state of the earlier fault, is the one reported.
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.CORRUPTED, faulty.State);
                // Reading went on past both faults: parameter 1 keeps its first value 0x01 and
                // drops the duplicate, parameter 2 keeps the raw 'on', and the values come in file
                // order.
                Assert.Equal(new[] { "0x01", "on", "0x01 0x00" }, faulty.RawParameterDictionary.Values.Select(p => p.CurrentValue.Value));
                // No defective or missing file reaches the recent-files list.
                Assert.Empty(manager.GetRecentFiles());
            }
        }

        [Fact]
        public void PluginStateFollowsTheRecordedFirmware()
        {
            using (TestFolder folder = new TestFolder())
            {
                // Two GPI4600 plugins, 2.1.0 and 1.9.2, so the rows can show which one a recorded
                // firmware selects.
                ApplicationManager manager = Start(folder, "2.1.0", "1.9.2");
                // Each row is the recorded firmware, the expected PluginState and the firmware of
                // the chosen plugin. Sharing the first two parts gives INSTALLED with that plugin
                // (2.1.7 to 2.1.0, 1.9.0 to 1.9.2). A different second part gives MINOR_MATCH
                // (2.0.4), a different first part MAJOR_MATCH (3.0.0), and no firmware
                // NOT_INSTALLED, all three with 2.1.0.
                string[][] cases =
                {
                    new[] { "2.1.7", "INSTALLED", "2.1.0" },
                    new[] { "1.9.0", "INSTALLED", "1.9.2" },
                    new[] { "2.0.4", "MINOR_MATCH", "2.1.0" },
                    new[] { "3.0.0", "MAJOR_MATCH", "2.1.0" },
                    new[] { "", "NOT_INSTALLED", "2.1.0" }
                };
                foreach (string[] item in cases)
                {
                    // The same config.pff is overwritten on each pass, so each row reads only its
                    // own firmware.
                    string file = folder.Write("config.pff", Config(firmware: item[0]));
                    Scanner scanner = manager.GetScanner(file, false, true);
                    Assert.Equal(GlobalEnumerations.ScannerObjectStates.INITIALIZED, scanner.State);
                    Assert.Equal(item[1], scanner.PluginState.ToString());
                    Assert.Equal(item[2], scanner.Plugin.Firmware);
                    // A CONFIG_PLUGIN_FIRMWARE entry is present only when the file records a
                    // firmware.
                    Assert.Equal(item[0] != "", manager.GetIncompatibleMDFData(file).ContainsKey(GlobalEnumerations.IncompatibleMDFInfo.CONFIG_PLUGIN_FIRMWARE));
                }
            }
        }
        #endregion

        #region Statistics
        [Fact]
        public void SavedStatisticsOpenFromTheStatisticsFolder()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                StatScanner saved = new StatScanner();
                saved.Model = "GPI4600";
                saved.SerialNumber = "S1234";
                saved.Statistics["Decodes"] = "1024";
                // The file is saved inside Paths.StatisticsPath, so the folder listing below finds
                // it.
                string file = Path.Combine(Paths.StatisticsPath, "front.sta");

                // Saving marks the source object IsSavedToPC.
                Assert.True(manager.SaveScannerStatistics(saved, file));
                Assert.True(saved.IsSavedToPC);
                Assert.Equal(file, Assert.Single(manager.GetStatFilesFromFolder(Paths.StatisticsPath)));

                StatScanner sc = new StatScanner();
                // A good statistics file is reported as UNINITIALIZED, not INITIALIZED, and fills
                // the passed object through ref.
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.UNINITIALIZED, manager.GetScannerStatistics(file, ref sc));
                Assert.Equal("GPI4600_S1234", sc.Model + "_" + sc.SerialNumber);
                Assert.Equal("1024", sc.Statistics["Decodes"]);
                Assert.True(sc.IsSavedToPC);
                // Saving and then reading the same file leaves a single STATDATA entry.
                Assert.Equal(GlobalEnumerations.FileTypes.STATDATA, Assert.Single(manager.GetRecentFiles()).Type);
            }
        }

        [Fact]
        public void DefectiveStatisticsFilesGiveTheirStates()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // One object is reused across the calls; only each returned state is checked.
                StatScanner sc = new StatScanner();
                // Truncated XML is CONFIG_CORRUPT here, unlike configurations; a configuration
                // root gives CONFIG_FILE_INVALID, an unknown model NO_PLUGIN, and the counter text
                // "many" DATA_FILE_INVALID.
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.CONFIG_CORRUPT,
                    manager.GetScannerStatistics(folder.Write("a.sta", "<statistics"), ref sc));
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID,
                    manager.GetScannerStatistics(folder.Write("b.sta", Config()), ref sc));
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.NO_PLUGIN,
                    manager.GetScannerStatistics(folder.Write("c.sta", "<statistics model='XX1000' serial='1'/>"), ref sc));
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.DATA_FILE_INVALID,
                    manager.GetScannerStatistics(folder.Write("d.sta", "<statistics model='GPI4600' serial='1'><counter name='Decodes'>many</counter></statistics>"), ref sc));
                // A folder that does not exist lists as empty.
                Assert.Empty(manager.GetStatFilesFromFolder(Path.Combine(folder.Path, "none")));
                Assert.Empty(manager.GetRecentFiles());
            }
        }
        #endregion

        #region Packages
        [Fact]
        public void SavedPackagesOpenAsTheirOwnKind()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // A blank rule is added beside the real one and IsSaved is cleared, so the save
                // has to drop the blank rule and set IsSaved itself.
                SMSPackage package = new SMSPackage();
                package.Name = "Rollout";
                package.Rules.Add(new SMSRule { Model = "GPI4600", Firmware = "2.1.0", ConfigurationFile = "retail.pff" });
                // The empty rule a new package starts with is not written.
                package.Rules.Add(new SMSRule());
                package.GlobalData.IsSaved = false;
                string sms = Path.Combine(folder.Path, "rollout.sms");
                string sfd = Path.Combine(folder.Path, "rollout.sfd");

                // The save also sets DisplayFilename to the bare file name.
                Assert.True(manager.SaveSMSPackage(package, sms));
                Assert.True(package.GlobalData.IsSaved);
                Assert.Equal("rollout.sms", package.DisplayFilename);
                Assert.True(manager.SaveSFDPackage(package, sfd));
                // The SFD file, saved last, is listed first.
                Assert.Equal(new[] { sfd, sms }, manager.GetRecentFiles().Select(f => f.FilenameWithPath));

                // Reading back gives a single rule, which shows the blank one was not written.
                SMSPackage read = manager.GetSMSPackage(sms, false);
                Assert.Equal(GlobalEnumerations.SMSPackageStates.CONFIG_OK, read.Status);
                Assert.Equal("Rollout", read.Name);
                Assert.Equal("retail.pff", Assert.Single(read.Rules).ConfigurationFile);
                Assert.Equal(GlobalEnumerations.SMSPackageStates.CONFIG_OK, manager.GetSFDPackage(sfd, true).Status);
                // Each reader rejects the other kind's file with CONFIG_INVALID.
                Assert.Equal(GlobalEnumerations.SMSPackageStates.CONFIG_INVALID, manager.GetSFDPackage(sms, false).Status);
                Assert.Equal(GlobalEnumerations.SMSPackageStates.CONFIG_INVALID, manager.GetSMSPackage(sfd, false).Status);
            }
        }

        [Fact]
        public void DefectivePackagesGiveTheirStates()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // The second rule names a model with no plugin, which makes the package
                // DISCONTINUED and names XX1000 as the discontinued plugin.
                string discontinued = "<smspackage name='p'><rule model='GPI4600' firmware='2.1.0'/><rule model='XX1000' firmware='1.0.0'/></smspackage>";

                // Truncated XML gives FILE_PARSE_ERROR, while a missing file gives CONFIG_INVALID.
                Assert.Equal(GlobalEnumerations.SMSPackageStates.FILE_PARSE_ERROR, manager.GetSMSPackage(folder.Write("a.sms", "<smspackage"), false).Status);
                Assert.Equal(GlobalEnumerations.SMSPackageStates.CONFIG_INVALID, manager.GetSMSPackage(Path.Combine(folder.Path, "none.sms"), false).Status);
                SMSPackage package = manager.GetSMSPackage(folder.Write("b.sms", discontinued), true);
                Assert.Equal(GlobalEnumerations.SMSPackageStates.DISCONTINUED, package.Status);
                Assert.Equal("XX1000", package.PkgDiscontinuedPlugin);
                // The same rules under a stagingpackage root give DISCONTINUED through the SFD
                // reader.
                Assert.Equal(GlobalEnumerations.SMSPackageStates.DISCONTINUED,
                    manager.GetSFDPackage(folder.Write("b.sfd", discontinued.Replace("smspackage", "stagingpackage")), true).Status);
                // A known model at firmware 2.2.0, while only 2.1.0 is installed, gives
                // INCOMPATIABLE.
                Assert.Equal(GlobalEnumerations.SMSPackageStates.INCOMPATIABLE,
                    manager.GetSMSPackage(folder.Write("c.sms", "<smspackage name='p'><rule model='GPI4600' firmware='2.2.0'/></smspackage>"), true).Status);
                Assert.Empty(manager.GetRecentFiles());
            }
        }

        [Fact]
        public void StagingPackageExportedToAFlashDriveFolder()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // The drive folder is not created here; export has to make it.
                string drive = Path.Combine(folder.Path, "drive");
                SMSPackage package = new SMSPackage();
                package.Name = "Rollout";
                package.Rules.Add(new SMSRule { Model = "GPI4600", Firmware = "2.1.0", ConfigurationFile = folder.Write("retail.pff", Config()) });

                // Before export there is no folder, so the scanner tree is empty.
                Assert.Empty(manager.GetSFDScannerTreeFromPath(drive));
                // For the GPI4600 rule, export makes drive/GPI4600 holding the configuration as
                // GPI4600.adc and the package as GPI4600.sms, both readable again below.
                Assert.True(manager.ExportSFDPackage(package, drive));
                string scannerFolder = Assert.Single(manager.GetSFDScannerTreeFromPath(drive));
                Assert.Equal(Path.Combine(drive, "GPI4600"), scannerFolder);
                Assert.Equal(GlobalEnumerations.ScannerObjectStates.INITIALIZED, manager.GetScanner(Path.Combine(scannerFolder, "GPI4600.adc"), true, true).State);
                Assert.Equal("Rollout", manager.GetSMSPackage(Path.Combine(scannerFolder, "GPI4600.sms"), false).Name);

                package.Rules[0].ConfigurationFile = Path.Combine(folder.Path, "missing.pff");
                // A rule whose configuration file is missing makes export return false.
                Assert.False(manager.ExportSFDPackage(package, drive));
                // The blank rule a new staging package starts with is refused, not thrown on.
                package.Rules[0] = new SMSRule();
                Assert.False(manager.ExportSFDPackage(package, drive));
            }
        }
        #endregion

        #region Rules and recent files
        [Fact]
        public void RulesAreImportedIntoTheLibraryOnceByName()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder);
                // The two rules come back numbered from 1 in file order, Strip as 1 and Tab as 2.
                string rules = folder.Write("strip.adf", "<rules><rule name='Strip' criteria='starts with ]C1' action='skip 3'/><rule name='Tab' criteria='any' action='send tab'/></rules>");
                Dictionary<int, ADFRule> ruleNames;

                Assert.Equal(GlobalEnumerations.IOReturnCodes.SUCCESS, manager.ImportADFRule(rules, false, out ruleNames));
                Assert.Equal("Tab", ruleNames[2].Name);
                Assert.Equal(new[] { "Strip", "Tab" }, manager.GetADFRules().Values.Select(r => r.Name));

                string changed = folder.Write("strip2.adf", "<rules><rule name='Strip' criteria='any' action='skip 4'/><rule name='Enter' criteria='any' action='send enter'/></rules>");
                // Strip already exists, so the import reports DUPLICATE_RULE_NAME; it still adds
                // Enter and leaves Strip at skip 3.
                Assert.Equal(GlobalEnumerations.IOReturnCodes.DUPLICATE_RULE_NAME, manager.ImportADFRule(changed, false, out ruleNames));
                Assert.Equal(new[] { "skip 3", "send tab", "send enter" }, manager.GetADFRules().Values.Select(r => r.Action));
                // With true, the same file replaces Strip in place (key 1 becomes skip 4), and
                // Enter is not added twice.
                Assert.Equal(GlobalEnumerations.IOReturnCodes.SUCCESS, manager.ImportADFRule(changed, true, out ruleNames));
                Assert.Equal("skip 4", manager.GetADFRules()[1].Action);

                // A missing file still sets ruleNames, to an empty dictionary.
                Assert.Equal(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND, manager.ImportADFRule(Path.Combine(folder.Path, "none.adf"), false, out ruleNames));
                Assert.Empty(ruleNames);
                Assert.Equal(GlobalEnumerations.IOReturnCodes.FAILED, manager.ImportADFRule(folder.Write("bad.adf", "<rules"), false, out ruleNames));
                // The failed imports leave the library at its three rules.
                Assert.Equal(3, manager.GetADFRules().Count);
            }
        }

        [Fact]
        public void RecentFilesAreNewestFirstTrimmedAndDeletable()
        {
            using (TestFolder folder = new TestFolder())
            {
                ApplicationManager manager = Start(folder, "2.1.0");
                // RecentFilesCount 3 caps the list, so the fourth open pushes config0 out.
                folder.Write("Data/appconfig.xml", AppConfig("3"));
                string[] files = new string[4];
                for (int i = 0; i < files.Length; i++)
                {
                    files[i] = folder.Write("config" + i + ".pff", Config());
                    // Each successful open puts its file at the front.
                    manager.GetScanner(files[i], true, true);
                }
                Assert.Equal(new[] { files[3], files[2], files[1] }, manager.GetRecentFiles().Select(f => f.FilenameWithPath));

                // Reopening config1 moves it to the front; opening config0 with false as the
                // second argument leaves the list unchanged.
                manager.GetScanner(files[1], true, true);
                manager.GetScanner(files[0], false, true);
                Assert.Equal(new[] { files[1], files[3], files[2] }, manager.GetRecentFiles().Select(f => f.FilenameWithPath));

                // Index 1 is config3, leaving config1 then config2.
                manager.DeleteFromRecentFileList(manager.GetRecentFiles()[1]);
                Assert.Equal(new[] { files[1], files[2] }, manager.GetRecentFiles().Select(f => f.FilenameWithPath));
            }
        }
        #endregion

        #region Files handed to the program
        [Fact]
        public void OpenFileRaisesFileClickedEventTypedByExtension()
        {
            using (TestFolder folder = new TestFolder())
            {
                List<FileClickedEventArgs> raised = new List<FileClickedEventArgs>();
                EventHandler<FileClickedEventArgs> handler = delegate(object sender, FileClickedEventArgs e) { raised.Add(e); };
                // Removed in finally so the handler does not outlive the test.
                NGEvents.GetManager().FileClickedEvent += handler;
                try
                {
                    // One file per extension: the ADC type comes from a.ADC despite the upper
                    // case, and .txt gives INVALID.
                    string[] names = { "a.pff", "a.ADC", "a.sms", "a.sfd", "a.sta", "a.adf", "a.plg", "a.txt" };
                    foreach (string name in names)
                    {
                        NGEvents.GetManager().OpenFile(folder.Write(name, "<x/>"));
                    }
                    // A missing file still raises the event, typed by its extension, with
                    // FILE_NOT_FOUND and its full path.
                    NGEvents.GetManager().OpenFile(Path.Combine(folder.Path, "missing.pff"));
                }
                finally
                {
                    NGEvents.GetManager().FileClickedEvent -= handler;
                }

                // The list is read right after the calls, so events are expected to arrive
                // synchronously and in call order.
                Assert.Equal(new[] { "CONFIGURATION", "ADC", "SMS", "SFDSMS", "STATDATA", "SELECTED_RULE", "PLUGIN", "INVALID", "CONFIGURATION" },
                    raised.Select(e => e.Type.ToString()));
                Assert.All(raised.Take(8), e => Assert.Equal(GlobalEnumerations.IOReturnCodes.SUCCESS, e.IOCode));
                Assert.Equal(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND, raised[8].IOCode);
                Assert.Equal(Path.Combine(folder.Path, "missing.pff"), raised[8].Filename);
            }
        }
        #endregion
    }
}
