using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using NGApplicationManager;
using NGDataView.Properties;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGDataView
{
    /// <summary>
    /// Shows the data the attached scanners scan. The user picks scanners from the connected ones;
    /// a timer reads what each picked scanner has scanned and appends one row per item.
    /// </summary>
    public partial class DataViewMain : UserControl
    {
        #region Local Variables
        private readonly DispatcherTimer _Timer = new DispatcherTimer();
        /// <summary>
        /// One row per scanned item: time, scanner model and serial number, data, tab-separated.
        /// </summary>
        private readonly ObservableCollection<string> _Rows = new ObservableCollection<string>();
        private bool _Unsaved;
        #endregion

        public Guid TabGUID { get; set; }

        public DataViewMain()
        {
            this.InitializeComponent();
            this.RefreshButton.Content = NGDataViewRes.Refresh;
            this.ScannerColumns.Columns[0].Header = NGDataViewRes.Model;
            this.ScannerColumns.Columns[1].Header = NGDataViewRes.SerialNumber;
            this.DataList.ItemsSource = this._Rows;
            this.RefreshScanners();
            this._Timer.Interval = TimeSpan.FromMilliseconds(500);
            this._Timer.Tick += new EventHandler(this.Timer_Tick);
            this._Timer.Start();
        }

        #region Scanners
        /// <summary>
        /// Lists the connected scanners anew; the ones picked before are released first.
        /// </summary>
        private void RefreshScanners()
        {
            List<RSMScanner> scanners;
            this.ScannerList.UnselectAll();
            ApplicationManager.GetManager().RSMControl.GetLocalScanners(out scanners);
            this.ScannerList.ItemsSource = scanners;
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshScanners();
        }

        private void ScannerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (RSMScanner scanner in e.AddedItems)
            {
                ApplicationManager.GetManager().SelectDataViewScanner(scanner, true);
            }
            foreach (RSMScanner scanner in e.RemovedItems)
            {
                ApplicationManager.GetManager().SelectDataViewScanner(scanner, false);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            foreach (RSMScanner scanner in this.ScannerList.SelectedItems)
            {
                List<string> data;
                if (ApplicationManager.GetManager().RSMControl.ReadScanData(scanner, out data) == RSMStatus.OK)
                {
                    foreach (string item in data)
                    {
                        this._Rows.Add(DateTime.Now.ToString("HH:mm:ss") + "\t" + scanner.Model + " " + scanner.SerialNumber + "\t" + item);
                        this._Unsaved = true;
                    }
                }
            }
            if (this._Rows.Count > 0)
            {
                this.DataList.ScrollIntoView(this._Rows[this._Rows.Count - 1]);
            }
        }
        #endregion

        #region Session
        /// <summary>
        /// Asks to save unsaved rows. Yes saves them to a text file, No discards them: both return
        /// false, so the program may close. Cancel, or cancelling the file dialog, returns true.
        /// </summary>
        public bool PromptSaveData()
        {
            if (!this._Unsaved)
            {
                return false;
            }
            Window owner = ApplicationManager.GetManager().MainWindowObject as Window;
            MessageBoxResult answer = MessageBox.Show(owner, NGDataViewRes.SaveData_Message, NGDataViewRes.SaveData_Caption,
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (answer == MessageBoxResult.Yes)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = NGDataViewRes.DataFileFilter;
                if (dialog.ShowDialog(owner) != true)
                {
                    return true;
                }
                File.WriteAllLines(dialog.FileName, this._Rows);
                this._Unsaved = false;
                return false;
            }
            return answer == MessageBoxResult.Cancel;
        }

        /// <summary>
        /// Stops reading and releases the picked scanners.
        /// </summary>
        public void TerminateSession()
        {
            this._Timer.Stop();
            this.ScannerList.UnselectAll();
        }
        #endregion
    }
}
