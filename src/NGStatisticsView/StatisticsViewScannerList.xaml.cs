using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGDialogs;
using NGHelp;
using NGSolutionGlobals;
using NGStatisticsView.Properties;

namespace NGStatisticsView
{
    /// <summary>
    /// Lists the connected scanners (RSMControl.GetLocalScanners) and opens the chosen one's
    /// statistics in a StatisticsMasterView, which then replaces the list.
    /// </summary>
    public partial class StatisticsViewScannerList : UserControl
    {
        #region Delegates and Events
        public delegate void UpdateStatTabHeaderDelegate(string name);
        public delegate void RefreshRecentFileDelegate();

        /// <summary>
        /// Raised when a scanner is opened, with model + "_" + serial number.
        /// </summary>
        public event UpdateStatTabHeaderDelegate StatTabNameChanged;
        public event RefreshRecentFileDelegate RefreshRecentFiles;
        #endregion

        #region Constructors
        public StatisticsViewScannerList()
        {
            this.InitializeComponent();
            this.btnOpen.Content = NGStatisticsViewRes.Open;
            GridView columns = (GridView)this.lvScanners.View;
            columns.Columns[0].Header = NGStatisticsViewRes.Model;
            columns.Columns[1].Header = NGStatisticsViewRes.SerialNumber;
            columns.Columns[2].Header = NGStatisticsViewRes.Firmware;

            this.FillScanners();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Holds the opened scanner's StatisticsMasterView as Children[0].
        /// </summary>
        public Grid StatsMasterViewGrid
        {
            get { return this.gridMasterView; }
        }

        public bool StatsScannerOpened { get; private set; }
        public Guid TabGUID { get; set; }
        #endregion

        #region Methods
        private void FillScanners()
        {
            List<RSMScanner> scanners;
            ApplicationManager.GetManager().RSMControl.GetLocalScanners(out scanners);
            this.lvScanners.ItemsSource = scanners;
        }

        /// <summary>
        /// Opens the chosen scanner's statistics. A scanner that no longer answers gives the
        /// NO_SCANNER_FOUND message and the list stays: Yes searches again, Print shows the USB OPOS
        /// barcode and Help the main help, as the tab controller answers that message.
        /// </summary>
        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            RSMScanner scanner = this.lvScanners.SelectedItem as RSMScanner;
            if (scanner == null)
            {
                return;
            }
            StatisticsMasterView view = new StatisticsMasterView();
            view.TabGUID = this.TabGUID;
            view.RefreshRecentFiles += delegate
            {
                if (this.RefreshRecentFiles != null)
                {
                    this.RefreshRecentFiles();
                }
            };
            if (!view.LoadDOM(scanner))
            {
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.NO_SCANNER_FOUND);
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                {
                    this.FillScanners();
                }
                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.PRINT)
                {
                    ConfigPopupDialog printDialog = new ConfigPopupDialog();
                    printDialog.Owner = dialog.Owner;
                    printDialog.SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_PRINT_USB_OPOS, "");
                    printDialog.ShowDialog();
                }
                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.HELP)
                {
                    NGHelpProvider.ShowMainHelpAbout();
                }
                return;
            }
            this.gridMasterView.Children.Add(view);
            this.pnlScanners.Visibility = Visibility.Collapsed;
            this.StatsScannerOpened = true;
            if (this.StatTabNameChanged != null)
            {
                this.StatTabNameChanged(view.StatSC.Model + "_" + view.StatSC.SerialNumber);
            }
        }
        #endregion
    }
}
