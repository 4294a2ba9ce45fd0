using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NGApplicationManager;
using NGDialogs.Properties;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGDialogs
{
    /// <summary>
    /// Shows one of the program's messages and the buttons that fit it. The text of a
    /// MessageDialogType is the NGDialogsRes string of the same name, formatted with the data handed
    /// in; the label of a button is the string "Button_" + its MessageActionType. ActionType is the
    /// button pressed, CANCEL when the window is closed otherwise. DISPLAY_DYMP_BT_PAIRSCANNER also
    /// shows a pairing barcode and, on PAIR_BT_SCANNER, pairs a Bluetooth scanner.
    /// </summary>
    public partial class MessageDialog : Window
    {
        #region Local Variables
        private GlobalEnumerations.BTScannerSearch _BTResult;
        private RSMScanner _BTScanner;
        private ScannerPlugIn _BTPlugin;
        #endregion

        /// <summary>
        /// The message ends any wait the caller showed: no work runs while the user answers.
        /// </summary>
        public MessageDialog()
        {
            this.InitializeComponent();
            this.Title = NGDialogsRes.Title;
            Mouse.OverrideCursor = null;
        }

        #region Properties
        public GlobalEnumerations.MessageActionType ActionType { get; private set; }
        #endregion

        #region Methods
        public void SetMessageDialogType(GlobalEnumerations.MessageDialogType type)
        {
            this.SetMessageDialogType(type, null);
        }

        /// <summary>
        /// Sets the text and the buttons. data is formatted into the text: a string as {0}; an
        /// RSMScanner or ScannerEx as {0} model, {1} serial number, {2} firmware; an
        /// IncompatiblePluginDialogData as {0} plugin, {1} plugin firmware, {2} scanner model,
        /// {3} scanner firmware (the text TYPE_CONFIG when it has no scanner, i.e. for a
        /// configuration); a Dictionary of IncompatibleMDFInfo as {n}, n the key's number. A bool
        /// true (NO_SCANNER_FOUND from a firmware update) selects the text TYPE_FIRMWARE and adds
        /// the pairing-barcode button.
        /// </summary>
        public void SetMessageDialogType(GlobalEnumerations.MessageDialogType type, object data)
        {
            string key = type.ToString();
            object[] args = new object[] { data };
            IncompatiblePluginDialogData plugin = data as IncompatiblePluginDialogData;
            RSMScanner scanner = data as RSMScanner;
            ScannerEx scannerEx = data as ScannerEx;
            Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> mdfData = data as Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string>;
            if (plugin != null)
            {
                key += plugin.ScannerModel == null ? "_CONFIG" : "";
                args = new object[] { plugin.PluginFullNameEx, plugin.PluginFirmware, plugin.ScannerModel, plugin.ScannerFirmware };
            }
            else if (scanner != null)
            {
                args = new object[] { scanner.Model, scanner.SerialNumber, scanner.Firmware };
            }
            else if (scannerEx != null)
            {
                args = new object[] { scannerEx.Model, scannerEx.SerialNumber, scannerEx.Firmware };
            }
            else if (mdfData != null)
            {
                args = new object[Enum.GetValues(typeof(GlobalEnumerations.IncompatibleMDFInfo)).Length];
                foreach (KeyValuePair<GlobalEnumerations.IncompatibleMDFInfo, string> pair in mdfData)
                {
                    args[(int)pair.Key] = pair.Value;
                }
            }
            else if (true.Equals(data))
            {
                key += "_FIRMWARE";
            }
            this.txtMessage.Text = string.Format(NGDialogsRes.ResourceManager.GetString(key, NGDialogsRes.Culture), args);

            switch (type)
            {
                case GlobalEnumerations.MessageDialogType.CONFIRM_APPLICATION_CLOSE:
                case GlobalEnumerations.MessageDialogType.CONFIRM_SAVE_UPLOAD_STATS:
                case GlobalEnumerations.MessageDialogType.CONFIRM_TAB_CLOSE:
                case GlobalEnumerations.MessageDialogType.UNSAVED_SMS_PACKAGE:
                    this.AddButtons(GlobalEnumerations.MessageActionType.YES, GlobalEnumerations.MessageActionType.NO, GlobalEnumerations.MessageActionType.CANCEL);
                    break;
                case GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE:
                case GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE_MDF:
                case GlobalEnumerations.MessageDialogType.C4U_UPDATE_RESTART_DIALOG:
                case GlobalEnumerations.MessageDialogType.DSL_CLOSING:
                    this.AddButtons(GlobalEnumerations.MessageActionType.YES, GlobalEnumerations.MessageActionType.NO);
                    break;
                case GlobalEnumerations.MessageDialogType.UNSAVED_STAGING_PACKAGE:
                    this.AddButtons(GlobalEnumerations.MessageActionType.EXPORT, GlobalEnumerations.MessageActionType.SAVE,
                        GlobalEnumerations.MessageActionType.NO, GlobalEnumerations.MessageActionType.CANCEL);
                    break;
                case GlobalEnumerations.MessageDialogType.STATS_FILES_STRUCTURE_RE_VERIFY_RECHOSS_PATH:
                    this.AddButtons(GlobalEnumerations.MessageActionType.RECHOOSE, GlobalEnumerations.MessageActionType.CANCEL);
                    break;
                case GlobalEnumerations.MessageDialogType.CONFIG_FILES_STRUCTURE_RE_VERIFY_RECHOSS_PATH:
                    this.AddButtons(GlobalEnumerations.MessageActionType.RECHOOSE_FOLDER, GlobalEnumerations.MessageActionType.CANCEL);
                    break;
                case GlobalEnumerations.MessageDialogType.NO_SCANNER_FOUND:
                    this.AddButtons(GlobalEnumerations.MessageActionType.YES, GlobalEnumerations.MessageActionType.PRINT);
                    if (true.Equals(data))
                    {
                        this.AddButtons(GlobalEnumerations.MessageActionType.DympBTPrintBarCodes);
                    }
                    this.AddButtons(GlobalEnumerations.MessageActionType.HELP, GlobalEnumerations.MessageActionType.CANCEL);
                    break;
                case GlobalEnumerations.MessageDialogType.DISPLAY_DYMP_BT_PAIRSCANNER:
                    // The barcode names this computer, the host the scanner is to pair with.
                    this.imgBarcode.Source = NGBarcode.Draw(Environment.MachineName);
                    this.imgBarcode.Visibility = Visibility.Visible;
                    this.AddButtons(GlobalEnumerations.MessageActionType.PAIR_BT_SCANNER, GlobalEnumerations.MessageActionType.FIND_BT_SCANNER,
                        GlobalEnumerations.MessageActionType.CANCEL);
                    break;
                default:
                    this.AddButtons(GlobalEnumerations.MessageActionType.CANCEL);
                    (this.pnlButtons.Children[0] as Button).Content = NGDialogsRes.Ok;
                    break;
            }
        }

        /// <summary>
        /// After PAIR_BT_SCANNER: BT_SCANNER_NOT_FOUND when no scanner paired; BT_SCANNER_NO_PLUGIN
        /// when no plugin serves it or the plugin cannot download firmware;
        /// BTSCANNERS_UPGRADE_NOT_READY when its latest plugin is not available; else FIND_BT_SCANNER.
        /// </summary>
        public GlobalEnumerations.BTScannerSearch GetActionType()
        {
            return this._BTResult;
        }

        /// <summary>
        /// The paired scanner; null when none paired.
        /// </summary>
        public RSMScanner GetBTScanner()
        {
            return this._BTScanner;
        }

        /// <summary>
        /// The plugin that serves the paired scanner; null when there is none.
        /// </summary>
        public ScannerPlugIn GetBTPlugin()
        {
            return this._BTPlugin;
        }

        private void AddButtons(params GlobalEnumerations.MessageActionType[] actions)
        {
            foreach (GlobalEnumerations.MessageActionType action in actions)
            {
                Button button = new Button();
                button.Content = NGDialogsRes.ResourceManager.GetString("Button_" + action, NGDialogsRes.Culture);
                button.MinWidth = 75;
                button.Margin = new Thickness(6, 0, 0, 0);
                button.Click += delegate
                {
                    this.ActionType = action;
                    if (action == GlobalEnumerations.MessageActionType.PAIR_BT_SCANNER)
                    {
                        this.PairBTScanner();
                    }
                    this.Close();
                };
                this.pnlButtons.Children.Add(button);
            }
        }

        /// <summary>
        /// Pairs the Bluetooth scanner that has scanned the barcode and finds its plugin.
        /// </summary>
        private void PairBTScanner()
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            Mouse.OverrideCursor = Cursors.Wait;
            RSMStatus status = manager.RSMControl.PairBTScanner(out this._BTScanner);
            if (status != RSMStatus.OK || this._BTScanner == null)
            {
                this._BTResult = GlobalEnumerations.BTScannerSearch.BT_SCANNER_NOT_FOUND;
            }
            else
            {
                this._BTPlugin = manager.GetSupportedPlugin(this._BTScanner);
                if (this._BTPlugin == null || !this._BTPlugin.IsFirmwareDownloadSupported)
                {
                    this._BTResult = GlobalEnumerations.BTScannerSearch.BT_SCANNER_NO_PLUGIN;
                }
                else if (this._BTScanner.LatestPlugIn == null || !this._BTScanner.LatestPlugIn.IsAvailable)
                {
                    this._BTResult = GlobalEnumerations.BTScannerSearch.BTSCANNERS_UPGRADE_NOT_READY;
                }
                else
                {
                    this._BTResult = GlobalEnumerations.BTScannerSearch.FIND_BT_SCANNER;
                }
            }
            Mouse.OverrideCursor = null;
        }
        #endregion
    }
}
