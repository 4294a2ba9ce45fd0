using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NGApplicationManager;
using NGCustomControls;
using NGDiscoveredScannerListContent.Properties;
using NGSolutionGlobals;

namespace NGDiscoveredScannerListContent
{
    /// <summary>
    /// The discovered-scanners tab: starts a discovery, lists the scanners it finds, and asks
    /// MainTabController (NGActionRoutedEvent) to open the chosen scanner's configuration or to
    /// read an RS232 scanner; the main window answers UpdateFirmwareRequestedEvent with the
    /// chosen scanner's firmware update.
    /// </summary>
    public partial class DiscoveredScannerList : UserControl
    {
        /// <summary>
        /// Raised, bubbling, by the Update firmware button for SelectedScanner.
        /// </summary>
        public static readonly RoutedEvent UpdateFirmwareRequestedEvent = EventManager.RegisterRoutedEvent(
            "UpdateFirmwareRequested", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DiscoveredScannerList));

        public Guid TabGUID { get; set; }

        public RSMScanner SelectedScanner
        {
            get { return this.ScannerList.SelectedItem as RSMScanner; }
        }

        public DiscoveredScannerList()
        {
            this.InitializeComponent();
            this.ConfigureButton.Content = NGDiscoveredScannerListContentRes.Configure;
            this.UpdateFirmwareButton.Content = NGDiscoveredScannerListContentRes.UpdateFirmware;
            this.ReadRS232Button.Content = NGDiscoveredScannerListContentRes.ReadRS232;
            this.RefreshButton.Content = NGDiscoveredScannerListContentRes.Refresh;
            this.ScannerColumns.Columns[0].Header = NGDiscoveredScannerListContentRes.Model;
            this.ScannerColumns.Columns[1].Header = NGDiscoveredScannerListContentRes.SerialNumber;
            this.ScannerColumns.Columns[2].Header = NGDiscoveredScannerListContentRes.Firmware;
            this.ScannerColumns.Columns[3].Header = NGDiscoveredScannerListContentRes.ConfigName;
            ApplicationManager.GetManager().DSL.DiscoveryCompleted += new EventHandler(this.DSL_DiscoveryCompleted);
            ApplicationManager.GetManager().DSL.StartDiscovery();
        }

        #region Discovery
        /// <summary>
        /// Raised possibly off the UI thread; the list is filled on it, which ends the wait that
        /// opening the tab began.
        /// </summary>
        private void DSL_DiscoveryCompleted(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                this.ScannerList.ItemsSource = new List<RSMScanner>(ApplicationManager.GetManager().DSL.DiscoveredScanners);
                Mouse.OverrideCursor = null;
            }));
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            this.ScannerList.ItemsSource = null;
            ApplicationManager.GetManager().DSL.StartDiscovery();
        }

        /// <summary>
        /// Aborts every running operation; true when all have stopped.
        /// </summary>
        public bool AbortAll(bool exitingApplication)
        {
            bool stopped = ApplicationManager.GetManager().DSL.Abort(exitingApplication);
            if (stopped)
            {
                this.RemoveDSLHandlers();
            }
            return stopped;
        }

        public void RemoveDSLHandlers()
        {
            ApplicationManager.GetManager().DSL.DiscoveryCompleted -= new EventHandler(this.DSL_DiscoveryCompleted);
        }
        #endregion

        #region Actions
        private void ConfigureButton_Click(object sender, RoutedEventArgs e)
        {
            RSMScanner scanner = this.ScannerList.SelectedItem as RSMScanner;
            if (scanner != null)
            {
                NGGlobalActionsRoutedEvents.RaiseAction(this, GlobalEnumerations.GlobalActions.DISCOVERED_CONFIG, scanner);
            }
        }

        private void UpdateFirmwareButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedScanner != null)
            {
                this.RaiseEvent(new RoutedEventArgs(UpdateFirmwareRequestedEvent, this));
            }
        }

        private void ReadRS232Button_Click(object sender, RoutedEventArgs e)
        {
            NGGlobalActionsRoutedEvents.RaiseAction(this, GlobalEnumerations.GlobalActions.DSL_GET_PARAMETERS, null);
        }
        #endregion
    }
}
