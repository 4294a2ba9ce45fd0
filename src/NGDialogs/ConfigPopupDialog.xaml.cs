using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using NGApplicationManager;
using NGDialogs.Properties;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGDialogs
{
    /// <summary>
    /// The program's task dialogs. Per LoadDialogType, the data handed in and ReturnDataObject
    /// (null when cancelled):
    /// STATISTICS_SELECTTYPE: "" -> boxed StagingStorageType.
    /// IMPORT_STAT: folder -> raises OpenSelectedStatistics [full path, name without extension, ""] or OpenFolderBrowser.
    /// IMPORT_FLASHDRIVE: folder -> raises OpenSelectedFlashDr with the chosen scanner folder's .adc file, or BackSelectedFlashDr.
    /// LOAD, FIRMWARE_MULTIDEVICE: List of RSMScanner -> the chosen RSMScanner.
    /// FIRMWARE_SINGLEDEVICE: scanner and plugin; downloads the scanner's newest plugin's firmware -> "UPDATE_ANOTHER", "UPDATE_ANOTHER_BT", "DSL" or null.
    /// SPCI: "" -> the SPCIScanner read from the serial port.
    /// FIND_SCANNER: FindScannerFlow; writes its configuration to a chosen compatible scanner -> "DSL" or null.
    /// APPLICATIONMETHODS: "" -> edits and saves the preferences.
    /// PRINT_BARCODES (Scanner) and PRINT_USB_OPOS (""), through SetReportDialogDisplayType: prints barcodes.
    /// </summary>
    public partial class ConfigPopupDialog : Window
    {
        #region Local Variables
        /// <summary>
        /// Content of the barcode that sets a scanner to USB OPOS.
        /// </summary>
        private const string UsbOposBarcode = "USBOPOS";
        /// <summary>
        /// True while a firmware download or a configuration load runs; the dialog then stays open.
        /// </summary>
        private bool _Busy;
        /// <summary>
        /// The barcodes to print: content and caption.
        /// </summary>
        private List<KeyValuePair<string, string>> _Barcodes = new List<KeyValuePair<string, string>>();
        #endregion

        #region Delegates and Events
        public delegate void OpenSelectedStatisticsDelegate(List<string> fileInfo);
        public delegate void OpenFolderBrowserDelegate();
        public delegate void OpenSelectedFlashDrDelegate(string selectedScannerPath);
        public delegate void BackSelectedFlashDrDelegate();

        public event OpenSelectedStatisticsDelegate OpenSelectedStatistics;
        public event OpenFolderBrowserDelegate OpenFolderBrowser;
        public event OpenSelectedFlashDrDelegate OpenSelectedFlashDr;
        public event BackSelectedFlashDrDelegate BackSelectedFlashDr;
        #endregion

        public ConfigPopupDialog()
        {
            this.InitializeComponent();
            this.Title = NGDialogsRes.Title;
        }

        #region Properties
        /// <summary>
        /// What the user chose; null when cancelled.
        /// </summary>
        public object ReturnDataObject { get; private set; }
        #endregion

        #region Methods
        public void SetDialogDisplayType(GlobalEnumerations.LoadDialogType type, object data)
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            string folder = data as string;
            switch (type)
            {
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_STATISTICS_SELECTTYPE:
                    this.txtMessage.Text = NGDialogsRes.SelectStorage;
                    this.AddButton(NGDialogsRes.Computer, delegate { this.Choose(GlobalEnumerations.StagingStorageType.COMPUTER); });
                    this.AddButton(NGDialogsRes.FlashDrive, delegate { this.Choose(GlobalEnumerations.StagingStorageType.FLASH_DRIVE); });
                    break;
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_IMPORT_STAT:
                    this.txtMessage.Text = string.Format(NGDialogsRes.SelectStatFile, folder);
                    foreach (string file in manager.GetStatFilesFromFolder(folder))
                    {
                        this.AddItem(Path.GetFileNameWithoutExtension(file), Path.Combine(folder, file));
                    }
                    this.AddButton(NGDialogsRes.Open, delegate
                    {
                        string file = (string)this.lstItems.SelectedValue;
                        this.Close();
                        if (this.OpenSelectedStatistics != null)
                        {
                            this.OpenSelectedStatistics(new List<string>() { file, Path.GetFileNameWithoutExtension(file), "" });
                        }
                    });
                    this.AddButton(NGDialogsRes.OtherFolder, delegate
                    {
                        this.Close();
                        if (this.OpenFolderBrowser != null)
                        {
                            this.OpenFolderBrowser();
                        }
                    });
                    break;
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_IMPORT_FLASHDRIVE:
                    this.txtMessage.Text = string.Format(NGDialogsRes.SelectFlashScanner, folder);
                    foreach (string scannerFolder in manager.GetSFDScannerTreeFromPath(folder))
                    {
                        this.AddItem(Path.GetFileName(scannerFolder), Path.Combine(folder, scannerFolder));
                    }
                    // The dialog stays open; the caller closes it once the configuration's tab is shown.
                    this.AddButton(NGDialogsRes.Open, delegate
                    {
                        string[] files = Directory.GetFiles((string)this.lstItems.SelectedValue, "*.adc");
                        if (files.Length > 0 && this.OpenSelectedFlashDr != null)
                        {
                            this.OpenSelectedFlashDr(files[0]);
                        }
                    });
                    this.AddButton(NGDialogsRes.Back, delegate
                    {
                        this.Close();
                        if (this.BackSelectedFlashDr != null)
                        {
                            this.BackSelectedFlashDr();
                        }
                    });
                    break;
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_LOAD:
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_FIRMWARE_MULTIDEVICE:
                    this.txtMessage.Text = NGDialogsRes.SelectScanner;
                    this.AddScanners((List<RSMScanner>)data);
                    this.AddButton(NGDialogsRes.Ok, delegate { this.Choose(this.lstItems.SelectedValue); });
                    break;
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_SPCI:
                    this.txtMessage.Text = NGDialogsRes.SpciPrompt;
                    this.AddButton(NGDialogsRes.Read, delegate
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        SPCIScanner scanner = manager.GetSPCIScanner();
                        Mouse.OverrideCursor = null;
                        if (scanner != null)
                        {
                            this.Choose(scanner);
                        }
                        else
                        {
                            this.txtMessage.Text = NGDialogsRes.SpciNotFound;
                        }
                    });
                    break;
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_FIND_SCANNER:
                    this.ShowFindScanner((FindScannerFlow)data);
                    break;
                case GlobalEnumerations.LoadDialogType.DIALOGTYPE_APPLICATIONMETHODS:
                    this.ShowPreferences();
                    break;
            }
            this.AddButton(NGDialogsRes.Button_CANCEL, delegate { this.Close(); });
        }

        /// <summary>
        /// FIRMWARE_SINGLEDEVICE: shows the scanner's firmware and that of its newest plugin
        /// (LatestPlugIn; plugin is the one that serves it now) and downloads the newest firmware
        /// to the scanner; then offers what to do next.
        /// </summary>
        public void SetDialogDisplayType(GlobalEnumerations.LoadDialogType type, RSMScanner scanner, ScannerPlugIn plugin)
        {
            string firmware = scanner.LatestPlugIn.Firmware;
            this.txtMessage.Text = string.Format(NGDialogsRes.FirmwareInfo, scanner.Model, scanner.SerialNumber, scanner.Firmware, firmware);
            this.AddButton(NGDialogsRes.Download, delegate
            {
                this.pnlButtons.Children.Clear();
                this.AddButton(NGDialogsRes.UpdateAnother, delegate { this.Choose("UPDATE_ANOTHER"); });
                this.AddButton(NGDialogsRes.UpdateAnotherBT, delegate { this.Choose("UPDATE_ANOTHER_BT"); });
                this.AddButton(NGDialogsRes.FindScanners, delegate { this.Choose("DSL"); });
                this.AddButton(NGDialogsRes.Close, delegate { this.Close(); });
                this.RunInBackground(NGDialogsRes.Downloading, NGDialogsRes.DownloadDone, NGDialogsRes.DownloadFailed,
                    delegate { return ApplicationManager.GetManager().RSMControl.DownloadFirmware(scanner, firmware); });
            });
            this.AddButton(NGDialogsRes.Button_CANCEL, delegate { this.Close(); });
        }

        /// <summary>
        /// Shows barcodes and prints them: PRINT_BARCODES one Code 128 barcode "number value" per
        /// parameter of the Scanner handed in, captioned with its name; PRINT_USB_OPOS the barcode
        /// that sets a scanner to USB OPOS.
        /// </summary>
        public void SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType type, object data)
        {
            if (type == GlobalEnumerations.LoadDialogType.DIALONTYPE_PRINT_BARCODES)
            {
                Scanner scanner = (Scanner)data;
                this.txtMessage.Text = string.Format(NGDialogsRes.PrintBarcodes, scanner.ConfigName);
                foreach (ScannerParameter parameter in scanner.RawParameterDictionary.Values)
                {
                    this._Barcodes.Add(new KeyValuePair<string, string>(parameter.Number + " " + parameter.CurrentValue.Value, parameter.Name));
                }
            }
            else
            {
                this.txtMessage.Text = NGDialogsRes.PrintUsbOpos;
                this._Barcodes.Add(new KeyValuePair<string, string>(UsbOposBarcode, NGDialogsRes.UsbOposCaption));
            }
            FlowDocumentScrollViewer viewer = new FlowDocumentScrollViewer();
            viewer.Width = 480;
            viewer.Height = 400;
            viewer.Document = this.BuildBarcodeDocument();
            this.pnlContent.Children.Add(viewer);
            this.AddButton(NGDialogsRes.Print, delegate
            {
                PrintDialog printDialog = new PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    FlowDocument document = this.BuildBarcodeDocument();
                    document.PageWidth = printDialog.PrintableAreaWidth;
                    document.PageHeight = printDialog.PrintableAreaHeight;
                    document.ColumnWidth = printDialog.PrintableAreaWidth;
                    printDialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, this.Title);
                    this.Close();
                }
            });
            this.AddButton(NGDialogsRes.Button_CANCEL, delegate { this.Close(); });
        }

        /// <summary>
        /// Closes the dialog; false, and it stays open, while a firmware download or a
        /// configuration load runs.
        /// </summary>
        public bool CloseThisDialog()
        {
            if (this._Busy)
            {
                return false;
            }
            this.Close();
            return true;
        }

        /// <summary>
        /// FIND_SCANNER: lists the connected scanners compatible with the flow's configuration and
        /// writes the configuration to the chosen one.
        /// </summary>
        private void ShowFindScanner(FindScannerFlow flow)
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            List<RSMScanner> scanners;
            this.txtMessage.Text = string.Format(NGDialogsRes.FindScannerPrompt, Path.GetFileName(flow.ConfigurationFile));
            if (manager.RSMControl.GetLocalScanners(out scanners) == RSMStatus.OK)
            {
                this.AddScanners(scanners.FindAll(s => manager.RSMScannerCompatibility(s, flow.ScannerObject) == GlobalEnumerations.ConfigurationCompatibilities.COMPATIBLE));
            }
            this.AddButton(NGDialogsRes.Load, delegate
            {
                RSMScanner scanner = this.lstItems.SelectedValue as RSMScanner;
                if (scanner != null)
                {
                    this.RunInBackground(NGDialogsRes.Loading, NGDialogsRes.LoadDone, NGDialogsRes.LoadFailed,
                        delegate { return manager.RSMControl.SetConfiguration(scanner, flow.ScannerObject); });
                }
            });
            this.AddButton(NGDialogsRes.FindScanners, delegate { this.Choose("DSL"); });
        }

        /// <summary>
        /// APPLICATIONMETHODS: one text box per preference; Save writes them back and saves them.
        /// </summary>
        private void ShowPreferences()
        {
            AppResources resources = ApplicationManager.GetManager().Resources;
            Dictionary<string, TextBox> boxes = new Dictionary<string, TextBox>();
            this.txtMessage.Text = NGDialogsRes.Preferences;
            foreach (KeyValuePair<string, string> preference in resources.Preferences)
            {
                StackPanel row = new StackPanel();
                row.Orientation = Orientation.Horizontal;
                row.Margin = new Thickness(0, 0, 0, 4);
                TextBlock name = new TextBlock();
                name.Text = preference.Key;
                name.Width = 180;
                TextBox box = new TextBox();
                box.Text = preference.Value;
                box.Width = 180;
                row.Children.Add(name);
                row.Children.Add(box);
                this.pnlContent.Children.Add(row);
                boxes.Add(preference.Key, box);
            }
            this.AddButton(NGDialogsRes.Button_SAVE, delegate
            {
                foreach (KeyValuePair<string, TextBox> box in boxes)
                {
                    resources.Preferences[box.Key] = box.Value.Text;
                }
                resources.SavePreferences();
                this.Close();
            });
        }

        /// <summary>
        /// Runs work on a background thread; meanwhile the buttons are disabled and the dialog does
        /// not close. Then shows whether it succeeded.
        /// </summary>
        private void RunInBackground(string runningText, string doneText, string failedText, Func<RSMStatus> work)
        {
            this._Busy = true;
            this.pnlButtons.IsEnabled = false;
            this.txtMessage.Text = runningText;
            Thread thread = new Thread(delegate ()
            {
                RSMStatus status = work();
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this._Busy = false;
                    this.pnlButtons.IsEnabled = true;
                    this.txtMessage.Text = status == RSMStatus.OK ? doneText : failedText;
                }));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// One paragraph with the caption and the barcode per entry of _Barcodes.
        /// </summary>
        private FlowDocument BuildBarcodeDocument()
        {
            FlowDocument document = new FlowDocument();
            foreach (KeyValuePair<string, string> barcode in this._Barcodes)
            {
                Image image = new Image();
                image.Source = NGBarcode.Draw(barcode.Key);
                image.Stretch = Stretch.None;
                image.HorizontalAlignment = HorizontalAlignment.Left;
                document.Blocks.Add(new Paragraph(new Run(barcode.Value)));
                document.Blocks.Add(new BlockUIContainer(image));
            }
            return document;
        }

        private void AddScanners(List<RSMScanner> scanners)
        {
            foreach (RSMScanner scanner in scanners)
            {
                this.AddItem(string.Format(NGDialogsRes.ScannerItem, scanner.Model, scanner.SerialNumber, scanner.Firmware), scanner);
            }
        }

        /// <summary>
        /// Adds a choice to the list, showing text; its value is lstItems.SelectedValue. The first
        /// choice is selected.
        /// </summary>
        private void AddItem(string text, object value)
        {
            ListBoxItem item = new ListBoxItem();
            item.Content = text;
            item.Tag = value;
            this.lstItems.Items.Add(item);
            this.lstItems.SelectedIndex = 0;
            this.lstItems.Visibility = Visibility.Visible;
        }

        private void AddButton(string label, RoutedEventHandler click)
        {
            Button button = new Button();
            button.Content = label;
            button.MinWidth = 75;
            button.Margin = new Thickness(6, 0, 0, 0);
            button.Click += click;
            this.pnlButtons.Children.Add(button);
        }

        private void Choose(object value)
        {
            this.ReturnDataObject = value;
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = this._Busy;
        }
        #endregion
    }
}
