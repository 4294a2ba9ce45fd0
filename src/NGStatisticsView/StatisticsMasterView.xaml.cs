using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using NGApplicationManager;
using NGScannerCommunication;
using NGSolutionGlobals;
using NGStatisticsView.Properties;

namespace NGStatisticsView
{
    /// <summary>
    /// Shows the statistics of one scanner or of a statistics file: model, serial number and the
    /// counters of StatSC. A scanner is re-read every few seconds until StopListner.
    /// </summary>
    public partial class StatisticsMasterView : UserControl
    {
        #region Local Variables
        private DispatcherTimer ListenTimer;
        #endregion

        #region Delegates and Events
        public delegate void UpdateStatFileTabNameDelegate(string name);
        public delegate void RefreshRecentFileDelegate();

        /// <summary>
        /// Raised after a save with the saved name, model + "_" + serial number.
        /// </summary>
        public event UpdateStatFileTabNameDelegate StatFileTabNameUpdated;
        public event RefreshRecentFileDelegate RefreshRecentFiles;
        #endregion

        #region Constructors
        public StatisticsMasterView()
        {
            this.StatSC = new StatScanner();
            this.InitializeComponent();
            this.lblModel.Text = NGStatisticsViewRes.Model;
            this.lblSerial.Text = NGStatisticsViewRes.SerialNumber;
            this.btnSave.Content = NGStatisticsViewRes.SaveToPC;
            GridView columns = (GridView)this.lvStatistics.View;
            columns.Columns[0].Header = NGStatisticsViewRes.Statistic;
            columns.Columns[1].Header = NGStatisticsViewRes.Value;
        }
        #endregion

        #region Properties
        public StatScanner StatSC { get; private set; }
        public Guid TabGUID { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Loads a statistics file (ApplicationManager.GetScannerStatistics):
        /// [full path, name without extension, ""]. This ends the wait the tab controller began.
        /// </summary>
        public void LoadDOM(List<string> fileInfo)
        {
            StatScanner sc = this.StatSC;
            ApplicationManager.GetManager().GetScannerStatistics(fileInfo[0], ref sc);
            this.StatSC = sc;
            this.ShowStatistics();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Shows a connected scanner's statistics and holds the scanner for this view
        /// (ApplicationManager.SelectStatsViewScanner; the tab controller releases it). The scanner
        /// is read again every two seconds until StopListner. False, and nothing is shown, when
        /// the scanner does not answer.
        /// </summary>
        public bool LoadDOM(RSMScanner scanner)
        {
            if (ApplicationManager.GetManager().RSMControl.GetStatistics(scanner, this.StatSC) != RSMStatus.OK)
            {
                return false;
            }
            ApplicationManager.GetManager().SelectStatsViewScanner(scanner);
            this.ShowStatistics();
            this.ListenTimer = new DispatcherTimer();
            this.ListenTimer.Interval = TimeSpan.FromSeconds(2);
            this.ListenTimer.Tick += delegate { this.UpdateStatScannerObject(); };
            this.ListenTimer.Start();
            return true;
        }

        public void StopListner()
        {
            if (this.ListenTimer != null)
            {
                this.ListenTimer.Stop();
            }
        }

        /// <summary>
        /// Brings StatSC up to date: reads the scanner's statistics (RSMControl.GetStatistics)
        /// when they come from a scanner. Statistics from a file are left as they are.
        /// </summary>
        public void UpdateStatScannerObject()
        {
            if (this.StatSC.Scanner != null && ApplicationManager.GetManager().RSMControl.GetStatistics(this.StatSC.Scanner, this.StatSC) == RSMStatus.OK)
            {
                this.ShowStatistics();
            }
        }

        /// <summary>
        /// Saves the statistics to Paths.StatisticsPath\&lt;model&gt;_&lt;serial&gt;.sta
        /// (ApplicationManager.SaveScannerStatistics); StatSC.IsSavedToPC tells whether it worked.
        /// After a save raises StatFileTabNameUpdated and RefreshRecentFiles.
        /// </summary>
        public void ucStatistics_SavetoPC()
        {
            string name = this.StatSC.Model + "_" + this.StatSC.SerialNumber;
            this.StatSC.IsSavedToPC = ApplicationManager.GetManager().SaveScannerStatistics(this.StatSC, Path.Combine(Paths.StatisticsPath, name + ".sta"));
            if (this.StatSC.IsSavedToPC)
            {
                if (this.StatFileTabNameUpdated != null)
                {
                    this.StatFileTabNameUpdated(name);
                }
                if (this.RefreshRecentFiles != null)
                {
                    this.RefreshRecentFiles();
                }
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.ucStatistics_SavetoPC();
        }

        /// <summary>
        /// Shows StatSC: the counters are re-read when StatSC is already shown.
        /// </summary>
        private void ShowStatistics()
        {
            this.DataContext = this.StatSC;
            this.lvStatistics.Items.Refresh();
        }
        #endregion
    }
}
