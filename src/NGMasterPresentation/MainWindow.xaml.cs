using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using NGApplicationManager;
using NGDiscoveredScannerListContent;
using NGSolutionGlobals;

namespace NGMasterPresenation
{
    /// <summary>
    /// The main window: holds MainTabController, answers its events, offers the staging package and
    /// data formatting library commands that no Start tab action reaches and help for the selected
    /// tab, updates the firmware of the scanner chosen in the discovered-scanners tab, and starts the
    /// update check.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Local Variables
        private MainTabController ucTabController = new MainTabController();
        #endregion

        #region Methods
        public MainWindow()
        {
            InitializeComponent();
            this.pnlMain.Children.Add(this.ucTabController);
            this.Title = Properties.NGMasterPresentationRes.MainWindowTitle;
            this.mnuStaging.Header = Properties.NGMasterPresentationRes.StagingPackages_Menu;
            this.mnuNewStaging.Header = Properties.NGMasterPresentationRes.NewStagingPackage_Menu;
            this.mnuOpenStaging.Header = Properties.NGMasterPresentationRes.OpenStagingPackage_Menu;
            this.mnuImportStaging.Header = Properties.NGMasterPresentationRes.ImportStagingPackage_Menu;
            this.mnuDataFormatting.Header = Properties.NGMasterPresentationRes.DataFormattingLibrary_Menu;
            this.mnuHelp.Header = Properties.NGMasterPresentationRes.Help_Menu;
            ApplicationManager.GetManager().MainWindowObject = this;

            this.ucTabController.CloseApplicationCalled += new MainTabController.CloseApplicationCalledDelegate(this.Close);
            this.ucTabController.FocusMainWindow += new MainTabController.FocusMainWindowDelegate(this.TabController_FocusMainWindow);
            this.ucTabController.ImportPluginFile += new MainTabController.ImportPluginFileDelgate(this.TabController_ImportPluginFile);
            this.ucTabController.RestartUpdateCheck += new MainTabController.RestartUpdateCheckDelegate(this.TabController_RestartUpdateCheck);
            this.AddHandler(DiscoveredScannerList.UpdateFirmwareRequestedEvent, new RoutedEventHandler(this.DiscoveredScannerList_UpdateFirmwareRequested));

            this.ucTabController.SetC4UBinder(ApplicationManager.GetManager().GetCheckForUpdatesInfo());
            // Updates downloaded before and not yet put in place wait for a restart.
            if (Directory.GetDirectories(Paths.UpdatesPath).Any(folder => Directory.GetFiles(folder).Length > 0))
            {
                this.ucTabController.SetPendingUpdatesMessage();
            }
            else if (ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/preferences/preference[@name='AutoCheckForUpdates']") == "true")
            {
                this.TabController_RestartUpdateCheck();
            }
            else
            {
                this.ucTabController.AutoC4UDisabled();
            }
        }

        /// <summary>
        /// The window closes only when MainTabController agrees (it may ask to save open tabs); a
        /// restart asked for with the downloaded updates is done only then.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!this.ucTabController.CloseApplication())
            {
                e.Cancel = true;
                ApplicationManager.GetManager().EndApplicationClose(false);
                return;
            }
            this.ucTabController.ReleasePluginConfigListeners();
            ApplicationManager.GetManager().EndApplicationClose(true);
        }

        /// <summary>
        /// Hands the files to NGEvents, which opens each by its extension, once MainTabController has
        /// loaded: its Loaded builds the data view, whose tab and help entry come first.
        /// </summary>
        public void OpenFilesWhenLoaded(string[] files)
        {
            RoutedEventHandler open = null;
            open = delegate
            {
                this.ucTabController.Loaded -= open;
                foreach (string file in files)
                {
                    NGEvents.GetManager().OpenFile(file);
                }
            };
            this.ucTabController.Loaded += open;
        }

        private void TabController_FocusMainWindow()
        {
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }
            this.Activate();
        }

        private void TabController_ImportPluginFile(string filename)
        {
            if (ApplicationManager.GetManager().ImportPluginFile(filename) != GlobalEnumerations.IOReturnCodes.SUCCESS)
            {
                MessageBox.Show(Properties.NGMasterPresentationRes.PluginValidationEr_Message);
            }
        }

        /// <summary>
        /// Starts an update check that downloads what is newer.
        /// </summary>
        private void TabController_RestartUpdateCheck()
        {
            this.ucTabController.StartCheckForUpdates(ApplicationManager.GetManager().GetCheckForUpdatesInfo());
        }

        /// <summary>
        /// Updates the firmware of the scanner chosen in the discovered-scanners tab. A scanner that
        /// no plugin serves goes with its unavailable LatestPlugIn, which UpdateFirmware refuses.
        /// </summary>
        private void DiscoveredScannerList_UpdateFirmwareRequested(object sender, RoutedEventArgs e)
        {
            RSMScanner scanner = ((DiscoveredScannerList)e.OriginalSource).SelectedScanner;
            this.ucTabController.UpdateFirmware(scanner, ApplicationManager.GetManager().GetSupportedPlugin(scanner) ?? scanner.LatestPlugIn);
        }

        private void NewStaging_Click(object sender, RoutedEventArgs e)
        {
            this.ucTabController.CreateNewStagingFlashDrivePackage();
        }

        private void OpenStaging_Click(object sender, RoutedEventArgs e)
        {
            this.ucTabController.OpenStagingFlashDrivePackage();
        }

        private void ImportStaging_Click(object sender, RoutedEventArgs e)
        {
            this.ucTabController.ImportStagingFlashDrivePackage();
        }

        private void DataFormatting_Click(object sender, RoutedEventArgs e)
        {
            this.ucTabController.OpenDataFormattingLibrary();
        }

        /// <summary>
        /// Help for the selected tab.
        /// </summary>
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            this.ucTabController.HelpStartTab();
        }
        #endregion
    }
}
