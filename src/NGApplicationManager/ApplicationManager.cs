using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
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
        /// <summary>
        /// Format version of the configuration files this program writes; older files are outdated.
        /// </summary>
        private const int ConfigurationVersion = 2;
        private const string SMSRoot = "smspackage";
        private const string SFDRoot = "stagingpackage";
        /// <summary>
        /// A parameter value: one or more bytes written as hex, e.g. "0x00 0x01".
        /// </summary>
        private static readonly Regex HexBytes = new Regex("^0x[0-9A-Fa-f]{2}( 0x[0-9A-Fa-f]{2})*$");
        private readonly AppResources _Resources = new AppResources();
        private readonly List<FileSystemWatcher> _Watchers = new List<FileSystemWatcher>();
        /// <summary>
        /// Where FileCorruptionErrorRaised is raised: the SynchronizationContext of the thread that
        /// called InitPluginConfigListerners; null raises it on the watcher's thread.
        /// </summary>
        private SynchronizationContext _WatcherContext;
        /// <summary>
        /// Milliseconds a changed file that is not XML is given to be finished by its writer.
        /// </summary>
        private const int WriterPause = 500;
        #endregion

        #region Properties
        /// <summary>
        /// The main window, used as owner of dialogs.
        /// </summary>
        public object MainWindowObject { get; set; }

        public AppResources Resources
        {
            get { return this._Resources; }
        }

        private static string RecentFilesFile
        {
            get { return Path.Combine(Paths.UserDataPath, "recentfiles.xml"); }
        }

        private static string RulesFile
        {
            get { return Path.Combine(Paths.UserDataPath, "rules.xml"); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when a plugin or settings file the program watches is found unreadable, on the
        /// thread that called InitPluginConfigListerners.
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

        #region Watchers
        /// <summary>
        /// Watches the plugin files and appconfig.xml; FileCorruptionErrorRaised follows when one
        /// of them is changed into something that is still not XML after WriterPause.
        /// </summary>
        public void InitPluginConfigListerners()
        {
            this.ReleasePluginConfigListeners();
            this._WatcherContext = SynchronizationContext.Current;
            this.Watch(Paths.PluginsPath, "*.xml");
            this.Watch(Paths.DataPath, "appconfig.xml");
        }

        public void ReleasePluginConfigListeners()
        {
            foreach (FileSystemWatcher watcher in this._Watchers)
            {
                watcher.Dispose();
            }
            this._Watchers.Clear();
        }

        private void Watch(string folder, string filter)
        {
            FileSystemWatcher watcher = new FileSystemWatcher(folder, filter);
            watcher.Changed += this.WatchedFileChanged;
            watcher.Created += this.WatchedFileChanged;
            watcher.EnableRaisingEvents = true;
            this._Watchers.Add(watcher);
        }

        private void WatchedFileChanged(object sender, FileSystemEventArgs e)
        {
            if (!IsNotXml(e.FullPath))
            {
                return;
            }
            // A file caught half-written is read again once its writer has had time to finish;
            // nothing is raised once the watcher has been released meanwhile.
            Thread.Sleep(WriterPause);
            if (!IsNotXml(e.FullPath) || !this._Watchers.Contains((FileSystemWatcher)sender))
            {
                return;
            }
            if (this._WatcherContext == null)
            {
                this.RaiseFileCorruption(null);
            }
            else
            {
                this._WatcherContext.Post(this.RaiseFileCorruption, null);
            }
        }

        private void RaiseFileCorruption(object state)
        {
            if (this.FileCorruptionErrorRaised != null)
            {
                this.FileCorruptionErrorRaised(this, EventArgs.Empty);
            }
        }

        private static bool IsNotXml(string file)
        {
            try
            {
                new XmlDocument().Load(file);
                return false;
            }
            catch (XmlException)
            {
                return true;
            }
            catch (IOException)
            {
                // Still being written, or gone: the next change event reads it again.
                return false;
            }
        }
        #endregion

        #region Recent files
        /// <summary>
        /// The recent-files list, newest first. Format of recentfiles.xml in Paths.UserDataPath:
        /// <code><![CDATA[<recentfiles><file>C:\configs\retail.pff</file>...</recentfiles>]]></code>
        /// </summary>
        public List<FileItem> GetRecentFiles()
        {
            XmlDocument doc = LoadXml(RecentFilesFile);
            if (doc == null)
            {
                return new List<FileItem>();
            }
            return doc.SelectNodes("/recentfiles/file").Cast<XmlNode>()
                .Select(node => new FileItem { FilenameWithPath = node.InnerText, Type = NGEvents.GetFileType(node.InnerText) }).ToList();
        }

        public void DeleteFromRecentFileList(FileItem item)
        {
            this.WriteRecentFiles(this.GetRecentFiles().Select(f => f.FilenameWithPath)
                .Where(f => !string.Equals(f, item.FilenameWithPath, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Puts a file first in the recent-files list, keeping at most the RecentFilesCount
        /// preference (10 when it is not set).
        /// </summary>
        private void AddToRecentFiles(string file)
        {
            string text;
            int count;
            if (!this.Resources.Preferences.TryGetValue("RecentFilesCount", out text) || !int.TryParse(text, out count))
            {
                count = 10;
            }
            this.WriteRecentFiles(new[] { file }.Concat(this.GetRecentFiles().Select(f => f.FilenameWithPath)
                .Where(f => !string.Equals(f, file, StringComparison.OrdinalIgnoreCase))).Take(count));
        }

        private void WriteRecentFiles(IEnumerable<string> files)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = AddElement(doc, "recentfiles");
            foreach (string file in files)
            {
                AddElement(root, "file").InnerText = file;
            }
            SaveXml(doc, RecentFilesFile);
        }
        #endregion

        #region Plugins
        /// <summary>
        /// The installed plugins: every plugin file in Paths.PluginsPath (see ReadPlugin).
        /// </summary>
        public List<ScannerPlugIn> GetPlugins()
        {
            return Directory.GetFiles(Paths.PluginsPath, "*.xml").Select(ReadPlugin).Where(p => p != null).ToList();
        }

        /// <summary>
        /// The installed plugins of one model, newest firmware first.
        /// </summary>
        public List<ScannerPlugIn> GetPlugins(string model)
        {
            return this.GetPlugins().Where(p => p.Model == model).OrderByDescending(p => ToVersion(p.Firmware)).ToList();
        }

        /// <summary>
        /// Copies a plugin file (.plg or .xml) into the plugins folder as .xml.
        /// </summary>
        public GlobalEnumerations.IOReturnCodes ImportPluginFile(string file)
        {
            if (!File.Exists(file))
            {
                return GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND;
            }
            if (ReadPlugin(file) == null)
            {
                return GlobalEnumerations.IOReturnCodes.FAILED;
            }
            File.Copy(file, Path.Combine(Paths.PluginsPath, Path.GetFileNameWithoutExtension(file) + ".xml"), true);
            return GlobalEnumerations.IOReturnCodes.SUCCESS;
        }

        /// <summary>
        /// True when the plugins of a family do not support barcode printing.
        /// </summary>
        public bool IsScannerNotSupportForBarcodePrint(string family)
        {
            return this.GetPlugins().Any(p => p.Family == family && !p.IsBarcodePrintSupported);
        }

        /// <summary>
        /// MATCH when the two firmware strings agree in their first two dot-separated parts,
        /// otherwise MAJOR_MISMATCH or MINOR_MISMATCH by the first part that differs.
        /// </summary>
        public GlobalEnumerations.FirmwareCompareReturnCodes CompareFirmware(string scannerFirmware, string pluginFirmware)
        {
            string[] scanner = (scannerFirmware ?? "").Split('.');
            string[] plugin = (pluginFirmware ?? "").Split('.');
            if (scanner[0] != plugin[0])
            {
                return GlobalEnumerations.FirmwareCompareReturnCodes.MAJOR_MISMATCH;
            }
            if (scanner.ElementAtOrDefault(1) != plugin.ElementAtOrDefault(1))
            {
                return GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH;
            }
            return GlobalEnumerations.FirmwareCompareReturnCodes.MATCH;
        }

        /// <summary>
        /// Reads a plugin file; null when it is not one. Format (download: NONE, FULL or RECOVERY;
        /// default: the parameter's value in a new configuration):
        /// <code><![CDATA[
        /// <plugin model="GPI4600" family="GeneralPurposeImager" name="GPI4600 General Purpose Imager"
        ///         firmware="2.1.0" mdf="true" barcodeprint="true">
        ///   <version firmware="2.1.0" download="FULL"/>
        ///   <parameter number="834" name="Multicode Mode" default="0x00 0x00"/>
        /// </plugin>
        /// ]]></code>
        /// </summary>
        private static ScannerPlugIn ReadPlugin(string file)
        {
            XmlDocument doc = LoadXml(file);
            XmlElement root = doc == null ? null : doc.SelectSingleNode("/plugin") as XmlElement;
            if (root == null)
            {
                return null;
            }
            ScannerPlugIn plugin = new ScannerPlugIn();
            plugin.Model = root.GetAttribute("model");
            plugin.Family = root.GetAttribute("family");
            plugin.FullNameEx = root.GetAttribute("name");
            plugin.Firmware = root.GetAttribute("firmware");
            plugin.IsMDFSupported = root.GetAttribute("mdf") == "true";
            plugin.IsBarcodePrintSupported = root.GetAttribute("barcodeprint") == "true";
            plugin.IsAvailable = true;
            foreach (XmlElement element in root.SelectNodes("version"))
            {
                GlobalEnumerations.FirmwareDownloadCapabilities capability;
                Enum.TryParse(element.GetAttribute("download"), out capability);
                ScannerPlugInVersion version = new ScannerPlugInVersion();
                version.Firmware = element.GetAttribute("firmware");
                version.FirmwareDownloadCapability = capability;
                plugin.ScannerPlugInVersionList[version.Firmware] = version;
                plugin.IsFirmwareDownloadSupported |= version.FirmwareDownloadCapability != GlobalEnumerations.FirmwareDownloadCapabilities.NONE;
            }
            foreach (XmlElement element in root.SelectNodes("parameter"))
            {
                plugin.Parameters[element.GetAttribute("number")] = NewParameter(element.GetAttribute("number"), element.GetAttribute("name"), element.GetAttribute("default"));
            }
            return plugin;
        }

        /// <summary>
        /// INSTALLED, MINOR_MATCH or MAJOR_MATCH as CompareFirmware finds the two firmware strings.
        /// </summary>
        private GlobalEnumerations.PluginStates GetPluginState(string firmware, string pluginFirmware)
        {
            GlobalEnumerations.FirmwareCompareReturnCodes compare = this.CompareFirmware(firmware, pluginFirmware);
            return compare == GlobalEnumerations.FirmwareCompareReturnCodes.MATCH ? GlobalEnumerations.PluginStates.INSTALLED
                : compare == GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH ? GlobalEnumerations.PluginStates.MINOR_MATCH
                : GlobalEnumerations.PluginStates.MAJOR_MATCH;
        }

        private static Version ToVersion(string firmware)
        {
            Version version;
            return Version.TryParse(firmware, out version) ? version : new Version();
        }
        #endregion

        #region Configurations
        /// <summary>
        /// Reads a configuration file (.pff or .adc). State and PluginState tell what was found.
        /// Format (firmware: the plugin firmware it was made with, empty when not recorded;
        /// version: ConfigurationVersion):
        /// <code><![CDATA[
        /// <configuration version="2" guid="{...}" name="Retail" model="GPI4600" firmware="2.1.0">
        ///   <notes>text</notes>
        ///   <parameter number="834" name="Multicode Mode" value="0x00 0x00"/>
        /// </configuration>
        /// ]]></code>
        /// States: CONFIG_NOT_FOUND (missing), CONFIG_FILE_INVALID (not XML or another root),
        /// CONFIG_OUTDATED (older version), INVALID_GUID, NO_PLUGIN (no plugin for the model),
        /// CORRUPTED (a parameter number given twice), CONFIG_CORRUPT (a value that is no hex
        /// bytes), else INITIALIZED.
        /// </summary>
        public Scanner GetScanner(string configFile, bool addToRecentFiles, bool readParameters)
        {
            Scanner scanner = new Scanner();
            scanner.ConfigFileName = configFile;
            if (!File.Exists(configFile))
            {
                scanner.State = GlobalEnumerations.ScannerObjectStates.CONFIG_NOT_FOUND;
                return scanner;
            }
            XmlDocument doc = LoadXml(configFile);
            XmlElement root = doc == null ? null : doc.SelectSingleNode("/configuration") as XmlElement;
            scanner.State = root == null ? GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID : this.ReadConfiguration(scanner, root, readParameters);
            if (addToRecentFiles && scanner.State == GlobalEnumerations.ScannerObjectStates.INITIALIZED)
            {
                this.AddToRecentFiles(configFile);
            }
            return scanner;
        }

        private GlobalEnumerations.ScannerObjectStates ReadConfiguration(Scanner scanner, XmlElement root, bool readParameters)
        {
            int version;
            Guid guid;
            scanner.ConfigName = root.GetAttribute("name");
            if (scanner.ConfigName == "")
            {
                scanner.ConfigName = Path.GetFileNameWithoutExtension(scanner.ConfigFileName);
            }
            scanner.Model = root.GetAttribute("model");
            scanner.Firmware = root.GetAttribute("firmware");
            scanner.Notes = root.SelectSingleNode("notes") == null ? "" : root.SelectSingleNode("notes").InnerText;
            if (!int.TryParse(root.GetAttribute("version"), out version) || version < ConfigurationVersion)
            {
                return GlobalEnumerations.ScannerObjectStates.CONFIG_OUTDATED;
            }
            if (!Guid.TryParse(root.GetAttribute("guid"), out guid))
            {
                return GlobalEnumerations.ScannerObjectStates.INVALID_GUID;
            }
            // The plugin whose firmware matches the recorded one best serves the configuration;
            // the model's newest plugin when none is recorded.
            List<ScannerPlugIn> plugins = this.GetPlugins(scanner.Model);
            if (plugins.Count == 0)
            {
                return GlobalEnumerations.ScannerObjectStates.NO_PLUGIN;
            }
            scanner.Plugin = plugins[0];
            scanner.PluginState = GlobalEnumerations.PluginStates.NOT_INSTALLED;
            if (scanner.Firmware != "")
            {
                scanner.Plugin = plugins.FirstOrDefault(p => this.CompareFirmware(scanner.Firmware, p.Firmware) == GlobalEnumerations.FirmwareCompareReturnCodes.MATCH)
                    ?? plugins.FirstOrDefault(p => this.CompareFirmware(scanner.Firmware, p.Firmware) == GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH)
                    ?? plugins[0];
                scanner.PluginState = this.GetPluginState(scanner.Firmware, scanner.Plugin.Firmware);
            }
            scanner.Family = scanner.Plugin.Family;
            scanner.IsMDFSupported = scanner.Plugin.IsMDFSupported;
            // Every parameter is kept (a number given twice: its first value), so that a faulty
            // configuration saved again loses none; the first fault found is answered.
            GlobalEnumerations.ScannerObjectStates state = GlobalEnumerations.ScannerObjectStates.INITIALIZED;
            if (readParameters)
            {
                foreach (XmlElement element in root.SelectNodes("parameter"))
                {
                    string number = element.GetAttribute("number");
                    if (scanner.RawParameterDictionary.ContainsKey(number))
                    {
                        if (state == GlobalEnumerations.ScannerObjectStates.INITIALIZED)
                        {
                            state = GlobalEnumerations.ScannerObjectStates.CORRUPTED;
                        }
                        continue;
                    }
                    if (!HexBytes.IsMatch(element.GetAttribute("value")) && state == GlobalEnumerations.ScannerObjectStates.INITIALIZED)
                    {
                        state = GlobalEnumerations.ScannerObjectStates.CONFIG_CORRUPT;
                    }
                    scanner.RawParameterDictionary.Add(number, NewParameter(number, element.GetAttribute("name"), element.GetAttribute("value")));
                }
            }
            return state;
        }

        /// <summary>
        /// A new configuration, not saved yet, holding the plugin's default parameters.
        /// </summary>
        public Scanner CreateScanner(ScannerPlugIn plugin)
        {
            Scanner scanner = new Scanner();
            scanner.State = GlobalEnumerations.ScannerObjectStates.INITIALIZED;
            scanner.PluginState = GlobalEnumerations.PluginStates.INSTALLED;
            scanner.Plugin = plugin;
            scanner.ConfigFileName = "";
            scanner.ConfigName = "";
            scanner.Notes = "";
            scanner.Model = plugin.Model;
            scanner.Family = plugin.Family;
            scanner.Firmware = plugin.Firmware;
            scanner.IsMDFSupported = plugin.IsMDFSupported;
            foreach (ScannerParameter parameter in plugin.Parameters.Values)
            {
                scanner.RawParameterDictionary.Add(parameter.Number, NewParameter(parameter.Number, parameter.Name, parameter.CurrentValue.Value));
            }
            return scanner;
        }

        /// <summary>
        /// Writes a configuration to a file (format: GetScanner), sets its ConfigFileName and adds
        /// it to the recent-files list.
        /// </summary>
        public bool SaveConfiguration(Scanner scanner, string configFile)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = AddElement(doc, "configuration", "version", ConfigurationVersion.ToString(), "guid", Guid.NewGuid().ToString("B"),
                "name", scanner.ConfigName, "model", scanner.Model, "firmware", scanner.Firmware);
            AddElement(root, "notes").InnerText = scanner.Notes ?? "";
            foreach (ScannerParameter parameter in scanner.RawParameterDictionary.Values)
            {
                AddElement(root, "parameter", "number", parameter.Number, "name", parameter.Name, "value", parameter.CurrentValue.Value);
            }
            if (!SaveXml(doc, configFile))
            {
                return false;
            }
            scanner.ConfigFileName = configFile;
            this.AddToRecentFiles(configFile);
            return true;
        }

        /// <summary>
        /// A new dictionary holding CONFIG_PLUGIN_FIRMWARE when the configuration file records
        /// the firmware it was made with.
        /// </summary>
        public Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> GetIncompatibleMDFData(string configFile)
        {
            Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> data = new Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string>();
            XmlDocument doc = LoadXml(configFile);
            XmlElement root = doc == null ? null : doc.SelectSingleNode("/configuration") as XmlElement;
            if (root != null && root.GetAttribute("firmware") != "")
            {
                data.Add(GlobalEnumerations.IncompatibleMDFInfo.CONFIG_PLUGIN_FIRMWARE, root.GetAttribute("firmware"));
            }
            return data;
        }
        #endregion

        #region Statistics
        /// <summary>
        /// Reads a statistics file (.sta) into sc and adds it to the recent-files list. Format
        /// (each counter a whole number):
        /// <code><![CDATA[
        /// <statistics model="GPI4600" serial="S1234">
        ///   <counter name="Decodes">1024</counter>
        /// </statistics>
        /// ]]></code>
        /// Returns UNINITIALIZED for a good file; CONFIG_CORRUPT (unreadable), CONFIG_FILE_INVALID
        /// (another root), NO_PLUGIN (no plugin for the model), DATA_FILE_INVALID (a counter that
        /// is no number).
        /// </summary>
        public GlobalEnumerations.ScannerObjectStates GetScannerStatistics(string file, ref StatScanner sc)
        {
            XmlDocument doc = LoadXml(file);
            if (doc == null)
            {
                return GlobalEnumerations.ScannerObjectStates.CONFIG_CORRUPT;
            }
            XmlElement root = doc.SelectSingleNode("/statistics") as XmlElement;
            if (root == null)
            {
                return GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID;
            }
            if (this.GetPlugins(root.GetAttribute("model")).Count == 0)
            {
                return GlobalEnumerations.ScannerObjectStates.NO_PLUGIN;
            }
            if (sc == null)
            {
                sc = new StatScanner();
            }
            sc.Statistics.Clear();
            foreach (XmlElement counter in root.SelectNodes("counter"))
            {
                long value;
                if (!long.TryParse(counter.InnerText, out value))
                {
                    return GlobalEnumerations.ScannerObjectStates.DATA_FILE_INVALID;
                }
                sc.Statistics[counter.GetAttribute("name")] = counter.InnerText;
            }
            sc.Model = root.GetAttribute("model");
            sc.SerialNumber = root.GetAttribute("serial");
            sc.IsSavedToPC = true;
            this.AddToRecentFiles(file);
            return GlobalEnumerations.ScannerObjectStates.UNINITIALIZED;
        }

        /// <summary>
        /// Writes statistics to a file (format: GetScannerStatistics) and adds it to the
        /// recent-files list.
        /// </summary>
        public bool SaveScannerStatistics(StatScanner sc, string file)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = AddElement(doc, "statistics", "model", sc.Model, "serial", sc.SerialNumber);
            foreach (KeyValuePair<string, string> counter in sc.Statistics)
            {
                AddElement(root, "counter", "name", counter.Key).InnerText = counter.Value;
            }
            sc.IsSavedToPC = SaveXml(doc, file);
            if (sc.IsSavedToPC)
            {
                this.AddToRecentFiles(file);
            }
            return sc.IsSavedToPC;
        }

        /// <summary>
        /// The statistics files (.sta) in a folder; empty when the folder is missing.
        /// </summary>
        public List<string> GetStatFilesFromFolder(string folder)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.sta").ToList() : new List<string>();
        }
        #endregion

        #region Packages
        /// <summary>
        /// Reads an SMS package (.sms); never null. Format: see ReadPackage.
        /// </summary>
        public SMSPackage GetSMSPackage(string file, bool addToRecentFiles)
        {
            return this.ReadPackage(file, SMSRoot, addToRecentFiles);
        }

        /// <summary>
        /// Writes an SMS package, sets its FileName, marks it saved and adds it to the recent-files list.
        /// </summary>
        public bool SaveSMSPackage(SMSPackage package, string file)
        {
            return this.SavePackage(package, file, SMSRoot);
        }

        /// <summary>
        /// Reads a staging package (.sfd); never null. Format: see ReadPackage.
        /// </summary>
        public SMSPackage GetSFDPackage(string file, bool addToRecentFiles)
        {
            return this.ReadPackage(file, SFDRoot, addToRecentFiles);
        }

        public bool SaveSFDPackage(SMSPackage package, string file)
        {
            return this.SavePackage(package, file, SFDRoot);
        }

        /// <summary>
        /// Writes a staging package to a flash drive folder, one folder per rule's model holding
        /// the rule's configuration as &lt;model&gt;.adc and the package as &lt;model&gt;.sms:
        /// folder\GPI4600\GPI4600.adc, folder\GPI4600\GPI4600.sms.
        /// </summary>
        public bool ExportSFDPackage(SMSPackage package, string folder)
        {
            try
            {
                foreach (SMSRule rule in package.Rules)
                {
                    string scannerFolder = Directory.CreateDirectory(Path.Combine(folder, rule.Model)).FullName;
                    File.Copy(rule.ConfigurationFile, Path.Combine(scannerFolder, rule.Model + ".adc"), true);
                    if (!SaveXml(BuildPackage(package, SMSRoot), Path.Combine(scannerFolder, rule.Model + ".sms")))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                // A rule without a model or a configuration file.
                return false;
            }
        }

        /// <summary>
        /// The scanner folders of a staging package exported to folder: its subfolders that hold
        /// an .adc or .sms file.
        /// </summary>
        public List<string> GetSFDScannerTreeFromPath(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            return Directory.GetDirectories(folder)
                .Where(d => Directory.GetFiles(d, "*.adc").Length > 0 || Directory.GetFiles(d, "*.sms").Length > 0).ToList();
        }

        /// <summary>
        /// Reads a package file. Format (root smspackage for .sms, stagingpackage for .sfd):
        /// <code><![CDATA[
        /// <smspackage name="Retail rollout">
        ///   <rule model="GPI4600" firmware="2.1.0" configuration="C:\configs\retail.pff"/>
        /// </smspackage>
        /// ]]></code>
        /// Status: CONFIG_INVALID (missing file or another root), FILE_PARSE_ERROR (not XML),
        /// DISCONTINUED (a rule's model has no plugin; PkgDiscontinuedPlugin names it),
        /// INCOMPATIABLE (a rule's firmware is none of its plugins' versions), else CONFIG_OK.
        /// </summary>
        private SMSPackage ReadPackage(string file, string rootName, bool addToRecentFiles)
        {
            SMSPackage package = new SMSPackage();
            package.FileName = file;
            package.Status = GlobalEnumerations.SMSPackageStates.CONFIG_INVALID;
            XmlDocument doc = LoadXml(file);
            if (doc == null)
            {
                package.Status = File.Exists(file) ? GlobalEnumerations.SMSPackageStates.FILE_PARSE_ERROR : package.Status;
                return package;
            }
            XmlElement root = doc.SelectSingleNode("/" + rootName) as XmlElement;
            if (root == null)
            {
                return package;
            }
            package.Name = root.GetAttribute("name");
            package.Status = GlobalEnumerations.SMSPackageStates.CONFIG_OK;
            foreach (XmlElement element in root.SelectNodes("rule"))
            {
                SMSRule rule = new SMSRule();
                rule.Model = element.GetAttribute("model");
                rule.Firmware = element.GetAttribute("firmware");
                rule.ConfigurationFile = element.GetAttribute("configuration");
                package.Rules.Add(rule);
                if (package.Status != GlobalEnumerations.SMSPackageStates.CONFIG_OK)
                {
                    continue;
                }
                List<ScannerPlugIn> plugins = this.GetPlugins(rule.Model);
                if (plugins.Count == 0)
                {
                    package.Status = GlobalEnumerations.SMSPackageStates.DISCONTINUED;
                    package.PkgDiscontinuedPlugin = rule.Model;
                }
                else if (rule.Firmware != "" && !plugins.Any(p => p.ScannerPlugInVersionList.ContainsKey(rule.Firmware)))
                {
                    package.Status = GlobalEnumerations.SMSPackageStates.INCOMPATIABLE;
                }
            }
            if (addToRecentFiles && package.Status == GlobalEnumerations.SMSPackageStates.CONFIG_OK)
            {
                this.AddToRecentFiles(file);
            }
            return package;
        }

        private bool SavePackage(SMSPackage package, string file, string rootName)
        {
            if (!SaveXml(BuildPackage(package, rootName), file))
            {
                return false;
            }
            package.FileName = file;
            package.GlobalData.IsSaved = true;
            this.AddToRecentFiles(file);
            return true;
        }

        private static XmlDocument BuildPackage(SMSPackage package, string rootName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = AddElement(doc, rootName, "name", package.Name);
            // A rule with no model (a new package's empty rule) is not written.
            foreach (SMSRule rule in package.Rules.Where(r => !string.IsNullOrEmpty(r.Model)))
            {
                AddElement(root, "rule", "model", rule.Model, "firmware", rule.Firmware, "configuration", rule.ConfigurationFile);
            }
            return doc;
        }
        #endregion

        #region Rules
        /// <summary>
        /// The rule library (rules.xml in Paths.UserDataPath), keyed by rule number from 1. Format
        /// of the library and of .adf rule files:
        /// <code><![CDATA[
        /// <rules>
        ///   <rule name="Strip AIM prefix" criteria="starts with ]C1" action="skip 3"/>
        /// </rules>
        /// ]]></code>
        /// </summary>
        public Dictionary<int, ADFRule> GetADFRules()
        {
            return ReadRules(RulesFile) ?? new Dictionary<int, ADFRule>();
        }

        /// <summary>
        /// Writes the rule library, in the given order.
        /// </summary>
        private bool SaveADFRules(IEnumerable<ADFRule> rules)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = AddElement(doc, "rules");
            foreach (ADFRule rule in rules)
            {
                AddElement(root, "rule", "name", rule.Name, "criteria", rule.Criteria, "action", rule.Action);
            }
            return SaveXml(doc, RulesFile);
        }

        /// <summary>
        /// Stores the rules of an .adf file in the rule library; ruleNames gets the rules read, by
        /// number. A rule whose name is already in the library replaces it when overwrite is set,
        /// else it is left out and the result is DUPLICATE_RULE_NAME.
        /// </summary>
        public GlobalEnumerations.IOReturnCodes ImportADFRule(string file, bool overwrite, out Dictionary<int, ADFRule> ruleNames)
        {
            ruleNames = new Dictionary<int, ADFRule>();
            if (!File.Exists(file))
            {
                return GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND;
            }
            Dictionary<int, ADFRule> read = ReadRules(file);
            if (read == null)
            {
                return GlobalEnumerations.IOReturnCodes.FAILED;
            }
            ruleNames = read;
            GlobalEnumerations.IOReturnCodes result = GlobalEnumerations.IOReturnCodes.SUCCESS;
            List<ADFRule> library = this.GetADFRules().Values.ToList();
            foreach (ADFRule rule in read.Values)
            {
                int index = library.FindIndex(r => r.Name == rule.Name);
                if (index < 0)
                {
                    library.Add(rule);
                }
                else if (overwrite)
                {
                    library[index] = rule;
                }
                else
                {
                    result = GlobalEnumerations.IOReturnCodes.DUPLICATE_RULE_NAME;
                }
            }
            return this.SaveADFRules(library) ? result : GlobalEnumerations.IOReturnCodes.FAILED;
        }

        private static Dictionary<int, ADFRule> ReadRules(string file)
        {
            XmlDocument doc = LoadXml(file);
            if (doc == null || doc.SelectSingleNode("/rules") == null)
            {
                return null;
            }
            Dictionary<int, ADFRule> rules = new Dictionary<int, ADFRule>();
            foreach (XmlElement element in doc.SelectNodes("/rules/rule"))
            {
                ADFRule rule = new ADFRule();
                rule.Name = element.GetAttribute("name");
                rule.Criteria = element.GetAttribute("criteria");
                rule.Action = element.GetAttribute("action");
                rules.Add(rules.Count + 1, rule);
            }
            return rules;
        }
        #endregion

        #region XML
        /// <summary>
        /// Loads an XML file; null when it is missing or not XML.
        /// </summary>
        private static XmlDocument LoadXml(string file)
        {
            if (!File.Exists(file))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(file);
            }
            catch (XmlException)
            {
                return null;
            }
            return doc;
        }

        private static bool SaveXml(XmlDocument doc, string file)
        {
            try
            {
                doc.Save(file);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends an element to parent with the given attribute name / value pairs.
        /// </summary>
        private static XmlElement AddElement(XmlNode parent, string name, params string[] attributes)
        {
            XmlElement element = (parent as XmlDocument ?? parent.OwnerDocument).CreateElement(name);
            for (int i = 0; i < attributes.Length; i += 2)
            {
                element.SetAttribute(attributes[i], attributes[i + 1] ?? "");
            }
            parent.AppendChild(element);
            return element;
        }

        private static ScannerParameter NewParameter(string number, string name, string value)
        {
            ScannerParameter parameter = new ScannerParameter();
            parameter.Number = number;
            parameter.Name = name;
            parameter.CurrentValue = new ParameterValue();
            parameter.CurrentValue.Value = value;
            return parameter;
        }
        #endregion
        #endregion
    }
}
