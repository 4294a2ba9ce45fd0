/*
 * Hosts the main tab strip. The Start tab sits at index 0 and a Data View tab is created once at
 * index 1. Configuration, SMS package, staging package, statistics, rule library and
 * discovered-scanner tabs are built on demand, up to a limit of 20 in TabCount. Menu and tile
 * actions arrive as bubbling NG action routed events, and file clicks arrive from the shared
 * NGEvents manager; both lead to open, load, print, firmware and C4U flows, and most of these
 * reserve a TabCount slot, build the tab through the dispatcher and give the slot back when
 * validation fails. The tab control items, the drop-down TabMenuItemListView entries and
 * NGHelpProvider's tab screens are matched by index, and every tab removal takes the same position
 * from all three. Each tab's content is a stretch Grid whose first child is the view, and the
 * close paths choose their save prompts from that child's full type name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using NGSolutionGlobals;
using NGApplicationManager;
using NGConfigTabContent;
using NGDataView;
using NGSMSView;
using NGScannerCommunication;
using NGDiscoveredScannerListContent;
using NGCustomControls;
using NGDialogs;
using NGHelp;
using NGStatisticsView;
using NGStagingFlashDriveView;
using NGCheckForUpdates;

namespace NGMasterPresenation
{
    /// <summary>
    /// Interaction logic for ucMainTabController.xaml
    /// </summary>
    public partial class MainTabController : UserControl
    {

        #region Local Variables
        /// <summary>
        /// Storage type chosen in the statistics import popup. It is kept in a field so that the
        /// import dialog's folder-browser callback, or a re-choose after an empty folder, can
        /// reopen the same COMPUTER or FLASH_DRIVE flow without asking again.
        /// </summary>
        private NGSolutionGlobals.GlobalEnumerations.StagingStorageType SelectedType;
        /// <summary>
        /// Menu button found in the scroll viewer template by SetVisibilityBinderForMenu.
        /// MenuButton_IsVisibleChanged enables or disables the two scroll arrows from this button's
        /// visibility.
        /// </summary>
        private Button MenuButton;

        /// <summary>
        /// Named parts of the tab control template, ScrollPanel and ItemsPanel. They stay null
        /// until SetVisibilityBinderForMenu has run after the template is applied, and every use of
        /// the stack panel checks for null first. PageRight and BringIntoView on them move the tab
        /// strip so that a new or chosen tab is visible.
        /// </summary>
        private ScrollViewer _ScrollViewer;
        private StackPanel _ScrollStackPanel;
        /// <summary>
        /// Left and right repeat buttons from the scroll viewer template.
        /// MenuButton_IsVisibleChanged enables both together or disables both together.
        /// </summary>
        private System.Windows.Controls.Primitives.RepeatButton MoveLeft;
        private System.Windows.Controls.Primitives.RepeatButton MoveRight;

        /// <summary>
        /// Index of the tab that was selected before the current selection change.
        /// ucNGCustomTabControl_SelectionChanged uses it to restyle the header of the tab being
        /// left and the header of the tab after it, then stores the new index here.
        /// </summary>
        private int LastSelectedItem = 0;
        /// <summary>
        /// Guards MainTabController_Loaded. WPF can raise Loaded more than once for the same
        /// control, and this flag lets the Data View tab be created only on the first load.
        /// </summary>
        private bool _IsLoaded = false;
        /// <summary>
        /// One-shot flag set by C4UReleaseNotes. The next BuildNewConfigTab(string) opens its
        /// configuration on the RELEASENOTES screen and clears the flag, so later configurations
        /// open normally.
        /// </summary>
        private bool IsC4UFlow = false;
        /// <summary>
        /// Each of these two fields is set only while the config-load dialog or the firmware dialog
        /// is open, and is reset to null afterwards. CloseApplication asks an open one to close and
        /// gives up the exit when CloseThisDialog returns false.
        /// </summary>
        private ConfigPopupDialog DialogShowingConfigLoad;
        private ConfigPopupDialog DialogShowingFirmware;
        /// <summary>
        /// Update process created by SetC4UBinder or StartCheckForUpdates and bound to the Start
        /// tab. It is null until one of them runs, and the C4U handlers that call into it check for
        /// null first.
        /// </summary>
        private CheckForUpdatesBackgroundProcess CheckForUpdatesDataBINDER;
        /// <summary>
        /// Import dialogs created together with the control so that IsActive can be read before any
        /// import has run. Each import replaces the dialog with a new one. The next statistics
        /// import closes a statistics dialog that is still active, and the next staging import or
        /// AdjustTab closes a staging dialog that is still active.
        /// </summary>
        ConfigPopupDialog DialogShowingForImport = new ConfigPopupDialog();
        ConfigPopupDialog DialogShowingForStagingImport = new ConfigPopupDialog();

        /// <summary>
        /// Header text of the configuration or statistics tab being built. The builders share this
        /// field, so it always holds the name chosen by the most recent build.
        /// </summary>
        string _ConfigurationName = string.Empty;
        /// <summary>
        /// Counters appended to untitled names, one per tab kind. Each is post-incremented: the
        /// first blank configuration gets the Untitled text followed by 1, and the counter then
        /// holds 2 for the next one.
        /// </summary>
        private int ConfigTabCounter = 1;
        private int SMSTabCounter = 1;
        private int StatisticsTabCounter = 1;
        private int StagingTabCounter = 1;
        /// <summary>
        /// Name of the SMS or staging package tab being built. It holds null after a package fails
        /// validation.
        /// </summary>
        string _PackageName = string.Empty;
        /// <summary>
        /// Backing field of TabCount. It starts at 1 before any tab besides Start exists, and a new
        /// tab is allowed only while the count is below 20, so at most 19 slots can be reserved on
        /// top of the starting 1.
        /// </summary>
        private int _TotalTabCount = 1;
        #endregion
        #region Events
        /// <summary>
        /// Delegate types for the events this control raises to its host window.
        /// </summary>
        public delegate void FocusMainWindowDelegate();
        public delegate void CloseApplicationCalledDelegate();
        public delegate void ThrowStatusMessageDelgate(string Message);
        public delegate void ImportPluginFileDelgate(string filename);
        public delegate void RestartUpdateCheckDelegate();

        /// <summary>
        /// Private delegate types that carry a typed method and its single argument into
        /// Dispatcher.Invoke or Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void OnCreateDataViewDelegate(string arg);
        private delegate void OnFileOpenDelegate(string arg);
        private delegate void OnFileOpenErrorDelegate(string arg);
        private delegate void OnGetRSMScannerDelegate(RSMScanner arg);
        private delegate void OnImportPluginDelegate(string arg);
        private delegate void OnImportRules(string arg);
        private delegate void OnInvalidFileDelegate(string arg);
        private delegate void OnLoadTabDelegate(NGCustomCloseTabPage arg);
        private delegate void OnNewConfigurationDelegate(string arg);
        private delegate void OnNewSMSPackageDelegate(string arg);
        private delegate void OnShowMaxTabError();
        private delegate void OnStatFileOpenDelegate(List<string> arg);
        private delegate void OnStatisticsOpenDelegate(string arg);

        /// <summary>
        /// The constructor gives CloseApplicationCalled and ThrowStatusMessage empty handlers, so
        /// those two can be raised without a null check. The other three events get no handler
        /// here, and their subscribers come from outside this control.
        /// </summary>
        public event CloseApplicationCalledDelegate CloseApplicationCalled;
        public event ThrowStatusMessageDelgate ThrowStatusMessage;
        public event ImportPluginFileDelgate ImportPluginFile;
        public event RestartUpdateCheckDelegate RestartUpdateCheck;
        public event FocusMainWindowDelegate FocusMainWindow;
        #endregion
        #region Methods
        /// <summary>
        /// Builds the control. InitializeComponent comes first, then the handler hookup, then the
        /// Start drop-down entry at menu index 0 so that later menu entries line up with tab
        /// indexes, and last the routed tab-close handler.
        /// </summary>
        public MainTabController()
        {
            // Creates the named elements, such as ucNGCustomTabControl, TabMenuItemListView and
            // txtStart, that the calls below use.
            InitializeComponent();
            GenerateEventHandlers();
            this.ThrowStatusMessage += delegate(string Message)
            {
                //Placeholder Method to avoid Null Exceptions
            };
            this.CloseApplicationCalled += delegate()
            {
                //Placeholder Method to avoid Null Exceptions
            };
            // Adds the drop-down entry for the Start tab. This puts menu index 0 next to tab index
            // 0, and every later CreateSelectionMenu call then appends at the index of the tab
            // added just before it.
            AddStartToMenu();
            // Tabs ask to be closed through TabConfig.TabCloseRequestedEvent. Handling it on this
            // control lets TabConfig_Closing find the tab by the GUID text carried in
            // OriginalSource.
            this.AddHandler(TabConfig.TabCloseRequestedEvent, new RoutedEventHandler(this.TabConfig_Closing));
        }

        #region Events
        /// <summary>
        /// Hooks this control to the shared managers: the plugin config listeners, its own Loaded
        /// event, the bubbling NG action routed event, file clicks from NGEvents, and
        /// file-corruption errors. ReleasePluginConfigListeners undoes the corruption hook and
        /// stops the listeners.
        /// </summary>
        private void GenerateEventHandlers()
        {
            // Starts the plugin config listeners on the application manager.
            // ReleasePluginConfigListeners stops them again.
            ApplicationManager.GetManager().InitPluginConfigListerners();
            this.Loaded += new RoutedEventHandler(this.MainTabController_Loaded);
            // Actions raised by child elements bubble up to OnGlobalActionSelected. Actions this
            // control raises itself through RaiseNGActionRoutedEvent reach the same handler.
            this.AddHandler(NGGlobalActionsRoutedEvents.NGActionRoutedEvent, new RoutedEventHandler(this.OnGlobalActionSelected));
            // File clicks come from the NGEvents manager singleton rather than from this control's
            // element tree, so they can arrive while any tab is selected.
            NGApplicationManager.NGEvents.GetManager().FileClickedEvent += new EventHandler<FileClickedEventArgs>(MainTabController_FileClickedEvent);
            ApplicationManager.GetManager().FileCorruptionErrorRaised += new EventHandler(TabConfig_FileCorruptionErrorRaised);
        }

        /// <summary>
        /// Shows the corruption dialog each time the application manager raises
        /// FileCorruptionErrorRaised.
        /// </summary>
        private void TabConfig_FileCorruptionErrorRaised(object sender, EventArgs e)
        {
            ShowApplicationFileCorruption();
        }

        /// <summary>
        /// This event gets called , when the user control is first loaded
        /// The method creates a new generic data view at position 1 after the Start Tab. 
        /// </summary>
        /// <param name="sender">MainTabController Instance </param>
        /// <param name="e">The Event Arguments for EventHandler , not used here </param>
        private void MainTabController_Loaded(object sender, RoutedEventArgs e)
        {
            if (_IsLoaded == false)
            {
                // The Data View is built synchronously here, on the first load, so it lands at
                // index 1. CloseApplication checks it at that index after the other tabs are gone.
                CreateDataViewTab();
                _IsLoaded = true;
            }
        }
        /// <summary>
        /// Opens a file handed to the program, choosing the view from e.Type. Each branch that
        /// builds a tab first checks and reserves a TabCount slot, and the build method gives the
        /// slot back when the file turns out to be invalid. An exception from any branch resets the
        /// cursor and shows its message in a message box.
        /// </summary>
        private void MainTabController_FileClickedEvent(object sender, FileClickedEventArgs e)
        {
            try
            {
                // Focusing the main window is queued at Send priority, so it runs ahead of the
                // SystemIdle builds queued or invoked below.
                Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)delegate()
                {
                    if (FocusMainWindow != null)
                    {
                        FocusMainWindow();
                    }
                }, null);
                // Each file type has its own case; a type without a case does nothing.
                switch (e.Type)
                {
                    case GlobalEnumerations.FileTypes.CONFIGURATION:
                        // A CONFIGURATION file that was not found shows the load-failed dialog
                        // with the file's short name, and no slot is reserved.
                        if (e.IOCode.Equals(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND))
                        {
                            Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                          new OnFileOpenErrorDelegate(ShowInvalidConfiguratinError), e.Filename);
                        }
                        else
                        {
                            // A new tab is allowed while TabCount is 19 or less. At 19 the
                            // increment makes 20, and the next request gets the max-tab dialog.
                            if (TabCount < 20)
                            {
                                TabCount++;
                                // Invoke returns only after the build has run, so
                                // SetVisibilityBinderForMenu runs once the new tab is in the
                                // control.
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                  new OnFileOpenDelegate(BuildNewConfigTab), e.Filename);   // load a Config
                                SetVisibilityBinderForMenu();
                            }
                            else
                            {
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                  new OnShowMaxTabError(ShowMaxTabError));
                            }
                        }
                        break;
                    // A plugin file that exists is handed on through the ImportPluginFile event on
                    // the dispatcher; a missing one gets a message box with the plugin validation
                    // text.
                    case GlobalEnumerations.FileTypes.PLUGIN:
                        if (!e.IOCode.Equals(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND))
                        {
                            Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                 new OnImportPluginDelegate(this.ImportPluginFile), e.Filename);
                        }
                        else
                        { MessageBox.Show(Properties.NGMasterPresentationRes.PluginValidationEr_Message); }
                        break;
                    // Both rule file types go through ImportRules, which reports either a
                    // duplicate rule name or a completed import.
                    case GlobalEnumerations.FileTypes.DELETED_RULE:
                        Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnImportRules(ImportRules), e.Filename);  // import rules and return to discovery
                        break;
                    case GlobalEnumerations.FileTypes.SELECTED_RULE:
                        Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnImportRules(ImportRules), e.Filename);  // import rules and return to discovery
                        break;
                    // A file of unknown type shows the invalid-file-type dialog with the name as
                    // given.
                    case GlobalEnumerations.FileTypes.INVALID:
                        Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                              new OnInvalidFileDelegate(ShowInvalidFileError), e.Filename);
                        break;
                    // A missing SMS package shows the SMS load-failed dialog with its short name.
                    case GlobalEnumerations.FileTypes.SMS:
                        if (e.IOCode.Equals(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND))
                        {
                            Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                        new OnFileOpenErrorDelegate(ShowInvalidSMSError), e.Filename);
                        }
                        else
                        {
                            if (TabCount < 20)
                            {
                                TabCount++;
                                // The SMS build is queued with BeginInvoke, so
                                // SetVisibilityBinderForMenu on the next line runs before this tab
                                // exists.
                                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                                        new OnFileOpenDelegate(BuildNewSMSPackageTab), e.Filename);
                                SetVisibilityBinderForMenu();
                            }
                            else
                            {
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                  new OnShowMaxTabError(ShowMaxTabError));
                            }
                        }
                        break;
                    // Statistics files skip the not-found check. The three-item list holds the
                    // full path, the name without extension, and an empty string. Example:
                    // C:\Stats\run1.dat gives C:\Stats\run1.dat, run1 and an empty string, and the
                    // tab header becomes the Statistics text, a space, and run1.
                    case GlobalEnumerations.FileTypes.STATDATA:
                        if (TabCount < 20)
                        {
                            TabCount++;
                            List<string> FilenameList = new List<string>();
                            string Fullfilename = e.Filename;
                            string Shortfilename = Path.GetFileNameWithoutExtension(e.Filename);
                            FilenameList.Add(Fullfilename);
                            FilenameList.Add(Shortfilename);
                            FilenameList.Add("");

                            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                                     new OnStatFileOpenDelegate(BuildNewStatisticsTabFromFile), FilenameList);
                            SetVisibilityBinderForMenu();
                        }
                        else
                        {
                            // At the limit the max-tab dialog is shown directly here rather than
                            // through the dispatcher.
                            ShowMaxTabError();
                        }
                        break;
                    // ADC files take the same path as CONFIGURATION files: a not-found error, the
                    // limit check, or a synchronous configuration tab build.
                    case GlobalEnumerations.FileTypes.ADC:
                        if (e.IOCode.Equals(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND))
                        {
                            Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                          new OnFileOpenErrorDelegate(ShowInvalidConfiguratinError), e.Filename);
                        }
                        else
                        {
                            if (TabCount < 20)
                            {
                                TabCount++;
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                  new OnFileOpenDelegate(BuildNewConfigTab), e.Filename);   // load a Config
                                SetVisibilityBinderForMenu();
                            }
                            else
                            {
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                  new OnShowMaxTabError(ShowMaxTabError));
                            }
                        }
                        break;
                    // SFDSMS files open as staging flash drive package tabs. A missing one shows
                    // the staging load-failed dialog with its short name.
                    case GlobalEnumerations.FileTypes.SFDSMS:
                        if (e.IOCode.Equals(GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND))
                        {
                            Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                        new OnFileOpenErrorDelegate(ShowInvalidSFDError), e.Filename);
                        }
                        else
                        {
                            if (TabCount < 20)
                            {
                                TabCount++;
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                        new OnFileOpenDelegate(BuildNewStagingFlashDrivePackageTab), e.Filename);
                                SetVisibilityBinderForMenu();
                            }
                            else
                            {
                                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                                  new OnShowMaxTabError(ShowMaxTabError));
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // A build may have set a wait cursor before it failed, so the cursor goes back to
                // the arrow before the message box.
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the invalid-file-type dialog for filename, owned by the main window.
        /// </summary>
        private void ShowInvalidFileError(string filename)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.INVALID_FILE_TYPE_SELECTED, filename);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// This method detects the main menu item click event
        /// The event handler is assigned to the listviewbox border for bubbled event handling.
        /// This method determines what action and if the action has associated data . 
        /// if there is any data then that object is passed as an object . The object is recast into the proper object in the switch statement.
        /// </summary>
        /// <param name="sender">The Object that Raised the event </param>
        /// <param name="args">The Routed event Args From the Routed Event</param>
        private void OnGlobalActionSelected(object sender, RoutedEventArgs args)
        {
            // Events whose arguments are not NGGlobalActionsRoutedEventArgs are ignored, and so is
            // any action without a case below.
            NGGlobalActionsRoutedEventArgs NGArgs = args as NGGlobalActionsRoutedEventArgs;
            if (NGArgs != null)
            {
                switch (NGArgs.ConfigMenuAction)
                {
                    case GlobalEnumerations.GlobalActions.NEW_CONFIG:
                        CreateNewConfiguration();
                        break;
                    case GlobalEnumerations.GlobalActions.OPEN_CONFIG:
                        OpenConfigurationFile();
                        break;
                    // Recent-file actions carry the selected FileItem in DataObject, and it is
                    // passed on as a FileItem.
                    case GlobalEnumerations.GlobalActions.OPEN_RECENT_CONFIG:
                        OpenRecentConfiguration(NGArgs.DataObject as FileItem);
                        break;
                    case GlobalEnumerations.GlobalActions.OPEN_RECENT_STAGING_PACKAGE:
                        OpenRecentStagingPackage(NGArgs.DataObject as FileItem);
                        break;
                    case GlobalEnumerations.GlobalActions.OPEN_RECENT_SMS_PACKAGE:
                        OpenRecentSMS(NGArgs.DataObject as FileItem);
                        break;
                    case GlobalEnumerations.GlobalActions.OPEN_RECENT_STAT:
                        OpenRecentSTAT(NGArgs.DataObject as FileItem);
                        break;
                    // Reads configurations from connected scanners, or defers to the
                    // discovered-scanner tab when it is open.
                    case GlobalEnumerations.GlobalActions.MODIFY_CONNECTED_SCANNERS:
                        ModifyConnectedScanners();
                        break;
                    case GlobalEnumerations.GlobalActions.USE_PNP_PARAMETERS:
                        GetParametersSPCI();
                        break;
                    case GlobalEnumerations.GlobalActions.LOAD_CONFIG:
                        LoadConfiguration();
                        break;
                    case GlobalEnumerations.GlobalActions.PRINT_BARCODES:
                        PrintBarcodes();
                        break;
                    // Opens or selects the discovered-scanner tab in SEARCH mode, which skips the
                    // connect-Bluetooth prompt shown in NONE mode.
                    case GlobalEnumerations.GlobalActions.DSL_ACTIVATE_SERVICE:
                        ViewUSBScanners(String.Empty, NGSolutionGlobals.GlobalEnumerations.FindScannerMode.SEARCH);
                        break;
                    case GlobalEnumerations.GlobalActions.DSL_GET_PARAMETERS:
                        ViewRS232Scanner();  // this is a subset of the DSL view
                        break;
                    case GlobalEnumerations.GlobalActions.DATAFORMATTING_ADD_RULE:
                        ModifyRuleLibrary();
                        break;
                    case GlobalEnumerations.GlobalActions.FIRMWARE_UPGROAD:
                        FindScannersforFWUpdate();
                        break;
                    case GlobalEnumerations.GlobalActions.IMPORT_PLUGIN:
                        ImportPlugin();
                        break;
                    // DISCOVERED_CONFIG carries an RSMScanner in DataObject and opens its
                    // configuration straight away, without the Bluetooth master-to-slave lookup
                    // done by the two-argument GetRSMScanner.
                    case GlobalEnumerations.GlobalActions.DISCOVERED_CONFIG:
                        GetRSMScanner(NGArgs.DataObject as RSMScanner);
                        break;
                    case GlobalEnumerations.GlobalActions.HELP_ITEM:
                        HelpStartTab();
                        break;
                    case GlobalEnumerations.GlobalActions.EXIT:
                        QuitApplication();
                        break;
                    case GlobalEnumerations.GlobalActions.NEW_SMSPACKAGE:
                        this.CreateNewSMSPackage();
                        break;
                    case GlobalEnumerations.GlobalActions.OPEN_SMSPACKAGE:
                        this.OpenSMSPackage();
                        break;
                    case GlobalEnumerations.GlobalActions.NEW_STATISTICS:
                        this.OpenStatistics();
                        break;
                    case GlobalEnumerations.GlobalActions.OPEN_STATISTICS:
                        this.OpenStatisticsFromFile();
                        break;
                    // The C4U actions go to the update process held in CheckForUpdatesDataBINDER
                    // or to their dialogs.
                    case GlobalEnumerations.GlobalActions.C4U_Continue:
                        this.C4UContinue();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_ViewReleaseNotesForRequiredComponants:
                        this.C4UNetRequirements();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_RestartCheckForUpdates:
                        this.C4URestart();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_RetryCheckForUpdates:
                        this.C4URetry();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_ViewUpdateHistoryReport:
                        this.C4UUpdateHistoryReport();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_OpenSelectedPreferences:
                        this.C4UOpenPreferences();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_CheckForUpdates:
                        this.C4UCheckForUpdates();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_ShowSupportedModels:
                        this.C4UShowSupportedModels();
                        break;
                    case GlobalEnumerations.GlobalActions.C4U_ViewReleaseNotes:
                        this.C4UReleaseNotes();
                        break;
                }
            }
        }

        /// <summary>
        /// Cleans Up the Plugin Listeners
        /// </summary>
        public void ReleasePluginConfigListeners()
        {
            // Detaches this control from the manager events hooked in GenerateEventHandlers. Any
            // exception raised while doing so is ignored.
            try
            {
                //unsubscribe from the configuration file corruption error event handler
                ApplicationManager.GetManager().FileCorruptionErrorRaised -= new EventHandler(TabConfig_FileCorruptionErrorRaised);
                // Stops the listeners started by InitPluginConfigListerners in
                // GenerateEventHandlers.
                ApplicationManager.GetManager().ReleasePluginConfigListeners();
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// This method closes the application 
        /// It first loops through all the existing tabs and determines what action to take 
        /// The loop checks to see if there are unsaved or unapplied changes , if there is then it asks the user what to do 
        /// If the user does not want to lose the changes , then the method returns false , otherwise it completes the loop and closes the 
        /// </summary>
        /// <returns>bool value of whether the method completed successfuly or not</returns>
        public bool CloseApplication()
        {
            // Configuration tabs are asked about with the application-close wording here, while
            // TabConfig_Closing uses the single-tab wording.
            NGSolutionGlobals.GlobalEnumerations.MessageDialogType msgType = GlobalEnumerations.MessageDialogType.CONFIRM_APPLICATION_CLOSE;
            // Tabs 0 and 1, Start and Data View, are never removed in the loop. The loop always
            // examines index 2, because each removal moves the next tab into that position.
            // Example: with items 0 to 4, three removals at index 2 leave two items and the loop
            // ends.
            int StartItem = 2;
            NGCustomCloseTabPage obj;

            // Update work is cancelled first, even when the exit is later called off by a dialog
            // or a user answer.
            CancelC4U();
            

            //If we're running a firmware update , then we really shouldn't exit until its completed or cancelled
            if (DialogShowingFirmware != null)
            { if (DialogShowingFirmware.CloseThisDialog() == false) return false; }

            // An open config-load dialog also gets the chance to refuse; a refusal returns false
            // with every tab still open.
            if (DialogShowingConfigLoad != null)
            { if (DialogShowingConfigLoad.CloseThisDialog() == false) return false; }

            try
            {
                // Each pass either removes the tab at index 2, returns false to stop the exit, or
                // continues to look at index 2 again.
                while (ucNGCustomTabControl.Items.Count > StartItem)
                {

                    obj = ucNGCustomTabControl.Items[StartItem] as NGCustomControls.NGCustomCloseTabPage;
                    if (obj != null)
                    {
                        // The view is identified by the full type name of the first child of the
                        // tab's content grid, and each branch below handles one view type.
                        if (((obj.Content as Grid).Children[0]).GetType().ToString().Equals("NGConfigTabContent.TabConfig"))
                        {
                            (((obj.Content as Grid).Children[0]) as TabConfig).SaveNameAndNotes();
                            (((obj.Content as Grid).Children[0]) as TabConfig).UpdateConfigurationTabHeader();
                            // Before this check the name and notes are saved and the tab header is
                            // updated. A declined or failed save returns false, and every
                            // remaining tab stays open.
                            if (this.CloseConfigurationTab(((obj.Content as Grid).Children[0]) as TabConfig, msgType))
                            {
                                (((obj.Content as Grid).Children[0]) as TabConfig).CheckDefaultforDLParsing();
                                this.RemoveTabItem(StartItem);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if (((obj.Content as Grid).Children[0]).GetType().ToString().Equals("NGDiscoveredScannerListContent.DiscoveredScannerList"))
                        {
                            // Discovered-scanner tab. A busy DSL needs the user's consent to
                            // abort, and AbortAll reports whether everything stopped. An idle DSL
                            // counts as all closed.
                            bool allClosed = false;

                            if (ApplicationManager.GetManager().DSL.IsBusy())
                            {

                                MessageDialog dialog = new MessageDialog();
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DSL_CLOSING);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                {
                                    // The wait cursor stays on while AbortAll runs; it returns to
                                    // the arrow only when AbortAll reports that everything
                                    // stopped.
                                    Mouse.OverrideCursor = Cursors.Wait;
                                    allClosed = ((((obj.Content as Grid).Children[0]) as DiscoveredScannerList).AbortAll(true));
                                    if (allClosed == true)
                                    {
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                        //continue with Closing.
                                    }
                                }
                                else
                                {
                                    Mouse.OverrideCursor = Cursors.Arrow;
                                    return false;
                                }
                            }
                            else
                            { allClosed = true; }

                            // Once everything has stopped, the DSL is closed before its tab, menu
                            // entry and help screen are removed, and IsDSLTabOpen is cleared. The
                            // scanner flows read that flag to decide whether to defer to this tab.
                            if (allClosed == true)
                            {
                                Mouse.OverrideCursor = Cursors.Arrow;
                                ApplicationManager.GetManager().DSL.CloseDSL();
                                ucNGCustomTabControl.Items.Remove(obj);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(StartItem);
                                TabCount--;
                                ApplicationManager.GetManager().IsDSLTabOpen = false;
                                NGHelpProvider.RemoveTabScreen(StartItem);
                            }
                            else
                            {
                                // The abort is still running. The exit is refused for now, and
                                // RaiseExitApp later reaches DSL_RaiseExitApp, which asks the host
                                // to close the application again.
                                ApplicationManager.GetManager().DSL.RaiseExitApp += new EventHandler(DSL_RaiseExitApp);
                                return false;
                            }

                        }

                        else if (((obj.Content as Grid).Children[0]).GetType().ToString().Equals("NGStatisticsView.StatisticsViewScannerList"))
                        {

                            // Statistics scanner-list tab. Only a scanner that has been opened has
                            // a master view to stop and a scanner to release; a list with no
                            // opened scanner is removed straight away below.
                            StatisticsViewScannerList StatScannerTab = ((obj.Content as Grid).Children[0]) as StatisticsViewScannerList;
                            if (StatScannerTab != null)
                            {
                                Grid StatMasterView = StatScannerTab.StatsMasterViewGrid;

                                if (StatScannerTab.StatsScannerOpened)
                                {
                                    (StatMasterView.Children[0] as StatisticsMasterView).StopListner();

                                    // Unsaved statistics prompt with a name made of the model, an
                                    // underscore and the serial number. Example: model M1 with
                                    // serial 123 shows M1_123.
                                    if (!((StatMasterView.Children[0] as StatisticsMasterView).StatSC.IsSavedToPC))
                                    {
                                        MessageDialog dialog = new MessageDialog();
                                        String FilenameOnScanner = (StatMasterView.Children[0] as StatisticsMasterView).StatSC.Model + "_" + (StatMasterView.Children[0] as StatisticsMasterView).StatSC.SerialNumber;
                                        dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.CONFIRM_SAVE_UPLOAD_STATS, FilenameOnScanner);
                                        dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                        dialog.ShowDialog();
                                        if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                        {
                                            (StatMasterView.Children[0] as StatisticsMasterView).ucStatistics_SavetoPC();
                                            if ((StatMasterView.Children[0] as StatisticsMasterView).StatSC.IsSavedToPC)
                                            {
                                                // The scanner is released only after the save has
                                                // succeeded, and then the tab, menu entry and help
                                                // screen are removed at index 2.
                                                ApplicationManager.GetManager().ReleaseStatsViewScanner((StatMasterView.Children[0] as StatisticsMasterView).StatSC.Scanner);
                                                ucNGCustomTabControl.Items.Remove(obj);
                                                ucNGCustomTabControl.SelectedIndex = 0;
                                                TabMenuItemListView.Items.RemoveAt(StartItem);
                                                TabCount--;
                                                NGHelpProvider.RemoveTabScreen(StartItem);
                                                // continue goes back to index 2. The next tab is
                                                // examined if this one was removed, and the same tab
                                                // is examined again, with a new prompt, when the
                                                // save failed.
                                                continue;
                                            }
                                            else { continue; }
                                        }
                                        else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                                        {
                                            // NO releases the scanner and drops the statistics
                                            // without saving. Any other answer returns false and
                                            // stops the exit.
                                            ApplicationManager.GetManager().ReleaseStatsViewScanner((StatMasterView.Children[0] as StatisticsMasterView).StatSC.Scanner);
                                            ucNGCustomTabControl.Items.Remove(obj);
                                            ucNGCustomTabControl.SelectedIndex = 0;
                                            TabMenuItemListView.Items.RemoveAt(StartItem);
                                            TabCount--;
                                            NGHelpProvider.RemoveTabScreen(StartItem);
                                            continue;
                                        }
                                        else
                                        { return false; }
                                    }
                                    else
                                    {
                                        // Statistics already saved to the PC: only the scanner is
                                        // released, and the common removal below follows.
                                        ApplicationManager.GetManager().ReleaseStatsViewScanner((StatMasterView.Children[0] as StatisticsMasterView).StatSC.Scanner);
                                    }
                                }
                                // Common removal for a scanner list whose scanner was saved or
                                // never opened.
                                ucNGCustomTabControl.Items.Remove(obj);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(StartItem);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(StartItem);
                            }
                        }
                        else if (((obj.Content as Grid).Children[0]).GetType().ToString().Equals("NGStatisticsView.StatisticsMasterView"))
                        {
                            (((obj.Content as Grid).Children[0]) as StatisticsMasterView).UpdateStatScannerObject();
                            (((obj.Content as Grid).Children[0]) as StatisticsMasterView).StopListner();
                            // Statistics file tab. The scanner object is updated and its listener
                            // stopped before IsSavedToPC is read.
                            if (!((((obj.Content as Grid).Children[0]) as StatisticsMasterView).StatSC.IsSavedToPC))
                            {
                                MessageDialog dialog = new MessageDialog();
                                String FilenameOnScanner = (((obj.Content as Grid).Children[0]) as StatisticsMasterView).StatSC.Model + "_" + (((obj.Content as Grid).Children[0]) as StatisticsMasterView).StatSC.SerialNumber;
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.CONFIRM_SAVE_UPLOAD_STATS, FilenameOnScanner);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                {
                                    dialog = null;
                                    (((obj.Content as Grid).Children[0]) as StatisticsMasterView).ucStatistics_SavetoPC();
                                    // A failed save reaches continue, so the loop comes back to
                                    // this tab at index 2 and asks again.
                                    if ((((obj.Content as Grid).Children[0]) as StatisticsMasterView).StatSC.IsSavedToPC)
                                    {
                                        ucNGCustomTabControl.Items.Remove(obj);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(StartItem);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(StartItem);
                                    }
                                    else
                                    { continue; }
                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                                {
                                    // NO drops the statistics without saving. Any other answer
                                    // returns false and stops the exit.
                                    ucNGCustomTabControl.Items.Remove(obj);
                                    ucNGCustomTabControl.SelectedIndex = 0;
                                    TabMenuItemListView.Items.RemoveAt(StartItem);
                                    TabCount--;
                                    NGHelpProvider.RemoveTabScreen(StartItem);
                                }
                                else { return false; }
                            }
                            else
                            {
                                // Statistics already saved: the tab is removed without a prompt.
                                ucNGCustomTabControl.Items.Remove(obj);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(StartItem);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(StartItem);
                            }
                        }
                        else if (((obj.Content as Grid).Children[0]).GetType().ToString().Equals("NGSMSView.SMSMasterView"))
                        {
                            // SMS package tab. YES saves first and refuses the exit if
                            // SaveSMSPackage returns false, CANCEL refuses it, and any other
                            // answer discards the changes.
                            if (!(((obj.Content as Grid).Children[0]) as SMSMasterView).Sms_Package.GlobalData.IsSaved)
                            {
                                MessageDialog dialog = new MessageDialog();
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UNSAVED_SMS_PACKAGE, (((obj.Content as Grid).Children[0]) as SMSMasterView).Sms_Package.DisplayFilename);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                {
                                    if ((((obj.Content as Grid).Children[0]) as SMSMasterView).SaveSMSPackage())
                                    {
                                        ucNGCustomTabControl.Items.Remove(obj);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(StartItem);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(StartItem);
                                    }
                                    else
                                    { return false; }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.CANCEL)
                                {
                                    return false;
                                }
                                else
                                {
                                    ucNGCustomTabControl.Items.Remove(obj);
                                    ucNGCustomTabControl.SelectedIndex = 0;
                                    TabMenuItemListView.Items.RemoveAt(StartItem);
                                    TabCount--;
                                    NGHelpProvider.RemoveTabScreen(StartItem);
                                }


                            }
                            else
                            {
                                // A saved SMS package is removed without a prompt.
                                ucNGCustomTabControl.Items.Remove(obj);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(StartItem);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(StartItem);
                            }
                        }
                        else if (((obj.Content as Grid).Children[0]).GetType().ToString().Equals("NGStagingFlashDriveView.SFDMasterView"))
                        {
                            // Staging package tab. EXPORT writes the package to the flash drive
                            // and SAVE saves it, and either one refuses the exit on failure.
                            // CANCEL refuses it, and any other answer discards the changes.
                            if (!(((obj.Content as Grid).Children[0]) as SFDMasterView).Staging_Package.GlobalData.IsSaved)
                            {
                                MessageDialog dialog = new MessageDialog();
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UNSAVED_STAGING_PACKAGE, (((obj.Content as Grid).Children[0]) as SFDMasterView).Staging_Package.Name);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.EXPORT)
                                {
                                    if ((((obj.Content as Grid).Children[0]) as SFDMasterView).SaveStagingPackageToFlashDrive())
                                    {
                                        ucNGCustomTabControl.Items.Remove(obj);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(StartItem);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(StartItem);
                                    }
                                    else
                                    { return false; }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.SAVE)
                                {
                                    if ((((obj.Content as Grid).Children[0]) as SFDMasterView).SaveStagingPackage())
                                    {
                                        ucNGCustomTabControl.Items.Remove(obj);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(StartItem);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(StartItem);
                                    }
                                    else
                                    { return false; }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.CANCEL)
                                {
                                    return false;
                                }
                                else
                                {
                                    ucNGCustomTabControl.Items.Remove(obj);
                                    ucNGCustomTabControl.SelectedIndex = 0;
                                    TabMenuItemListView.Items.RemoveAt(StartItem);
                                    TabCount--;
                                    NGHelpProvider.RemoveTabScreen(StartItem);
                                }
                            }
                            else
                            {
                                // A saved staging package is removed without a prompt.
                                ucNGCustomTabControl.Items.Remove(obj);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(StartItem);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(StartItem);
                            }
                        }
                        else
                        {
                            // Any other view, such as the data formatting library, is removed
                            // through RemoveTabItem without a prompt.
                            this.RemoveTabItem(StartItem);
                        }
                    }
                }
                // The Data View at index 1 is checked last. When PromptSaveData returns false, its
                // session is terminated and the exit goes on. Otherwise the Data View is selected,
                // brought into view, and the exit is refused.
                obj = ucNGCustomTabControl.Items[1] as NGCustomControls.NGCustomCloseTabPage;
                if (obj != null)
                {
                    // Null content or a view other than DataViewMain skips the check, and the exit
                    // goes on.
                    if (obj.Content != null && ((obj.Content as Grid).Children[0]).GetType().ToString().EndsWith("DataViewMain"))
                    {
                        if (((obj.Content as Grid).Children[0]) as DataViewMain != null &&
                            (((obj.Content as Grid).Children[0]) as DataViewMain).PromptSaveData() == false)
                        {
                            (((obj.Content as Grid).Children[0]) as DataViewMain).TerminateSession();
                        }
                        else
                        {
                            ucNGCustomTabControl.SelectedIndex = 1;
                            (ucNGCustomTabControl.Items[1] as TabItem).BringIntoView();
                            // PageRight is called twice after BringIntoView, the same as when a
                            // tab is picked from the drop-down menu.
                            if (_ScrollStackPanel != null)
                            {
                                _ScrollStackPanel.PageRight();
                                _ScrollStackPanel.PageRight();
                            }
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during the walk refuses the exit. Tabs already removed stay
                // removed.
                return false;
            }

            // Reached when the loop has finished and the Data View check did not refuse.
            return true;

        }

        /// <summary>
        /// Raised when the DSL finishes the abort that CloseApplication waited on. The handler
        /// removes itself first, so it runs once per subscription, then calls QuitApplication.
        /// </summary>
        private void DSL_RaiseExitApp(object sender, EventArgs e)
        {
            ApplicationManager.GetManager().DSL.RaiseExitApp -= new EventHandler(DSL_RaiseExitApp);

            // Invoke runs QuitApplication on this control's dispatcher thread, whichever thread
            // raised the event, and that raises CloseApplicationCalled for the host.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                this.QuitApplication();
            }));
        }

        /// <summary>
        /// Removes the tab, its drop-down menu entry and its help screen entry at the same index and
        /// gives its slot back. Index 0, the Start tab, and out-of-range indices are ignored.
        /// </summary>
        private void RemoveTabItem(int index)
        {
            if (index > 0 && index < ucNGCustomTabControl.Items.Count)
            {
                ucNGCustomTabControl.Items.RemoveAt(index);
                TabMenuItemListView.Items.RemoveAt(index);
                ucNGCustomTabControl.SelectedIndex = 0;
                TabCount--;
                NGHelpProvider.RemoveTabScreen(index);
            }
        }
        /// <summary>
        /// Closes the one tab whose GUID matches the text in e.OriginalSource. It uses the same
        /// per-view prompts as CloseApplication but asks about this tab only. counter tracks the
        /// tab's index so that the menu entry and help screen are removed at the same position.
        /// Every branch leaves the loop right after removing the item, so the enumeration does not
        /// continue over the changed collection. CANCEL, a NO to aborting a busy DSL, or a failed
        /// save leaves the tab open.
        /// </summary>
        private void TabConfig_Closing(object sender, RoutedEventArgs e)
        {
            // OriginalSource.ToString() must be GUID text. Other text makes the Guid constructor
            // throw a FormatException.
            Guid SentTabID = new Guid(e.OriginalSource.ToString());
            int counter = 0;
            foreach (object currentItem in ucNGCustomTabControl.Items)
            {
                if (currentItem is NGCustomCloseTabPage)
                {
                    if ((currentItem as NGCustomCloseTabPage).TabGUID.Equals(SentTabID))
                    {
                        if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]).GetType().ToString().Equals("NGConfigTabContent.TabConfig"))
                        {
                            (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as TabConfig).SaveNameAndNotes();
                            (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as TabConfig).UpdateConfigurationTabHeader();
                            // Uses the single-tab confirmation wording. A declined or failed save
                            // keeps the tab and leaves the loop.
                            if (this.CloseConfigurationTab(((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as TabConfig, GlobalEnumerations.MessageDialogType.CONFIRM_TAB_CLOSE))
                            {
                                (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as TabConfig).CheckDefaultforDLParsing();
                                ucNGCustomTabControl.Items.Remove(currentItem);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(counter);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(counter);
                            }
                            break;
                        }
                        else if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]).GetType().ToString().Equals("NGDiscoveredScannerListContent.DiscoveredScannerList"))
                        {
                            // A busy DSL is aborted only when the user answers YES, here with
                            // false passed to AbortAll. An idle DSL has its handlers removed
                            // instead. If the abort did not finish, or the user declined, the tab
                            // stays.
                            bool allClosed = false;

                            if (ApplicationManager.GetManager().DSL.IsBusy())
                            {
                                MessageDialog dialog = new MessageDialog();
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DSL_CLOSING);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                {
                                    Mouse.OverrideCursor = Cursors.Wait;
                                    allClosed = ((((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as DiscoveredScannerList).AbortAll(false));
                                    if (allClosed == true)
                                    {
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }
                                }
                            }
                            else
                            {
                                allClosed = true;
                                (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as DiscoveredScannerList).RemoveDSLHandlers();
                            }

                            if (allClosed == true)
                            {
                                Mouse.OverrideCursor = Cursors.Arrow;
                                // Closes the DSL, removes the tab, its menu entry and help screen
                                // at counter, and clears IsDSLTabOpen.
                                ApplicationManager.GetManager().DSL.CloseDSL();
                                ucNGCustomTabControl.Items.Remove(currentItem);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(counter);
                                TabCount--;
                                ApplicationManager.GetManager().IsDSLTabOpen = false;
                                NGHelpProvider.RemoveTabScreen(counter);
                            }
                            break;
                        }
                        else if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]).GetType().ToString().Equals("NGSMSView.SMSMasterView"))
                        {
                            // SMS package tab. YES removes the tab only if SaveSMSPackage
                            // succeeds, NO discards the changes, and CANCEL leaves the loop with
                            // the tab kept.
                            if (!(((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SMSMasterView).Sms_Package.GlobalData.IsSaved)
                            {

                                MessageDialog dialog = new MessageDialog();
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UNSAVED_SMS_PACKAGE, (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SMSMasterView).Sms_Package.DisplayFilename);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                {
                                    if ((((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SMSMasterView).SaveSMSPackage())
                                    {
                                        ucNGCustomTabControl.Items.Remove(currentItem);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(counter);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(counter);
                                    }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.CANCEL)
                                    break;
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                                {
                                    ucNGCustomTabControl.Items.Remove(currentItem);
                                    ucNGCustomTabControl.SelectedIndex = 0;
                                    TabMenuItemListView.Items.RemoveAt(counter);
                                    TabCount--;
                                    NGHelpProvider.RemoveTabScreen(counter);
                                }


                            }
                            else
                            {
                                ucNGCustomTabControl.Items.Remove(currentItem);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(counter);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(counter);
                            }
                            break;
                        }
                        else if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]).GetType().ToString().Equals("NGStagingFlashDriveView.SFDMasterView"))
                        {
                            // Staging package tab. EXPORT and SAVE remove the tab only when the
                            // chosen save succeeds, NO discards the changes, and CANCEL keeps the
                            // tab.
                            if (!(((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SFDMasterView).Staging_Package.GlobalData.IsSaved)
                            {

                                MessageDialog dialog = new MessageDialog();
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UNSAVED_STAGING_PACKAGE, (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SFDMasterView).Staging_Package.Name);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.EXPORT)
                                {
                                    if ((((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SFDMasterView).SaveStagingPackageToFlashDrive())
                                    {
                                        ucNGCustomTabControl.Items.Remove(currentItem);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(counter);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(counter);
                                    }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.SAVE)
                                {
                                    if ((((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as SFDMasterView).SaveStagingPackage())
                                    {
                                        ucNGCustomTabControl.Items.Remove(currentItem);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(counter);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(counter);
                                    }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.CANCEL)
                                    break;
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                                {
                                    ucNGCustomTabControl.Items.Remove(currentItem);
                                    ucNGCustomTabControl.SelectedIndex = 0;
                                    TabMenuItemListView.Items.RemoveAt(counter);
                                    TabCount--;
                                    NGHelpProvider.RemoveTabScreen(counter);
                                }


                            }
                            else
                            {
                                ucNGCustomTabControl.Items.Remove(currentItem);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(counter);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(counter);
                            }
                            break;
                        }
                        else if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]).GetType().ToString().Equals("NGStatisticsView.StatisticsViewScannerList"))
                        {
                            // The master view is read as the first child of the list's
                            // StatsMasterViewGrid. It is touched only when StatsScannerOpened is
                            // true.
                            Grid StatMasterView = ((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0] as StatisticsViewScannerList).StatsMasterViewGrid;

                            if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0] as StatisticsViewScannerList).StatsScannerOpened)
                            {
                                (StatMasterView.Children[0] as StatisticsMasterView).StopListner();
                                if (!((StatMasterView.Children[0] as StatisticsMasterView).StatSC.IsSavedToPC))
                                {
                                    MessageDialog dialog = new MessageDialog();
                                    String FilenameOnScanner = (StatMasterView.Children[0] as StatisticsMasterView).StatSC.Model + "_" + (StatMasterView.Children[0] as StatisticsMasterView).StatSC.SerialNumber;
                                    dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.CONFIRM_SAVE_UPLOAD_STATS, FilenameOnScanner);
                                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                    dialog.ShowDialog();
                                    if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                    {
                                        (StatMasterView.Children[0] as StatisticsMasterView).ucStatistics_SavetoPC();

                                        if ((StatMasterView.Children[0] as StatisticsMasterView).StatSC.IsSavedToPC)
                                        {
                                            // Released and removed only after a successful save;
                                            // otherwise the tab remains.
                                            ApplicationManager.GetManager().ReleaseStatsViewScanner((StatMasterView.Children[0] as StatisticsMasterView).StatSC.Scanner);
                                            ucNGCustomTabControl.Items.Remove(currentItem);
                                            ucNGCustomTabControl.SelectedIndex = 0;
                                            TabMenuItemListView.Items.RemoveAt(counter);
                                            TabCount--;

                                            NGHelpProvider.RemoveTabScreen(counter);
                                        }

                                    }
                                    else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                                    {
                                        // NO releases the scanner and removes the tab without
                                        // saving.
                                        ApplicationManager.GetManager().ReleaseStatsViewScanner((StatMasterView.Children[0] as StatisticsMasterView).StatSC.Scanner);
                                        ucNGCustomTabControl.Items.Remove(currentItem);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(counter);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(counter);
                                    }
                                    // Every answer to the unsaved prompt ends the loop here. YES
                                    // with a failed save keeps the tab, and so does any answer
                                    // other than YES or NO.
                                    break;

                                }
                                else
                                {
                                    // A scanner already saved to the PC is released, and the tab
                                    // is then removed below.
                                    ApplicationManager.GetManager().ReleaseStatsViewScanner((StatMasterView.Children[0] as StatisticsMasterView).StatSC.Scanner);
                                }

                            }
                            // Common removal for a scanner list that was saved or never opened;
                            // the loop then ends at the shared break.
                            ucNGCustomTabControl.Items.Remove(currentItem);
                            ucNGCustomTabControl.SelectedIndex = 0;
                            TabMenuItemListView.Items.RemoveAt(counter);
                            TabCount--;
                            NGHelpProvider.RemoveTabScreen(counter);
                        }
                        else if (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]).GetType().ToString().Equals("NGStatisticsView.StatisticsMasterView"))
                        {
                            (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).UpdateStatScannerObject();
                            (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).StopListner();
                            // Statistics file tab, handled as in CloseApplication except that
                            // CANCEL and failed saves only keep this one tab.
                            if (!((((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).StatSC.IsSavedToPC))
                            {
                                MessageDialog dialog = new MessageDialog();
                                String FilenameOnScanner = (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).StatSC.Model + "_" + (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).StatSC.SerialNumber;
                                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.CONFIRM_SAVE_UPLOAD_STATS, FilenameOnScanner);
                                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                dialog.ShowDialog();
                                if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                                {
                                    (((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).ucStatistics_SavetoPC();
                                    if ((((((currentItem as NGCustomCloseTabPage).Content) as Grid).Children[0]) as StatisticsMasterView).StatSC.IsSavedToPC)
                                    {
                                        ucNGCustomTabControl.Items.Remove(currentItem);
                                        ucNGCustomTabControl.SelectedIndex = 0;
                                        TabMenuItemListView.Items.RemoveAt(counter);
                                        TabCount--;
                                        NGHelpProvider.RemoveTabScreen(counter);
                                    }

                                }
                                else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                                {
                                    ucNGCustomTabControl.Items.Remove(currentItem);
                                    ucNGCustomTabControl.SelectedIndex = 0;
                                    TabMenuItemListView.Items.RemoveAt(counter);
                                    TabCount--;
                                    NGHelpProvider.RemoveTabScreen(counter);
                                }
                                // Any answer to the unsaved prompt ends the loop. A failed save,
                                // or an answer other than YES or NO, keeps the tab.
                                break;

                            }
                            else
                            {
                                // Saved statistics close without a prompt.
                                ucNGCustomTabControl.Items.Remove(currentItem);
                                ucNGCustomTabControl.SelectedIndex = 0;
                                TabMenuItemListView.Items.RemoveAt(counter);
                                TabCount--;
                                NGHelpProvider.RemoveTabScreen(counter);
                            }
                        }
                        else
                        {
                            // Views without their own branch close without a prompt.
                            ucNGCustomTabControl.Items.Remove(currentItem);
                            ucNGCustomTabControl.SelectedIndex = 0;
                            TabMenuItemListView.Items.RemoveAt(counter);
                            TabCount--;
                            NGHelpProvider.RemoveTabScreen(counter);
                        }
                        break;
                    }
                }
                // counter advances for every item, the Start tab included, so it equals the index
                // of the item being examined.
                ++counter;
            }
        }

        /// <summary>
        /// This Method Closes the current configuration tab , if the configuration in the tab has been changed , this method
        /// launches a message box with a yes or no option . It returns a true if the tab was closed and false if the tab close was called off
        /// </summary>
        /// <param name="configTab">TabConfig Instance that will be closed </param>
        /// <returns>Bool value whether the tab was closed , or the process was aborted</returns>
        private bool CloseConfigurationTab(TabConfig configTab, NGSolutionGlobals.GlobalEnumerations.MessageDialogType messageType)
        {
            // Only a saved or edited configuration, or one read from a scanner, is checked for
            // unsaved changes. Every other screen closes at once with true.
            if (configTab.CurrentView == TabConfig.ScreenType.SAVEDCONFIG || configTab.CurrentView == TabConfig.ScreenType.EDITEDCONFIG || configTab.IsLoadedFromScanner == true)
            {
                if (configTab.IsSaved)
                    return true;
                else
                {
                    MessageDialog dialog = new MessageDialog();
                    // The prompt shows the configuration file name without its folders, taken from
                    // GetShortFileName.
                    dialog.SetMessageDialogType(messageType, GetShortFileName(configTab.DOMScannerObj.ConfigFileName));
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                    // YES closes only when SaveOnExit succeeds, NO closes without saving, and any
                    // other answer keeps the tab open.
                    if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                    {
                        if (configTab.SaveOnExit())
                            return true;
                        else
                            return false;
                    }
                    else if (dialog.ActionType == GlobalEnumerations.MessageActionType.NO)
                        return true;
                    else
                        return false;
                }
            }
            else return true;
        }
        /// <summary>
        /// Returns the text after the last backslash. Example: C:\Configs\Desk.adc gives Desk.adc,
        /// and a name with no backslash comes back whole. Split always returns at least one item,
        /// so the length check always passes. A null path throws.
        /// </summary>
        private string GetShortFileName(string fullPath)
        {
            string[] tokens;
            string ConfigName = string.Empty;
            tokens = fullPath.Split('\\');
            if (tokens.Length > 0)
            {
                ConfigName = tokens[tokens.Length - 1];
            }
            return ConfigName;
        }
        /// <summary>
        /// True when any NGCustomCloseTabPage holds a discovered-scanner list as the first child of
        /// its content grid. Tabs whose content is not a Grid are skipped.
        /// </summary>
        public bool IsDSLLoaded()
        {
            return (ucNGCustomTabControl.Items.OfType<NGCustomCloseTabPage>().Any((tab) =>
                {
                    Grid contentGrid = tab.Content as Grid;
                    return contentGrid != null && contentGrid.Children[0].GetType().ToString().Equals("NGDiscoveredScannerListContent.DiscoveredScannerList");
                }));
        }
        /// <summary>
        /// Creates a new Configuration tab , based on what the user has chosen . its a toolbar shortcut for new configuration 
        /// </summary>
        public void CreateNewConfiguration()
        {
            // Reserves a slot, then builds synchronously at Background priority. The null argument
            // selects the blank, untitled path in BuildNewConfigTab.
            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.Invoke(DispatcherPriority.Background,
                                  new OnNewConfigurationDelegate(BuildNewConfigTab), null);
                SetVisibilityBinderForMenu();
            }
            else
            {
                ShowMaxTabError();
            }
        }
        /// <summary>
        /// Creates a new Blank SMS Package, based on the menu item chosen.
        /// </summary>
        public void CreateNewSMSPackage()
        {
            // Reserves a slot and queues the build with BeginInvoke, so this returns before the
            // tab exists. null makes BuildNewSMSPackageTab create a blank package.
            if (TabCount < 20)
            {
                TabCount++;

                Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new OnNewSMSPackageDelegate(BuildNewSMSPackageTab), null);
            }
            else
            {
                ShowMaxTabError();
            }
        }
        /// <summary>
        /// Allows the User to open an SMS Package
        /// </summary>
        public void OpenSMSPackage()
        {
            // Multi-select open dialog, with the start location and file filter read from the
            // application settings.
            string[] pathnames;
            pathnames = NGSolutionGlobals.NGCommonDialogs.OpenSMSPackage(ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/smspackage/location"),
                           ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/smspackage/filter"), true);

            if (pathnames == null) return; // user clicked cancel

            // Each chosen file reserves a slot and queues its own build. The first file past the
            // limit shows the max-tab dialog and the rest are skipped. Example: with TabCount at
            // 18 and three files, two builds are queued and the third file is refused.
            if (pathnames.Length > 0)
            {
                for (int i = 0; i < pathnames.Length; i++)
                {
                    if (this.TabCount < 20)
                    {
                        this.TabCount++;
                        // BeginInvoke queues the builds at SystemIdle, and they run in the order
                        // they were queued after this loop has finished.
                        Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                                              new OnFileOpenDelegate(BuildNewSMSPackageTab), pathnames[i]);
                        this.SetVisibilityBinderForMenu();
                    }
                    else
                    {
                        this.ShowMaxTabError();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new Statistics Page
        /// </summary>
        public void OpenStatistics()
        {
            // Reserves a slot and queues a statistics scanner-list tab whose header is the
            // StatisticsView text.
            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                  new OnStatisticsOpenDelegate(BuildNewStatisticsTab), Properties.NGMasterPresentationRes.StatisticsView);
                SetVisibilityBinderForMenu();
            }
            else
            {
                ShowMaxTabError();
            }
        }
        /// <summary>
        /// Creates a new Statistics View from the initial screen when user selects the tile.
        /// </summary>
        public void OpenStatisticsFromFile()
        {
            // A popup asks where the statistics files are. A null result means no choice was made
            // and nothing happens.
            ConfigPopupDialog popUp = new ConfigPopupDialog();
            popUp.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;
            popUp.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_STATISTICS_SELECTTYPE, "");
            popUp.ShowDialog();
            if (popUp.ReturnDataObject != null)
            {
                // The popup result is unboxed to StagingStorageType and kept in the field for
                // later re-choose requests.
                SelectedType = (NGSolutionGlobals.GlobalEnumerations.StagingStorageType)popUp.ReturnDataObject;
                OpenFolderforStatFiles(SelectedType);
            }

        }

        /// <summary>
        /// For COMPUTER, a single statistics file is picked and imported directly. For a flash
        /// drive, a folder is picked, and if it holds statistics files an import dialog lists them.
        /// The dialog can send a file back for import or ask to browse again, and an empty folder
        /// offers a re-choose; both paths re-enter this method with the same storage type.
        /// </summary>
        private void OpenFolderforStatFiles(NGSolutionGlobals.GlobalEnumerations.StagingStorageType SelectedType)
        {
            string stPath = null;
            // An import dialog left active from an earlier pass is closed before another may be
            // opened.
            if (DialogShowingForImport.IsActive)
            {
                DialogShowingForImport.Close();
            }

            if (SelectedType.Equals(NGSolutionGlobals.GlobalEnumerations.StagingStorageType.COMPUTER) == true)
            {
                string[] pathnames;
                // Single-select open, starting in the application's statistics folder.
                pathnames = NGSolutionGlobals.NGCommonDialogs.OpenStatisticsConfiguration(NGApplicationManager.Paths.StatisticsPath,
                               ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/statistics/filter"), false);
                // A null array, a null first item, or an empty first path means nothing was
                // picked.
                if (pathnames != null && pathnames[0] != null && pathnames[0] != "")
                {
                    List<string> pathList = new List<string>();
                    // Get file info
                    string Fullfilename = pathnames[0];
                    string Shortfilename = Path.GetFileNameWithoutExtension(pathnames[0]);
                    pathList.Add(Fullfilename);
                    pathList.Add(Shortfilename);
                    pathList.Add("");

                    // Uses the same three-item list as the other statistics paths: full path, name
                    // without extension, and an empty string.
                    ImportStatisticsFromFile(pathList);
                }
            }
            else
            {
                // With no flash drive, or several, the folder browser opens with no start
                // drive.
                string[] flashdrives = NGSolutionGlobals.NGCommonDialogs.getLogicalUsbDisks();
                // When getLogicalUsbDisks returns null, no browser opens and stPath stays null.
                if (flashdrives != null)
                {
                    if (flashdrives.Length == 1)
                    {
                        stPath = NGSolutionGlobals.NGCommonDialogs.ImportConfig(NGSolutionGlobals.GlobalEnumerations.StagingStorageType.FLASH_DRIVE, flashdrives[0],
                           true, Properties.NGMasterPresentationRes.SelectAFolderWith_Message, ApplicationManager.GetManager().MainWindowObject as Window);
                    }
                    else
                    {
                        stPath = NGSolutionGlobals.NGCommonDialogs.ImportConfig(NGSolutionGlobals.GlobalEnumerations.StagingStorageType.FLASH_DRIVE, null,
                                                                               true, Properties.NGMasterPresentationRes.SelectAFolderWith_Message, ApplicationManager.GetManager().MainWindowObject as Window);
                    }
                }
            }
            // stPath is set only by the flash drive branch; the COMPUTER branch has already
            // imported its file.
            if (stPath != null)
            {
                // The import dialog opens only when GetStatFilesFromFolder finds at least one file
                // in the chosen folder.
                if (ApplicationManager.GetManager().GetStatFilesFromFolder(stPath).Count > 0)
                {
                    // A new dialog is created for each import, replacing the one in the field.
                    DialogShowingForImport = new ConfigPopupDialog();
                    DialogShowingForImport.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_IMPORT_STAT, stPath);
                    DialogShowingForImport.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    // OpenSelectedStatistics sends the chosen file's three-item list to
                    // ImportStatisticsFromFile, and OpenFolderBrowser starts the folder choice
                    // again.
                    DialogShowingForImport.OpenSelectedStatistics += new ConfigPopupDialog.OpenSelectedStatisticsDelegate(ImportStatisticsFromFile);
                    DialogShowingForImport.OpenFolderBrowser += new ConfigPopupDialog.OpenFolderBrowserDelegate(DialogShowing_OpenFolderBrowser);
                    DialogShowingForImport.ShowDialog();
                }
                else
                {
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.STATS_FILES_STRUCTURE_RE_VERIFY_RECHOSS_PATH);
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                    // RECHOOSE repeats the whole folder choice with the same storage type; any
                    // other answer ends the import.
                    if (dialog.ActionType == GlobalEnumerations.MessageActionType.RECHOOSE)
                    {
                        OpenFolderforStatFiles(SelectedType);
                    }
                }
            }
        }
        private void DialogShowing_OpenFolderBrowser()
        {
            // Re-enters the folder choice with the storage type stored by OpenStatisticsFromFile.
            OpenFolderforStatFiles(SelectedType);
        }

        private void ImportStatisticsFromFile(List<string> FileName)
        {
            // Reserves a slot and queues the statistics build. BuildNewStatisticsTabFromFile gives
            // the slot back if the file is invalid.
            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new OnStatFileOpenDelegate(this.BuildNewStatisticsTabFromFile), FileName);

                SetVisibilityBinderForMenu();
            }
            else
            {
                ShowMaxTabError();
            }
        }

        public void CreateDataViewTab()
        {
            // Called once from MainTabController_Loaded. The synchronous Background-priority build
            // puts the Data View at index 1.
            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.Invoke(DispatcherPriority.Background, new OnCreateDataViewDelegate(BuildDataViewTab), Properties.NGMasterPresentationRes.DataView);
                SetVisibilityBinderForMenu();
            }
            else
            {
                ShowMaxTabError();
            }
        }
        /// <summary>
        /// Opens a new Configuration Tab , with the selected Configuration File
        /// </summary>
        public void OpenConfigurationFile()
        {
            string[] pff;
            pff = NGSolutionGlobals.NGCommonDialogs.OpenConfiguration(ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/location"),
                           ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/filter"), true);

            // The dialog allows several files. Each one is validated and built synchronously
            // before the next is looked at.
            if (pff == null || pff.Length == 0) return; // user clicked cancel

            foreach (string fullname in pff)
            {
                if (TabCount < 20)
                {
                    TabCount++;
                    Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                          new OnFileOpenDelegate(BuildNewConfigTab), fullname);   // load a Config
                    SetVisibilityBinderForMenu();
                }
                else
                {
                    // The first file refused at the limit shows the max-tab dialog and stops the
                    // loop, so later files are not opened.
                    ShowMaxTabError();
                    break;
                }
            }
        }
        /// <summary>
        /// This Method is called when the user clicks on an item in the recently opened menu item . 
        /// This should work just like OpenConfigurationfile but retrieves the last written to location from the FileItem object
        /// </summary>
        /// <param name="fileitem">The filename with full path of the Config File</param>
        public void OpenRecentConfiguration(FileItem fileitem)
        {
            // A recent entry whose file no longer exists gets the not-found dialog, is dropped
            // from the recent list, and the Start tab redraws its list; no tab is opened.
            if (System.IO.File.Exists(fileitem.FilenameWithPath) == false)
            {
                ShowConfigNotFoundError();
                ApplicationManager.GetManager().DeleteFromRecentFileList(fileitem);
                ucTabStart.RefreshRecentFiles();
                return;
            }

            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                  new OnFileOpenDelegate(BuildNewConfigTab), fileitem.FilenameWithPath);   // load a Config
                SetVisibilityBinderForMenu();
            }
            else
            {
                // The cursor goes back to the arrow before the limit dialog.
                Mouse.OverrideCursor = Cursors.Arrow;
                ShowMaxTabError();
            }
        }

        /// <summary>
        /// This is called when the user clicks on an item in the recently opened menu item, it creates a new staging, flash drive package tab loaded with the 
        /// class to manage the package. 
        /// </summary>
        /// <param name="fileitem">The Filename with Full Path of the Package</param>
        public void OpenRecentStagingPackage(FileItem fileitem)
        {
            // A missing package file shows the SMS_NOT_FOUND dialog, is dropped from the recent
            // list, and the Start tab list is redrawn.
            if (System.IO.File.Exists(fileitem.FilenameWithPath) == false)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.SMS_NOT_FOUND);
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
                ApplicationManager.GetManager().DeleteFromRecentFileList(fileitem);
                ucTabStart.RefreshRecentFiles();
                return;
            }

            if (TabCount < 20)
            {
                this.TabCount++;
                // The staging package is validated and built synchronously; an invalid one gives
                // its slot back inside the build.
                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                  new OnFileOpenDelegate(BuildNewStagingFlashDrivePackageTab), fileitem.FilenameWithPath);
                this.SetVisibilityBinderForMenu();
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                this.ShowMaxTabError();
            }

        }

        /// <summary>
        /// This is called when the user clicks on an item in the recently opened menu item, it creates a new SMS package tab loaded with the 
        /// class to manage the sms package. 
        /// </summary>
        /// <param name="fileitem">The Filename with Full Path of the Package</param>
        public void OpenRecentSMS(FileItem fileitem)
        {
            // A missing SMS package is dropped from the recent list after the not-found dialog.
            if (System.IO.File.Exists(fileitem.FilenameWithPath) == false)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.SMS_NOT_FOUND);
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
                ApplicationManager.GetManager().DeleteFromRecentFileList(fileitem);
                ucTabStart.RefreshRecentFiles();
                return;
            }

            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                  new OnFileOpenDelegate(BuildNewSMSPackageTab), fileitem.FilenameWithPath);

                SetVisibilityBinderForMenu();
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                ShowMaxTabError();
            }
        }
        /// <summary>
        /// Opens a Recent Statistics Tab
        /// </summary>
        /// <param name="fileitem">FileItem of the Recently Opened Stats File</param>
        public void OpenRecentSTAT(FileItem fileitem)
        {
            // A missing statistics file shows the statistics not-found dialog and is dropped from
            // the recent list.
            if (System.IO.File.Exists(fileitem.FilenameWithPath) == false)
            {
                ShowStatFileNotFoundError();
                ApplicationManager.GetManager().DeleteFromRecentFileList(fileitem);
                ucTabStart.RefreshRecentFiles();
                return;
            }

            if (TabCount < 20)
            {
                TabCount++;
                // Builds the three-item list of full path, name without extension, and an empty
                // string.
                List<string> FilenameList = new List<string>();
                FilenameList.Add(fileitem.FilenameWithPath);
                FilenameList.Add(Path.GetFileNameWithoutExtension(fileitem.FilenameWithPath));
                FilenameList.Add("");

                // The build runs synchronously here, while the file-click path queues its
                // statistics build.
                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                 new OnStatFileOpenDelegate(BuildNewStatisticsTabFromFile), FilenameList);
                SetVisibilityBinderForMenu();
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                ShowMaxTabError();
            }
        }

        public void OpenDataFormattingLibrary()
        {
            // Only one library tab is kept. An existing one, found from index 1 by its header
            // text, is selected, and the method returns without reserving a slot.
            for (int i = 1; i < ucNGCustomTabControl.Items.Count; i++)
            {
                NGCustomCloseTabPage obj = ucNGCustomTabControl.Items[i] as NGCustomCloseTabPage;
                // The type-name test matches items whose exact type is NGCustomCloseTabPage, not
                // subclasses.
                if (obj != null && ucNGCustomTabControl.Items[i].GetType().Name == "NGCustomCloseTabPage" &&
                    obj.DisplayValue == Properties.NGMasterPresentationRes.DataFormattingLibr_Message)
                {
                    ucNGCustomTabControl.SelectedIndex = i;
                    return;
                }
            }

            if (TabCount < 20)
            {
                TabCount++;
                // A new library tab gets its own GUID, the TopRoundTab template, and the library
                // view as the first child of a default grid.
                Guid myGUID = Guid.NewGuid();
                NGCustomCloseTabPage tabItem = new NGCustomControls.NGCustomCloseTabPage(Properties.NGMasterPresentationRes.DataFormattingLibr_Message);
                tabItem.TabGUID = myGUID;
                tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
                NGConfigTabContent.DataFormattinLibrary dflib = new NGConfigTabContent.DataFormattinLibrary();
                tabItem.Content = this.BuildDefaultGrid();
                (tabItem.Content as Grid).Children.Add(dflib);
                ucNGCustomTabControl.Items.Add(tabItem);

                Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.

                // The new tab is selected and the strip paged right, and its drop-down entry is
                // then appended at the matching index.
                ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
                if (this._ScrollStackPanel != null)
                {
                    _ScrollStackPanel.PageRight();
                }
                CreateSelectionMenu(Properties.NGMasterPresentationRes.DataFormattingLibr_Message);
            }
            else
            {
                ShowMaxTabError();
            }
        }
        #region Private Error Display Methods
        /// <summary>
        /// Each load-error helper resets the cursor, which a build may have set to wait, then shows
        /// its dialog type. The SMS, staging and configuration helpers pass the file's short name,
        /// for example Store.sms from C:\Pkgs\Store.sms.
        /// </summary>
        private void ShowInvalidSMSError(string fileName)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.SMS_LOAD_FAILED, GetShortName(fileName));
        }

        private void ShowInvalidSFDError(string fileName)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.STAGING_LOAD_FAILED, GetShortName(fileName));
        }

        private void ShowInvalidStatFileError(string fileName)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // The statistics error passes the name as given, without GetShortName.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.STATISTICS_LOAD_FAILED, fileName);
        }

        /// <summary>
        /// A Private Method to Show the Invalid Configuration Error
        /// </summary>
        private void ShowInvalidConfiguratinError(string fileName)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.CONFIG_LOAD_FAILED, GetShortName(fileName));
        }

        /// <summary>
        /// A Private Method for Loading a configuration without the Proper Plugin
        /// </summary>
        private void ShowConfigurationPluginNotFoundError(string fileName)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.CONFIG_NO_PLUGIN, GetShortName(fileName));
        }

        public void ShowMaxTabError()
        {
            // MAXTAB needs no data, so null is passed.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.MAXTAB, null);
        }
        private void ShowImportFailedError()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.IMPORT_FAILED, null);
        }
        private void ShowDiscontinuedPluginError(string pluginName)
        {
            // The plugin name comes from the package's PkgDiscontinuedPlugin.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.DISCONTINUED_PLUGIN, pluginName);
        }
        private void ShowIncompatiblePluginError()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.INCOMPATIBLE_PLUGIN, null);
        }
        /// <summary>
        /// A Private Method for displaying the configuration file corruption warning errors
        /// </summary>
        private void ShowApplicationFileCorruption()
        {
            // Raised for the application manager's corruption event as well as reachable from
            // other callers.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.APPLICATION_FILE_CORRUPTIONS, null);
        }
        private void ShowConfigurationReadError()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.CONFIG_READ_FAILED, null);
        }
        /// <summary>
        /// A Private Method for displaying the configuration not found error
        /// </summary>
        private void ShowConfigNotFoundError()
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // Cursor reset first, since a recent-file open may have shown a wait cursor.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.CONFIG_NOT_FOUND, null);
        }

        /// <summary>
        /// A Private Method for displaying that the configuration is outdated
        /// </summary>
        private void ShowOutdatedConfigError()
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.CONFIG_OUTDATED, null);
        }

        /// <summary>
        /// This method returns a shortened filename from a full pathname
        /// </summary>
        /// <param name="fileName">Fullpath of The File</param>
        /// <returns>Short Name of The file</returns>
        private string GetShortName(string fileName)
        {
            string shortName = string.Empty;
            string[] tokens;
            // Same split as GetShortFileName. Example: C:\Pkgs\Store.sms gives Store.sms, and a
            // null name throws before the dialog is shown.
            tokens = fileName.Split('\\');
            if (tokens.Length > 0)
            {
                shortName = tokens[tokens.Length - 1];
            }
            return shortName;
        }

        /// <summary>
        /// This is a ShortHand Method for showing messagedialogs following the template 
        /// 1 . Create New MessageDialog Object 
        /// 2 . Send it the MessageDialogType along with any associated data
        /// 3 . Set the Owner Window
        /// 4 . Show Dialog it
        /// </summary>
        /// <param name="messageDialogType"></param>
        /// <param name="obj"></param>
        private void ShowMessageDialog(GlobalEnumerations.MessageDialogType messageDialogType, Object obj)
        {
            // Any exception while building or showing the dialog is swallowed, so a failed error
            // dialog does not reach the caller.
            try
            {
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(messageDialogType, obj);
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
            }
            catch (Exception e)
            {
            }
        }

        #endregion
        #region Validity Checking
        /// <summary>
        /// This method checks if the strConfigLocation is valid . 
        /// starts by checking if a plugin exists that can handle the configuration file. 
        /// if no plugin exists , then it returns false . if the plugin exists , it uses the plugin to check if he file is indeed a valid file
        /// if the file is valid , it returns true , any other condition returns false 
        /// </summary>
        /// <param name="strConfigLocation">a candidate to see if its valid or not . represents a file either .ADC or .PFF ,</param>
        /// <returns>a Scanner Object that contains the DOM and/or errors</returns>
        private NGSolutionGlobals.Scanner IsValidConfiguration(string strConfigLocation)
        {
            ApplicationManager appMgr = ApplicationManager.GetManager();
            // GetScanner reads the file into a Scanner. Its State picks the error cases, and its
            // PluginState decides whether the user must agree to a version difference.
            NGSolutionGlobals.Scanner scnObj = appMgr.GetScanner(strConfigLocation, true, true);

            if (scnObj != null)
            {
                // Each known failure state shows its dialog and returns null. The tab builders
                // answer null by giving their reserved slot back.
                switch (scnObj.State)
                {
                    case GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID:
                        ShowInvalidConfiguratinError(strConfigLocation);
                        return null;
                    case GlobalEnumerations.ScannerObjectStates.NO_PLUGIN:
                        ShowConfigurationPluginNotFoundError(strConfigLocation);
                        return null;
                    case GlobalEnumerations.ScannerObjectStates.CONFIG_NOT_FOUND:
                        ShowConfigNotFoundError();
                        return null;
                    case GlobalEnumerations.ScannerObjectStates.CONFIG_OUTDATED:
                        ShowOutdatedConfigError();
                        return null;
                    case GlobalEnumerations.ScannerObjectStates.INVALID_GUID:
                        ShowMessageDialog(GlobalEnumerations.MessageDialogType.RSM_INVALID_GUID, null);
                        return null;
                    default:
                        // Only a MAJOR_MATCH or MINOR_MATCH plugin needs the user's consent. Any
                        // other plugin state returns the scanner directly.
                        if (scnObj.PluginState == GlobalEnumerations.PluginStates.MAJOR_MATCH || scnObj.PluginState == GlobalEnumerations.PluginStates.MINOR_MATCH)
                        {
                            MessageDialog msgDialog = new MessageDialog();
                            // For a multicode-capable scanner: MAJOR_MATCH with multicode
                            // programmed is refused with the incompatibility dialog; MINOR_MATCH
                            // with it programmed asks the MDF warning; MINOR_MATCH without it asks
                            // the compatible-plugin dialog. MAJOR_MATCH without multicode falls
                            // through to the generic prompt below.
                            if (IsMulticodeSupported(scnObj))
                            {
                                if (scnObj.PluginState == GlobalEnumerations.PluginStates.MAJOR_MATCH)
                                {
                                    if (IsMulticodeProgrammed(scnObj))
                                    {
                                        Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> IncompMdfData = new Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string>();
                                        // The MDF data read from the file gets the plugin's full
                                        // name, the file name without folders, and the scanner
                                        // model added before the dialog shows it.
                                        IncompMdfData = appMgr.GetIncompatibleMDFData(strConfigLocation);
                                        IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.INCOMP_PLUGIN_MODEL, scnObj.Plugin.FullNameEx);
                                        IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.CONFIGFILE_NAME, System.IO.Path.GetFileName(scnObj.ConfigFileName));
                                        IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.SCANNER_MODEL, scnObj.Model);
                                        ShowMulticodeIncompatibilityDialog(IncompMdfData);
                                        return null;
                                    }
                                }
                                else if (scnObj.PluginState == GlobalEnumerations.PluginStates.MINOR_MATCH)
                                {
                                    if (IsMulticodeProgrammed(scnObj))
                                    {
                                        // YES keeps the scanner; any other answer returns null and
                                        // the tab is not built.
                                        if (ShowCompatibleWarningMDF(scnObj) == GlobalEnumerations.MessageActionType.YES)
                                        {
                                            return scnObj;
                                        }
                                        else
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        if (ShowCompatiblePluginAvailable(scnObj) == GlobalEnumerations.MessageActionType.YES)
                                        {
                                            return scnObj;
                                        }
                                        else
                                        {
                                            return null;
                                        }
                                    }
                                }
                            }
                            // Scanners without multicode support, and MAJOR_MATCH ones without
                            // multicode programmed, reach this generic prompt. MAJOR_MATCH shows
                            // as a major mismatch and MINOR_MATCH as a minor one. The two slots
                            // that the RSMScanner dialog data fills with the scanner's model and
                            // firmware are null here.
                            IncompatiblePluginDialogData incompatPIDD = new IncompatiblePluginDialogData((scnObj.PluginState == GlobalEnumerations.PluginStates.MAJOR_MATCH) ?
                                    NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MAJOR_MISMATCH
                                    : NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH,
                                    null, scnObj.Plugin.FullNameEx, null, scnObj.Plugin.Firmware);
                            msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE, incompatPIDD);
                            msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            msgDialog.ShowDialog();
                            // Only YES keeps the scanner for the tab.
                            if (msgDialog.ActionType != GlobalEnumerations.MessageActionType.YES)
                            {
                                return null;
                            }
                        }
                        return scnObj;

                }
            }
            // A null result from GetScanner also ends here as null, without a dialog.
            return null;
        }

        /// <summary>
        /// Shows the Multicode Incompatiblity dialog
        /// </summary>
        /// <param name="IncompMdfData"></param>
        private void ShowMulticodeIncompatibilityDialog(Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> IncompMdfData)
        {
            MessageDialog msgDialog = new MessageDialog();
            msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.CONFIG_INCOMP_PLUGIN, IncompMdfData);
            msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            msgDialog.ShowDialog();
        }

        /// <summary>
        /// Same incompatibility dialog for a connected scanner rather than a file, using the
        /// SCANNER_INCOMP_PLUGIN wording.
        /// </summary>
        private void ShowMulticodeIncompatibilityDialogConnScanner(Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> IncompMdfData)
        {
            MessageDialog msgDialog = new MessageDialog();
            msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.SCANNER_INCOMP_PLUGIN, IncompMdfData);
            msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            msgDialog.ShowDialog();
        }

        /// <summary>
        /// This method returns whether the scanner is MultiCode Capable.
        /// </summary>
        /// <param name="scnObj"></param>
        /// <returns>bool value corresponding to the Multicode capablity of the scanner type</returns>
        private bool IsMulticodeSupported(NGSolutionGlobals.Scanner scnObj)
        {
            // Null counts as not supported; otherwise IsMDFSupported decides.
            if (scnObj != null)
            {
                if (scnObj.IsMDFSupported)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// This method Checks if the scanner is alredy programmed for MDF. 
        /// </summary>
        /// <param name="scnObj"></param>
        /// <returns>bool value corresponding to the whether the scanner object has Multicode programmed already</returns>
        private bool IsMulticodeProgrammed(NGSolutionGlobals.Scanner scnObj)
        {
            // Programmed means the raw parameter dictionary has the key 834 and its current value
            // text does not start with 0x00 followed by a space. Example: a value starting 0x01
            // counts as programmed, a value starting 0x00 does not, and a scanner without the key
            // is not programmed.
            return (scnObj != null && scnObj.RawParameterDictionary.ContainsKey("834") &&
                    !scnObj.RawParameterDictionary["834"].CurrentValue.Value.
                    StartsWith("0x00 "));
        }

        /// <summary>
        /// Reads the file named by item 0 of the three-item list into a new StatScanner and maps
        /// the returned state. UNINITIALIZED is the success state here. Error dialogs appear only
        /// when item 1, the short name, is not empty, so an empty name fails silently. An empty
        /// path returns false without a dialog.
        /// </summary>
        private bool IsValidStatsFile(List<string> FileName)
        {
            bool isSuccess = false;
            if (FileName[0] != null && FileName[0] != "")            // this is a solo message box
            {
                ApplicationManager appMgr = ApplicationManager.GetManager();
                StatScanner SC = new StatScanner();
                // States without a case, other than UNINITIALIZED, give false without a dialog.
                switch (appMgr.GetScannerStatistics(FileName[0], ref SC))
                {
                    case GlobalEnumerations.ScannerObjectStates.UNINITIALIZED:
                        isSuccess = true;
                        break;
                    // A corrupt file shows the read-failed dialog whatever item 1 holds.
                    case GlobalEnumerations.ScannerObjectStates.CONFIG_CORRUPT:
                        ShowConfigurationReadError();
                        break;
                    case GlobalEnumerations.ScannerObjectStates.NO_PLUGIN:
                        if (FileName[1] != null && FileName[1] != "")               //No Path but a Name , will be an empty type
                            ShowConfigurationPluginNotFoundError(Path.GetFileNameWithoutExtension(FileName[1]));
                        break;
                    case GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID:
                        if (FileName[1] != null && FileName[1] != "")
                            ShowInvalidStatFileError(Path.GetFileNameWithoutExtension(FileName[1]));
                        break;
                    case GlobalEnumerations.ScannerObjectStates.DATA_FILE_INVALID:
                        // DATA_FILE_INVALID shows the invalid-file-type dialog with the name,
                        // extension included.
                        if (FileName[1] != null && FileName[1] != "")
                            this.ShowInvalidFileError(Path.GetFileName(FileName[1]));
                        break;
                }
            }
            return isSuccess;
        }
        private void ShowStatFileNotFoundError()
        {
            // Resets the cursor before the statistics not-found dialog, since a recent-file open
            // may have set a wait cursor.
            Mouse.OverrideCursor = Cursors.Arrow;
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.STATS_PKG_NOT_FOUND);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();

        }

        /// <summary>
        /// Checks if the Package is valid
        /// </summary>
        /// <param name="packagename"></param>
        /// <returns></returns>
        private string IsValidSMSPackage(string packagename)
        {
            try
            {
                // Statuses are checked from specific to general: parse error, discontinued plugin,
                // incompatible plugin, then any status other than CONFIG_OK. The first match shows
                // its dialog and returns null.
                NGSolutionGlobals.SMSPackage pkg = NGApplicationManager.ApplicationManager.GetManager().GetSMSPackage(packagename, false);
                if (pkg.Status == GlobalEnumerations.SMSPackageStates.FILE_PARSE_ERROR)
                {
                    ShowImportFailedError();
                    return null;
                }
                if (pkg.Status == GlobalEnumerations.SMSPackageStates.DISCONTINUED)
                {
                    ShowDiscontinuedPluginError(pkg.PkgDiscontinuedPlugin);
                    return null;
                }
                if (pkg.Status == GlobalEnumerations.SMSPackageStates.INCOMPATIABLE)
                {
                    ShowIncompatiblePluginError();
                    return null;
                }
                if (pkg.Status != GlobalEnumerations.SMSPackageStates.CONFIG_OK)
                {
                    ShowInvalidSMSError(packagename);
                    return null;
                }

                // Success returns the package's own Name, which becomes the tab header.
                return (pkg.Name);
            }
            catch (Exception e)
            {
                // An exception from reading the package counts as a load failure, and the cursor
                // is reset first.
                Mouse.OverrideCursor = Cursors.Arrow;
                ShowInvalidSMSError(packagename);
                return null;
            }
        }

        /// <summary>
        /// Same as the SMS check but without the parse-error case. A package that cannot be read
        /// is shown as a load failure.
        /// </summary>
        private string IsValidStagingPackage(string packagename)
        {
            try
            {
                // The package is read with false as the second argument;
                // BuildNewStagingFlashDrivePackageTab reads it again with true after this check
                // passes.
                NGSolutionGlobals.SMSPackage pkg = NGApplicationManager.ApplicationManager.GetManager().GetSFDPackage(packagename, false);
                if (pkg.Status == GlobalEnumerations.SMSPackageStates.DISCONTINUED)
                {
                    ShowDiscontinuedPluginError(pkg.PkgDiscontinuedPlugin);
                    return null;
                }
                if (pkg.Status == GlobalEnumerations.SMSPackageStates.INCOMPATIABLE)
                {
                    ShowIncompatiblePluginError();
                    return null;
                }
                if (pkg.Status != GlobalEnumerations.SMSPackageStates.CONFIG_OK)
                {
                    ShowInvalidSFDError(packagename);
                    return null;
                }

                // Success returns the package Name used as the header.
                return (pkg.Name);
            }
            catch (Exception e)
            {
                ShowInvalidSFDError(packagename);
                return null;
            }
        }
        #endregion

        #region NewTabCreation
        /// <summary>
        /// The Data View tab has no close button, the element name dataViewTab, and a GUID shared
        /// with its view. Its help screen is registered at Count minus one, the index the tab has
        /// just taken.
        /// </summary>
        private void BuildDataViewTab(string tabheader)
        {
            Guid myGUID = Guid.NewGuid();
            NGDataView.DataViewMain dataViewMain = new DataViewMain();
            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(tabheader);
            tabItem.TabGUID = myGUID;
            tabItem.Name = "dataViewTab";
            tabItem.HideCloseButton();
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
            dataViewMain.TabGUID = myGUID;
            tabItem.Content = this.BuildDefaultGrid();
            (tabItem.Content as Grid).Children.Add(dataViewMain);
            // The tab is added before its drop-down entry, so CreateSelectionMenu appends at the
            // same index.
            ucNGCustomTabControl.Items.Add(tabItem);
            CreateSelectionMenu(tabheader);
            Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.
            NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count-1, NGHelp.HelpScreenState.DATAVIEWER);        //added for HelpFileProcessing..............            
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// This method creates a new Statistics tab with 
        /// 1 . A ListView to display the Statistic
        /// 2 . The Configuration name in the Tab Name 
        /// </summary>
        private void BuildNewStatisticsTabFromFile(List<string> FileName)
        {
            // An invalid file ends here and gives the reserved tab slot back.
            if (IsValidStatsFile(FileName) == false)
            {
                TabCount--;
                return;
            }

            // Wait cursor from here until the Start tab redraws; LoadDOM below may take time.
            Mouse.OverrideCursor = Cursors.Wait;
            Guid myGUID = Guid.NewGuid();
            StatisticsMasterView stats = new StatisticsMasterView();

            // With a short name, the header is the Statistics text, a space, and that name.
            // Without one, it is StatisticsUntitled followed by the counter, for example 1 for the
            // first, after which the counter holds 2.
            if (FileName.Count > 1)
            {
                if (FileName[1] != null && FileName[1] != "")
                {
                    _ConfigurationName = Properties.NGMasterPresentationRes.Statistics + " " + FileName[1];
                }
                else
                {
                    _ConfigurationName = Properties.NGMasterPresentationRes.StatisticsUntitled + (StatisticsTabCounter++);
                }
            }

            // Renames raised by the view go to SC_StatTabNameChanged, which renames whichever tab
            // is selected.
            stats.StatFileTabNameUpdated += new StatisticsMasterView.UpdateStatFileTabNameDelegate(this.SC_StatTabNameChanged);

            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_ConfigurationName);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
            stats.TabGUID = myGUID;
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            // The view is the first child of the grid, where the close and rename paths look for
            // it.
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(stats); }
            ucNGCustomTabControl.Items.Add(tabItem);
            CreateSelectionMenu(_ConfigurationName);
            Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.
            // The new tab is selected, and its help screen is registered at the same index.
            ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
            NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count - 1, NGHelp.HelpScreenState.CONFIG_VIEW);        //added for HelpFileProcessing..............            
            stats.RefreshRecentFiles += new StatisticsMasterView.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            // IsSavedToPC is set before LoadDOM. The close paths prompt only when it is false, so
            // an unchanged file tab closes without asking.
            stats.StatSC.IsSavedToPC = true;
            // LoadDOM receives the whole three-item list.
            stats.LoadDOM(FileName);
            ucTabStart.RefreshRecentFiles();
        }
        /// <summary>
        /// This method creates a new Statistics tab with 
        /// 1 . A ListView to display the Statistic
        /// 2 . The Configuration name in the Tab Name 
        /// </summary>
        private void BuildNewStatisticsTab(string tabheader)
        {
            // A statistics scanner-list tab always gets the StatisticsView text as its header.
            Guid myGUID = Guid.NewGuid();
            StatisticsViewScannerList stats = new StatisticsViewScannerList();
            _ConfigurationName = Properties.NGMasterPresentationRes.StatisticsView;
            // Header renames raised by the list go to SC_StatTabNameChanged.
            stats.StatTabNameChanged += new StatisticsViewScannerList.UpdateStatTabHeaderDelegate(this.SC_StatTabNameChanged);
            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_ConfigurationName);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
            stats.TabGUID = myGUID;
            stats.RefreshRecentFiles += new StatisticsViewScannerList.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(stats); }
            ucNGCustomTabControl.Items.Add(tabItem);
            CreateSelectionMenu(_ConfigurationName);
            Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.
            // The new tab is selected, and its help screen is registered at its index.
            ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
            NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count - 1, NGHelp.HelpScreenState.CONFIG_VIEW);        //added for HelpFileProcessing..............            
        }

        private void SC_StatTabNameChanged(string name)
        {
            // Renames each closable tab that is selected, which normally is only one.
            foreach (object currentItem in ucNGCustomTabControl.Items)
            {
                if (currentItem is NGCustomCloseTabPage)
                {
                    if ((currentItem as NGCustomCloseTabPage).IsSelected == true)
                    {
                        if (!string.IsNullOrEmpty(name))
                        {
                            // A name gives the Statistics text, a space, and the name. An empty
                            // name gives StatisticsUntitled with the next counter value, for
                            // example 2 when one untitled tab already exists.
                            NewConfigTab_UpdateConfigurationName((currentItem as NGCustomCloseTabPage).TabGUID, Properties.NGMasterPresentationRes.Statistics + " " + name);
                        }
                        else
                        {
                            NewConfigTab_UpdateConfigurationName((currentItem as NGCustomCloseTabPage).TabGUID, Properties.NGMasterPresentationRes.StatisticsUntitled + (StatisticsTabCounter++));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This Method Creates a new SMS Package tab and either loads a blank SMS Package or loads one from file.
        /// </summary>
        /// <param name="packagename">The Filename with the Full Path of the SMS Package to Load. if its null then a Blank SMS Package is created</param>
        private void BuildNewSMSPackageTab(string packagename)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            SMSMasterView SMS;
            Guid myGUID = Guid.NewGuid();
            // A file path is validated first. A failure restores the cursor, gives back the slot
            // reserved by the caller, and stops.
            if (!(string.IsNullOrEmpty(packagename)))
            {
                _PackageName = this.IsValidSMSPackage(packagename);
                if (_PackageName == null)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    TabCount--;
                    return;
                }
                // Validation passed, so the package is read again with true and handed to the
                // view, which starts marked as saved.
                SMS = new SMSMasterView(NGApplicationManager.ApplicationManager.GetManager().GetSMSPackage(packagename, true));
                ucTabStart.RefreshRecentFiles();      //update the recent files list in tab start if save as happened.
                SMS.IsSaved = true;
            }
            else
            {
                // A blank package. Example: with SMSTabCounter at 3 the name is the Untitled text
                // followed by 3, and the counter becomes 4. The package's GlobalData counts as
                // saved while the view's IsSaved is false.
                _PackageName = Properties.NGMasterPresentationRes.Untitled + SMSTabCounter++;
                SMS = new SMSMasterView();
                SMS.Sms_Package.Name = _PackageName;
                SMS.Sms_Package.GlobalData.IsSaved = true;
                SMS.IsSaved = false;
            }
            // Renames raised by the package view go to NewConfigTab_UpdateConfigurationName, which
            // finds this tab by the shared GUID.
            SMS.SMSPackageNameChanged += new SMSMasterView.UpdateTabHeaderDelegate(this.NewConfigTab_UpdateConfigurationName);
            SMS.TabGUID = myGUID;

            // The Sms text is the header prefix, and the drop-down entry gets the same prefix
            // through the two-argument CreateSelectionMenu.
            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_PackageName, Properties.NGMasterPresentationRes.Sms);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;


            // add the child      
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(SMS); }
            SMS.PackageFileName = _PackageName;
            SMS.RefreshRecentFiles += new SMSMasterView.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            //deactivate the previous tab here .

            if (ucNGCustomTabControl.Items.Count > 1)
            {
                // The current last tab has item 0 of its header panel made visible, and the
                // TextBlock at item 1 gets the disabled style.
                // ucNGCustomTabControl_SelectionChanged does the same for a tab losing selection.
                StackPanel headerPanel = (ucNGCustomTabControl.Items[ucNGCustomTabControl.Items.Count - 1] as NGCustomCloseTabPage).Header as StackPanel;
                if (headerPanel != null)
                {
                    headerPanel.Children[0].Visibility = Visibility.Visible;
                    TextBlock tr = headerPanel.Children[1] as TextBlock;
                    if (tr != null)
                    {
                        tr.Style = this.FindResource("TabHeaderStyleDisabled") as Style;
                    }
                }
            }

            // The tab is added before its drop-down entry, so the two share an index.
            ucNGCustomTabControl.Items.Add(tabItem);
            CreateSelectionMenu(_PackageName, Properties.NGMasterPresentationRes.Sms);
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scroll to it.
            // The new tab is selected while AdjustTab is still queued, so the scroll happens later
            // at idle priority.
            ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;

            // A package with no rules gets one rule through AddRule_Click before the user sees it.
            if (SMS.Sms_Package.Rules.Count <= 0)
            {
                SMS.AddRule_Click();
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// This method Creates a new Configuration tab and either loads a blank configuration or loads one from file
        /// </summary>
        /// <param name="configname">The Filename with the Full Path of the Configuration to Load . if its null then a Blank Configuration is created</param>
        private void BuildNewConfigTab(string configname)
        {
            Guid myGUID = Guid.NewGuid();
            TabConfig configTab = new TabConfig();
            // Consumes the one-shot C4U flag, so only this configuration opens on the RELEASENOTES
            // screen.
            if (IsC4UFlow)
            {
                configTab.CurrentView = TabConfig.ScreenType.RELEASENOTES;
                IsC4UFlow = false;
            }
            Scanner scanner = null;

            if (!(string.IsNullOrEmpty(configname)))
            {
                // IsValidConfiguration has already shown any error. A null scanner gives the
                // reserved slot back and stops.
                scanner = this.IsValidConfiguration(configname);

                if (scanner == null)
                {
                    TabCount--;
                    return;
                }

                _ConfigurationName = scanner.ConfigName;
                // A scanner without a ConfigName also gives its slot back without a tab.
                if (_ConfigurationName == null) { TabCount--; return; }

                // The Start tab's recent list is redrawn and the opened configuration is marked
                // saved.
                ucTabStart.RefreshRecentFiles();
                configTab.IsSaved = true;
            }
            else
            {
                // Blank configuration: the Untitled text followed by ConfigTabCounter, for example
                // 1 for the first, marked unsaved.
                _ConfigurationName = Properties.NGMasterPresentationRes.Untitled + ConfigTabCounter++;
                configTab.IsSaved = false;
            }

            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_ConfigurationName);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
            configTab.TabGUID = myGUID;
            // The header text is also stored on the view. Renames come back through
            // UpdateConfigurationName with the shared GUID.
            configTab.ConfigFileName = _ConfigurationName;
            configTab.UpdateConfigurationName += new TabConfig.UpdateConfigurationNameDelegate(this.NewConfigTab_UpdateConfigurationName);
            configTab.RefreshRecentFiles += new TabConfig.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(configTab); }
            if (scanner != null)
            {
                // The view loads the scanner object that validation returned.
                configTab.LoadDOM(scanner);
            }
            else if (!(string.IsNullOrEmpty(configname)))
            {
                configTab.LoadDOM(configname);
            }
            // The current last tab is restyled as not selected, as in BuildNewSMSPackageTab.
            if (ucNGCustomTabControl.Items.Count > 1)
            { //deactivate the previous tab here .
                StackPanel headerPanel = (ucNGCustomTabControl.Items[ucNGCustomTabControl.Items.Count - 1] as NGCustomCloseTabPage).Header as StackPanel;
                if (headerPanel != null)
                {
                    headerPanel.Children[0].Visibility = Visibility.Visible;
                    TextBlock tr = headerPanel.Children[1] as TextBlock;
                    if (tr != null)
                    {
                        tr.Style = this.FindResource("TabHeaderStyleDisabled") as Style;
                    }
                }
            }
            // Added after restyling the previous last tab, so Count minus one now points at this
            // tab for selection and help.
            ucNGCustomTabControl.Items.Add(tabItem);
            CreateSelectionMenu(_ConfigurationName);
            Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.
            ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
            // The help screen is registered at the index of the tab just added.
            NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count - 1, NGHelp.HelpScreenState.CONFIG_VIEW);        //added for HelpFileProcessing..............            
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// This Method Creates a new Staging and Flash Drive Package tab and either loads a blank package or loads one from file.
        /// </summary>
        /// <param name="packagename">The Filename with the Full Path of the Package to Load. if its null then a Blank Package is created</param>
        private void BuildNewStagingFlashDrivePackageTab(string packagename)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            SFDMasterView SFD;
            Guid myGUID = Guid.NewGuid();
            // Same flow as BuildNewSMSPackageTab using staging package calls: validate, then read
            // again with true, or make an untitled package named from StagingTabCounter.
            if (!(string.IsNullOrEmpty(packagename)))
            {
                _PackageName = this.IsValidStagingPackage(packagename);
                if (_PackageName == null)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    TabCount--;
                    return;
                }
                SFD = new SFDMasterView(NGApplicationManager.ApplicationManager.GetManager().GetSFDPackage(packagename, true));
                ucTabStart.RefreshRecentFiles();      //update the recent files list in tab start if save as happened.
                SFD.IsSaved = true;
            }
            else
            {
                _PackageName = Properties.NGMasterPresentationRes.Untitled + StagingTabCounter++;
                SFD = new SFDMasterView();
                SFD.Staging_Package.Name = _PackageName;
                SFD.Staging_Package.GlobalData.IsSaved = true;
                SFD.IsSaved = false;
            }
            SFD.StagPackageNameChanged += new SFDMasterView.UpdateTabHeaderDelegate(this.NewConfigTab_UpdateConfigurationName);
            SFD.TabGUID = myGUID;

            // The FlashDrive text is the header prefix, and the drop-down entry gets it too.
            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_PackageName, Properties.NGMasterPresentationRes.FlashDrive);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;


            // add the child      
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(SFD); }
            SFD.PackageFileName = _PackageName;
            SFD.RefreshRecentFiles += new SFDMasterView.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            //deactivate the previous tab here .

            if (ucNGCustomTabControl.Items.Count > 1)
            {
                // The current last tab is restyled as not selected before the new one is added.
                StackPanel headerPanel = (ucNGCustomTabControl.Items[ucNGCustomTabControl.Items.Count - 1] as NGCustomCloseTabPage).Header as StackPanel;
                if (headerPanel != null)
                {
                    headerPanel.Children[0].Visibility = Visibility.Visible;
                    TextBlock tr = headerPanel.Children[1] as TextBlock;
                    if (tr != null)
                    {
                        tr.Style = this.FindResource("TabHeaderStyleDisabled") as Style;
                    }
                }
            }

            ucNGCustomTabControl.Items.Add(tabItem);
            CreateSelectionMenu(_PackageName, Properties.NGMasterPresentationRes.FlashDrive);
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scroll to it.
            ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;

            // A package with no rules gets one rule through AddRule_Click.
            if (SFD.Staging_Package.Rules.Count <= 0)
            {
                SFD.AddRule_Click();
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Builds a configuration tab from a connected scanner. The header starts as the scanner's
        /// trimmed ConfigName, or UntitledUsb when that is blank. The tab is added only if LoadDOM
        /// succeeds, and the header then shows the trimmed name read into the DOM.
        /// </summary>
        private void BuildNewConfigTab(RSMScanner scanner)
        {
            Guid myGUID = Guid.NewGuid();
            TabConfig configTab = new TabConfig();

            if (scanner != null && scanner.ConfigName.Trim() != "")
                _ConfigurationName = scanner.ConfigName.Trim();
            else
                _ConfigurationName = Properties.NGMasterPresentationRes.UntitledUsb;

            // Configurations read from a scanner start unsaved with IsLoadedFromScanner set, so
            // CloseConfigurationTab always checks them for changes.
            configTab.IsSaved = false;
            configTab.IsLoadedFromScanner = true;

            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_ConfigurationName);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
            configTab.TabGUID = myGUID;
            configTab.ConfigFileName = _ConfigurationName;
            configTab.UpdateConfigurationName += new TabConfig.UpdateConfigurationNameDelegate(this.NewConfigTab_UpdateConfigurationName);
            configTab.RefreshRecentFiles += new TabConfig.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(configTab); }
            if (scanner != null)
            {
                // When LoadDOM fails, the tab and its view are never added to the control or the
                // menu.
                if (configTab.LoadDOM(scanner))
                {
                    // The header and stored name switch to the name found in the loaded DOM.
                    configTab.ConfigFileName = configTab.DOMScannerObj.ConfigName.Trim();
                    tabItem.DisplayValue = configTab.ConfigFileName;

                    if (ucNGCustomTabControl.Items.Count > 1)
                    { //deactivate the previous tab here .
                        StackPanel headerPanel = (ucNGCustomTabControl.Items[ucNGCustomTabControl.Items.Count - 1] as NGCustomCloseTabPage).Header as StackPanel;
                        if (headerPanel != null)
                        {
                            headerPanel.Children[0].Visibility = Visibility.Visible;
                            TextBlock tr = headerPanel.Children[1] as TextBlock;
                            if (tr != null)
                            {
                                tr.Style = this.FindResource("TabHeaderStyleDisabled") as Style;
                            }
                        }
                    }
                    // Added after the previous last tab is restyled; then AdjustTab runs, the tab
                    // is selected, and its menu entry and help screen are added at its index.
                    ucNGCustomTabControl.Items.Add(tabItem);
                    Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.

                    ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
                    CreateSelectionMenu(_ConfigurationName);
                    NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count - 1, NGHelp.HelpScreenState.CONFIG_VIEW);        //added for HelpFileProcessing..............            
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Same as the RSMScanner overload with UntitledRs232 as the fallback name. Here the header
        /// keeps the scanner's name after loading.
        /// </summary>
        private void BuildNewConfigTab(SPCIScanner scanner)
        {
            Guid myGUID = Guid.NewGuid();
            TabConfig configTab = new TabConfig();

            if (scanner != null && scanner.ConfigName.Trim() != "")
                _ConfigurationName = scanner.ConfigName.Trim();
            else
                _ConfigurationName = Properties.NGMasterPresentationRes.UntitledRs232;

            configTab.IsSaved = false;
            configTab.IsLoadedFromScanner = true;

            NGCustomCloseTabPage tabItem = new NGCustomCloseTabPage(_ConfigurationName);
            tabItem.TabGUID = myGUID;
            tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
            configTab.TabGUID = myGUID;
            configTab.ConfigFileName = _ConfigurationName;
            configTab.UpdateConfigurationName += new TabConfig.UpdateConfigurationNameDelegate(this.NewConfigTab_UpdateConfigurationName);
            configTab.RefreshRecentFiles += new TabConfig.RefreshRecentFileDelegate(this.NewConfigTab_RefreshRecentFiles);
            tabItem.Content = this.BuildDefaultGrid();
            Grid GridToBeAdded = (tabItem.Content as Grid);
            if (GridToBeAdded != null) { GridToBeAdded.Children.Add(configTab); }
            if (scanner != null)
            {
                // Only a successful load adds the tab, restyles the previous one, and registers
                // menu and help entries.
                if (configTab.LoadDOM(scanner))
                {
                    if (ucNGCustomTabControl.Items.Count > 1)
                    { //deactivate the previous tab here .
                        StackPanel headerPanel = (ucNGCustomTabControl.Items[ucNGCustomTabControl.Items.Count - 1] as NGCustomCloseTabPage).Header as StackPanel;
                        if (headerPanel != null)
                        {
                            headerPanel.Children[0].Visibility = Visibility.Visible;
                            TextBlock tr = headerPanel.Children[1] as TextBlock;
                            if (tr != null)
                            {
                                tr.Style = this.FindResource("TabHeaderStyleDisabled") as Style;
                            }
                        }
                    }
                    ucNGCustomTabControl.Items.Add(tabItem);
                    Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.

                    ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
                    CreateSelectionMenu(_ConfigurationName);
                    NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count - 1, NGHelp.HelpScreenState.CONFIG_VIEW);        //added for HelpFileProcessing..............            
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        #endregion
        /// <summary>
        /// This method adjusts the newly added tab so that when its created or laoded , its in view instead of not being shown , 
        /// sometimes the tab appears in limbo and needs to be scrolled into view
        /// it does so , by recieveing a Notification from the Dispatcher to adjust the tab after the tab has completed loading
        /// </summary>
        /// <param name="Tab">The Tab that is to be in view</param>
        private void AdjustTab(NGCustomCloseTabPage Tab)
        {
            // With only Start and one other item nothing is scrolled. The stack panel child at
            // Count minus one is the newest tab, which is brought into view before paging right.
            if (_ScrollStackPanel != null && ucNGCustomTabControl.Items.Count > 2)
            {

                (_ScrollStackPanel.Children[ucNGCustomTabControl.Items.Count - 1] as NGCustomCloseTabPage).BringIntoView();
                _ScrollStackPanel.PageRight();
            }
            // Opening a tab from the flash drive import dialog closes that dialog here once the
            // tab is in place.
            if (DialogShowingForStagingImport.IsActive)
            {
                DialogShowingForStagingImport.Close();
            }
        }

        /// <summary>
        /// This method updates the header of the tab when the filename of the configuration is saved.
        /// </summary>
        /// <param name="GUID">GUID for Identification</param>
        /// <param name="name">The name to be updated</param>
        private void NewConfigTab_UpdateConfigurationName(Guid GUID, string name)
        {
            // Starts at 1 to skip the Start tab. The drop-down entry at the same index is renamed
            // too, so one GUID updates both the header and the menu caption.
            for (int counter = 1; counter < ucNGCustomTabControl.Items.Count; ++counter)
            {
                if ((ucNGCustomTabControl.Items[counter] as NGCustomCloseTabPage).TabGUID == GUID)
                {
                    (ucNGCustomTabControl.Items[counter] as NGCustomCloseTabPage).UpdateHeaderText(name);
                    (TabMenuItemListView.Items[counter] as NGListViewItem).UpdateCaption(name);
                }
            }
        }

        /// <summary>
        /// Call this method to update the recent files from the recent file Stream .
        /// This method is a callback method from the Configuration tab that needs to writes to the recent files Stream when a save occurs
        /// </summary>
        private void NewConfigTab_RefreshRecentFiles()
        {
            // Redraws the Start tab's recent-file list.
            ucTabStart.RefreshRecentFiles();
        }

        /// <summary>
        /// This method is for loading discovery option of a btscanner , we check how many scanners are tethered to this scanner ,
        /// if its none then we end up show the messagedialog if its one we continue loading , otherwise we show the popup dialog with a list of scanners to load configuration from
        /// </summary>
        /// <param name="scanner"></param>
        /// <param name="btScannerList"></param>
        private void GetRSMScanner(RSMScanner scanner, List<RSMScanner> btScannerList)
        {
            // A Bluetooth master has no configuration of its own to read here; its single slave is
            // loaded instead.
            if (scanner.BluetoothState == RSMScannerBluetoothInterfaceStates.bsBTMaster)
            {
                List<RSMScanner> slavesList = new List<RSMScanner>();
                //check how many scanners are tethered and take action accordingly 
                //if one is tethered load that directly
                slavesList = btScannerList.FindAll((RSMScanner s) => s.ParentScannerID == scanner.Id);
                if (slavesList == null || slavesList.Count == 0)
                {
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.SELECTED_BT_HAS_NO_SLAVES);
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                    //the configuration cannot be read in
                    return;
                }
                else if (slavesList.Count > 1)
                {
                    // More than one slave cannot be chosen between here, so the dialog ends the
                    // request.
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.SELECTED_BT_HAS_MULTIPLE_SLAVES);
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                    //the configuration cannot be read in
                    return;
                }
                else
                {
                    slavesList[0].SecondaryScanner = scanner;        // Assign the Driver Scanner to this slave scanner.
                    // The slave is loaded with the master attached as its SecondaryScanner.
                    GetRSMScanner(slavesList[0]);
                }
            }
            else
            {
                GetRSMScanner(scanner);
            }
        }

        /// <summary>
        /// This method gets the config information from the RSM Scanner and creates a configuration tab and loads it with the config that is 
        /// located on the scanner . 
        /// </summary>
        /// <param name="scanner">The scanner object that contains the config we need to load up </param>
        private void GetRSMScanner(RSMScanner scanner)
        {
            // Reserves a slot and builds synchronously through the RSMScanner overload of
            // BuildNewConfigTab.
            if (TabCount < 20)
            {
                try
                {
                    TabCount++;
                    Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnGetRSMScannerDelegate(BuildNewConfigTab), scanner);
                }
                catch (System.Reflection.TargetInvocationException targInvEx)
                {
                    // A TargetInvocationException from the build resets the cursor, writes a
                    // console line, and asks the host to close the application.
                    Mouse.OverrideCursor = Cursors.Arrow;
                    Console.WriteLine("TargetInvocationException caught in MainTabController.xaml.cs");
                    if (CloseApplicationCalled != null)
                        CloseApplicationCalled();
                    return;
                }
                // Refreshes the template parts once the tab has been added.
                SetVisibilityBinderForMenu();
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                ShowMaxTabError();
            }
        }

        private void MainTabController_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Every mouse press in the control gives the visible configuration tab a chance to
            // close its search bar, passing the clicked visual.
            Visual vis = e.OriginalSource as Visual;
            this.CloseSearchExpander(vis);
        }

        public void CloseSearchExpander(Visual vis)
        {
            foreach (TabItem currentItem in ucNGCustomTabControl.Items)
            {
                if (currentItem is NGCustomCloseTabPage)
                {
                    // Only the first TabConfig that is visible is asked; the loop stops there.
                    if (((currentItem as NGCustomCloseTabPage).Content as Grid).Children[0].GetType().ToString().Equals("NGConfigTabContent.TabConfig") &&
                        ((currentItem as NGCustomCloseTabPage).Content as Grid).Children[0].IsVisible == true)
                    {

                        ((((currentItem as NGCustomCloseTabPage).Content as Grid).Children[0]) as TabConfig).CloseSearchBar(vis);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// This Method is what a user calls from the Tools Menu , to see if there are any Connected Scanners from the RSM that can be 
        /// configured , then these are initially checked against the PlugInManager to see if any compatible plugins are loaded , if they are not 
        /// then the GetNewPlugins frame is shown , which allows the user to load up to the latest plugin .
        /// If the plugin does exist then it gets the Configuration of the plugin from each scanner and loads it into its own tab based on the count
        /// If we cannot find the plugins in the current folder , then again either the system has none attached of the APM is running with a wrong path
        /// </summary>
        public void ModifyConnectedScanners()
        {
            // With the discovered-scanner tab open the request goes there instead, in NONE mode,
            // which shows the connect prompt.
            if (!ApplicationManager.GetManager().IsDSLTabOpen)
            {
                
                Mouse.OverrideCursor = Cursors.Wait;
                List<RSMScanner> TempScannerList;  //get from factory
                ApplicationManager appMgr = ApplicationManager.GetManager();
                // A failed call or a null list ends with the no-scanner dialog. Its YES answer
                // runs this method again.
                RSMStatus status = appMgr.RSMControl.GetLocalScanners(out TempScannerList);
                if (status != RSMStatus.OK || TempScannerList == null)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.NONE);
                    return;
                }

                // Scanners whose BluetoothState is ordered after bsBTMaster move to their own
                // list. A removal at i leaves i unchanged, so the scanner that slides into
                // position i is not skipped. They stay available for the master-to-slave lookup in
                // GetRSMScanner.
                List<RSMScanner> TempScannerListBT = new List<RSMScanner>();
                int i = 0;
                if (TempScannerList != null)
                {
                    while (i < TempScannerList.Count)
                    {
                        if (TempScannerList[i].BluetoothState > RSMScannerBluetoothInterfaceStates.bsBTMaster)
                        {
                            TempScannerListBT.Add(TempScannerList[i]);
                            TempScannerList.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }

                if (status == RSMStatus.OK && TempScannerList != null)            // we need to see if there is any scanners attached to the system at all . 
                {
                    // Nothing left after moving the Bluetooth entries means no scanner to read.
                    if (TempScannerList.Count <= 0)
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.NONE);
                    }
                    else
                    {
                        if (TempScannerList.Count == 1)         // if there is a single scanner attached we can load that configuration directly , no user interaction required
                        {
                            // A single scanner whose plugin is loaded and available opens at once.
                            // Otherwise the latest plugin decides whether the user may continue.
                            if (TempScannerList[0].PlugIn != null && TempScannerList[0].PlugIn.IsAvailable)
                            {
                                this.GetRSMScanner(TempScannerList[0], TempScannerListBT);
                            }
                            else
                            {
                                if (TempScannerList[0].LatestPlugIn.IsAvailable)
                                {
                                    NGSolutionGlobals.Scanner tempScnner = null;
                                    // For a multicode-capable scanner, the firmware comparison
                                    // against the latest plugin decides. MAJOR_MISMATCH with
                                    // multicode programmed is refused. MINOR_MISMATCH asks the MDF
                                    // warning, or the compatible-plugin dialog without multicode.
                                    // Every other case falls to the plain compatible-plugin prompt
                                    // below.
                                    tempScnner = appMgr.GetScanner(TempScannerList[0]);
                                    if (tempScnner != null && IsMulticodeSupported(tempScnner))
                                    {
                                        if (appMgr.CompareFirmware(TempScannerList[0].Firmware, TempScannerList[0].LatestPlugIn.Firmware)
                                                == NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MAJOR_MISMATCH)
                                        {
                                            if (IsMulticodeProgrammed(tempScnner))
                                            {
                                                Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> IncompMdfData = new Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string>();
                                                IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.INCOMP_PLUGIN_MODEL, tempScnner.Plugin.FullNameEx);
                                                IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.SCANNER_MODEL, TempScannerList[0].Model);
                                                IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.SCANNER_FIRMWARE, TempScannerList[0].Firmware);
                                                // The incompatibility dialog shows the plugin name,
                                                // the scanner model and the scanner firmware; the
                                                // request then ends.
                                                ShowMulticodeIncompatibilityDialogConnScanner(IncompMdfData);
                                                return;
                                            }
                                        }
                                        else if (appMgr.CompareFirmware(TempScannerList[0].Firmware, TempScannerList[0].LatestPlugIn.Firmware)
                                                == NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH)
                                        {
                                            if (IsMulticodeProgrammed(tempScnner))
                                            {
                                                if (ShowCompatibleWarningMDF(TempScannerList[0]) == GlobalEnumerations.MessageActionType.YES)
                                                {
                                                    this.GetRSMScanner(TempScannerList[0], TempScannerListBT);
                                                    return;
                                                }
                                                else
                                                {
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                if (ShowCompatiblePluginAvailable(TempScannerList[0]) == GlobalEnumerations.MessageActionType.YES)
                                                {
                                                    this.GetRSMScanner(TempScannerList[0], TempScannerListBT);
                                                    return;
                                                }
                                                else
                                                {
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    // Reached for scanners without multicode support and for
                                    // mismatches the multicode checks did not settle. YES opens
                                    // the configuration.
                                    if (ShowCompatiblePluginAvailable(TempScannerList[0]) == GlobalEnumerations.MessageActionType.YES)
                                    {
                                        this.GetRSMScanner(TempScannerList[0], TempScannerListBT);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // No available latest plugin: the no-plugin dialog names the
                                    // scanner and the request ends.
                                    Mouse.OverrideCursor = Cursors.Arrow;
                                    ShowNoPlugInAvailable(TempScannerList[0]);
                                    return;
                                }                                
                            }                            
                        }
                        else
                        {
                            // Several scanners. A master is a scanner whose ParentScannerID is 0
                            // or less. More than one master sends the user to the
                            // discovered-scanner tab; otherwise a popup lists the scanners.
                            // Example: a master with Id 5 and a slave whose parent is 5 count as
                            // one master, so the popup is shown.
                            int masterCoutner = 0;
                            for (int plugCounter = 0; plugCounter < TempScannerList.Count; plugCounter++)
                            {
                                if (TempScannerList[plugCounter].ParentScannerID <= 0)
                                {
                                    masterCoutner++;
                                }
                            }
                            if (masterCoutner > 1)
                            {
                                ViewUSBScanners(string.Empty, NGSolutionGlobals.GlobalEnumerations.FindScannerMode.NONE);
                            }
                            else
                            {


                                Mouse.OverrideCursor = Cursors.Arrow;
                                ConfigPopupDialog ccDialog = new ConfigPopupDialog();
                                ccDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                // The popup lists the remaining scanners and returns the picked
                                // one, or null when cancelled.
                                ccDialog.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_LOAD, TempScannerList);
                                ccDialog.ShowDialog();
                                if (ccDialog.ReturnDataObject != null)           // they selected o nto cancel
                                {
                                    Mouse.OverrideCursor = Cursors.Wait;
                                    RSMScanner TempScanner = ccDialog.ReturnDataObject as RSMScanner;     // just to be sure.
                                    // The picked scanner goes through the same plugin checks as
                                    // the single-scanner case, plus a message for a
                                    // PLUGIN_NOT_PAIRED plugin.
                                    ScannerPlugIn supportedPlugin = appMgr.GetSupportedPlugin(TempScanner);
                                    if (supportedPlugin != null && supportedPlugin.IsAvailable)
                                    {
                                        this.GetRSMScanner(TempScanner, TempScannerListBT);
                                    }
                                    else if (supportedPlugin != null && supportedPlugin.Status == GlobalEnumerations.ScannerPluginStatuses.PLUGIN_NOT_PAIRED)
                                    {
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                        this.ShowFirmwareDownloadNoPairedScannerError();

                                    }
                                    else if (TempScanner != null && TempScanner.LatestPlugIn.IsAvailable)
                                    {
                                        NGSolutionGlobals.Scanner tempScnner = null;
                                        tempScnner = appMgr.GetScanner(TempScanner);
                                        // Same multicode decision as the single-scanner case,
                                        // using the picked scanner's firmware against its latest
                                        // plugin.
                                        if (tempScnner != null && IsMulticodeSupported(tempScnner))
                                        {
                                            if (appMgr.CompareFirmware(TempScanner.Firmware, TempScanner.LatestPlugIn.Firmware)
                                                    == NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MAJOR_MISMATCH)
                                            {
                                                if (IsMulticodeProgrammed(tempScnner))
                                                {
                                                    Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> IncompMdfData = new Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string>();
                                                    IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.INCOMP_PLUGIN_MODEL, tempScnner.Plugin.FullNameEx);
                                                    IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.SCANNER_MODEL, TempScanner.Model);
                                                    IncompMdfData.Add(GlobalEnumerations.IncompatibleMDFInfo.SCANNER_FIRMWARE, TempScanner.Firmware);
                                                    ShowMulticodeIncompatibilityDialogConnScanner(IncompMdfData);
                                                    return;
                                                }
                                            }
                                            else if (appMgr.CompareFirmware(TempScanner.Firmware, TempScanner.LatestPlugIn.Firmware)
                                                    == NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH)
                                            {
                                                if (IsMulticodeProgrammed(tempScnner))
                                                {
                                                    if (ShowCompatibleWarningMDF(TempScanner) == GlobalEnumerations.MessageActionType.YES)
                                                    {
                                                        this.GetRSMScanner(TempScanner, TempScannerListBT);
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    if (ShowCompatiblePluginAvailable(TempScanner) == GlobalEnumerations.MessageActionType.YES)
                                                    {
                                                        this.GetRSMScanner(TempScanner, TempScannerListBT);
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        // Plain compatible-plugin prompt; YES opens the picked
                                        // scanner's configuration.
                                        if (ShowCompatiblePluginAvailable(TempScanner) == GlobalEnumerations.MessageActionType.YES)
                                        {
                                            this.GetRSMScanner(TempScanner, TempScannerListBT);
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // No plugin can handle the picked scanner: the no-plugin
                                        // dialog names it.
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                        ShowNoPlugInAvailable(TempScanner);
                                        return;
                                    } 
                                }
                            }
                        }
                    }
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.NONE);
                    return;
                }
            }
            else
            {
                // The discovered-scanner tab is open, so it is selected and the connect prompt
                // shown.
                ViewUSBScanners(string.Empty, GlobalEnumerations.FindScannerMode.NONE);
            }
        }
        /// <summary>
        /// Method to show the MDF compatiblity scenario
        /// </summary>
        /// <param name="TempScanner"></param>
        /// <returns></returns>
        private GlobalEnumerations.MessageActionType ShowCompatibleWarningMDF(NGSolutionGlobals.Scanner TempScanner)
        {
            MessageDialog dialog = new MessageDialog();
            // The mismatch level comes from PluginState: MAJOR_MATCH shows as MAJOR_MISMATCH and
            // anything else as MINOR_MISMATCH, with the plugin's name and firmware. The two slots
            // that the RSMScanner overload fills with the scanner's model and firmware are null
            // here.
            IncompatiblePluginDialogData incompatPIDD = new IncompatiblePluginDialogData((TempScanner.PluginState == GlobalEnumerations.PluginStates.MAJOR_MATCH) ?
                                        NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MAJOR_MISMATCH
                                        : NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH,
                                        null, TempScanner.Plugin.FullNameEx, null, TempScanner.Plugin.Firmware);
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE_MDF, incompatPIDD);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            // Any answer other than YES, closing the dialog included, maps to NO.
            if (dialog.ActionType != GlobalEnumerations.MessageActionType.YES)
            {
                return GlobalEnumerations.MessageActionType.NO;
            }
            else
            {
                return GlobalEnumerations.MessageActionType.YES;
            }
        }

        /// <summary>
        /// Overloaded Method to show the MDF compatiblity scenario
        /// </summary>
        /// <param name="scanner"></param>
        /// <returns></returns>
        private GlobalEnumerations.MessageActionType ShowCompatibleWarningMDF(NGSolutionGlobals.RSMScanner scanner)
        {
            MessageDialog dialog = new MessageDialog();
            // For a connected scanner, the mismatch level is computed by CompareFirmware on the
            // scanner's firmware and the latest plugin's firmware, and the model and both firmware
            // strings are passed to the dialog.
            NGSolutionGlobals.IncompatiblePluginDialogData ipdData =
                new NGSolutionGlobals.IncompatiblePluginDialogData(
            NGApplicationManager.ApplicationManager.GetManager().CompareFirmware(scanner.Firmware, scanner.LatestPlugIn.Firmware), scanner.Model,
                scanner.LatestPlugIn.FullNameEx, scanner.Firmware, scanner.LatestPlugIn.Firmware);
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE_MDF, ipdData);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            // YES passes through; every other answer becomes NO.
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
            {
                return GlobalEnumerations.MessageActionType.YES;
            }
            else
            {
                return GlobalEnumerations.MessageActionType.NO;
            }
        }
        /// <summary>
        /// this method handles the IncompatiblePluginDialog when a compatible plugin is found for version mismatch.
        /// </summary>
        /// <param name="scanner"></param>
        /// <returns></returns>
        private GlobalEnumerations.MessageActionType ShowCompatiblePluginAvailable(NGSolutionGlobals.RSMScanner scanner)
        {
            MessageDialog dialog = new MessageDialog();
            // Same dialog data as the RSMScanner MDF warning, shown with the
            // COMPATIBLE_FIRMWARE_AVAILABLE wording instead.
            NGSolutionGlobals.IncompatiblePluginDialogData ipdData =
                new NGSolutionGlobals.IncompatiblePluginDialogData(
            NGApplicationManager.ApplicationManager.GetManager().CompareFirmware(scanner.Firmware, scanner.LatestPlugIn.Firmware), scanner.Model,
                scanner.LatestPlugIn.FullNameEx, scanner.Firmware, scanner.LatestPlugIn.Firmware);
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE, ipdData);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
            {
                return GlobalEnumerations.MessageActionType.YES;
            }
            else
            {
                return GlobalEnumerations.MessageActionType.NO;
            }
        }

        /// <summary>
        /// Overloaded Method used for DSL window
        /// </summary>
        /// <param name="scanner"></param>
        /// <returns></returns>
        private GlobalEnumerations.MessageActionType ShowCompatiblePluginAvailable(NGSolutionGlobals.Scanner scanner)
        {
            MessageDialog dialog = new MessageDialog();
            // Mismatch level from PluginState, as in the Scanner overload of the MDF warning, with
            // the model and scanner firmware slots left null.
            NGSolutionGlobals.IncompatiblePluginDialogData ipdData =
                new NGSolutionGlobals.IncompatiblePluginDialogData((scanner.PluginState == GlobalEnumerations.PluginStates.MAJOR_MATCH) ?
                                        NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MAJOR_MISMATCH
                                        : NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH,
                                        null, scanner.Plugin.FullNameEx, null, scanner.Plugin.Firmware);
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.COMPATIBLE_FIRMWARE_AVAILABLE, ipdData);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
            {
                return GlobalEnumerations.MessageActionType.YES;
            }
            else
            {

                return GlobalEnumerations.MessageActionType.NO;
            }
        }

        /// <summary>
        /// This Method is called when the System Menu item "Use PNP SPCI" is clicked , it creates a configuration 
        /// based on the values read from the scanner and loads it up in a new configuration tab , and then exits the DSL
        /// </summary>
        private void GetParametersSPCI()
        {
            ConfigPopupDialog ccDialog = new ConfigPopupDialog();   // if zero or one is available we can move forward with it without hassling the user.  
            ccDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            ccDialog.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_SPCI, "");   // since we pass in a Datacollection 
            ccDialog.ShowDialog();                  // we will always get one back this way .
            // Only an object whose type name ends with SPCIScanner opens a tab; a cancelled popup
            // does nothing.
            if (ccDialog.ReturnDataObject != null &&                           // they selected a scanner to view the SPCI data for  . so now we want to get this into a listview and in a tab
                ccDialog.ReturnDataObject.GetType().ToString().EndsWith("SPCIScanner"))
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Builds synchronously without reserving a TabCount slot.
                BuildNewConfigTab(ccDialog.ReturnDataObject as SPCIScanner);
            }
        }

        public void LoadConfiguration()
        {
            // Loading to a scanner is refused while the discovered-scanner tab is open, with the
            // CONNECTED_SCANNERS message.
            if (ApplicationManager.GetManager().IsDSLTabOpen)
            {
                MessageDialog msgLoadConfiguration = new MessageDialog();
                msgLoadConfiguration.SetMessageDialogType(GlobalEnumerations.MessageDialogType.CONNECTED_SCANNERS);
                msgLoadConfiguration.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                msgLoadConfiguration.ShowDialog();
                return;
            }
            // One picked file goes to LoadDOM in load mode; cancelling does nothing.
            string configFile = OpenConfigFileToProgram();
            if (configFile != null)
            {
                LoadDOM(configFile, false);
            }
        }
        private void ShowLoadConfiguration(string fileName, NGSolutionGlobals.Scanner domObject)
        {
            // Opens the find-scanner dialog in CONFIG_LOAD context and NONE mode for fileName and
            // its scanner object. The dialog is kept in DialogShowingConfigLoad while open so that
            // CloseApplication can ask it to close.
            if (domObject != null)
            {
                FindScannerFlow flow = new FindScannerFlow();
                this.DialogShowingConfigLoad = new ConfigPopupDialog();
                flow.Conntext = GlobalEnumerations.ScannerContext.CONFIG_LOAD;
                flow.Mode = GlobalEnumerations.FindScannerMode.NONE;
                flow.ConfigurationFile = fileName;
                flow.ScannerObject = domObject;
                DialogShowingConfigLoad.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_FIND_SCANNER, flow);
                DialogShowingConfigLoad.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                DialogShowingConfigLoad.ShowDialog();
                if (DialogShowingConfigLoad.ReturnDataObject != null)
                {
                    // ReturnDataObject is checked to be a string by its type name before the cast,
                    // and the string DSL opens the discovered-scanner tab in SEARCH mode.
                    if (DialogShowingConfigLoad.ReturnDataObject.GetType().ToString().ToUpper().EndsWith("STRING"))
                    {
                        if ((string)DialogShowingConfigLoad.ReturnDataObject == "DSL")
                            ViewUSBScanners(string.Empty, GlobalEnumerations.FindScannerMode.SEARCH);
                    }
                }
                // Cleared once the dialog is done, so CloseApplication no longer sees it.
                DialogShowingConfigLoad = null;
            }
        }


        public void PrintBarcodes()
        {
            // Same file choice as LoadConfiguration, but LoadDOM runs in printing mode, and the
            // discovered-scanner tab is not checked.
            string configFile = OpenConfigFileToProgram();
            if (configFile != null)
            {
                LoadDOM(configFile, true);
            }
        }

        private string OpenConfigFileToProgram()
        {
            string[] configFiles;
            configFiles = NGSolutionGlobals.NGCommonDialogs.OpenConfiguration(ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/location"),
                           ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/filter"), false);
            // Single-select dialog; the first path is returned, or null on cancel.
            if (configFiles != null && configFiles.Length != 0)
            {
                return configFiles[0];
            }
            return null;
        }
        /// <summary>
        /// Validates the configuration file and either loads it to a scanner or prints its barcodes
        /// </summary>
        /// <param name="strConfigLocation"></param>
        /// <param name="isConfigPrintingtMode"></param>
        public void LoadDOM(string strConfigLocation, bool isConfigPrintingtMode)
        {
            NGSolutionGlobals.Scanner scnObj = NGApplicationManager.ApplicationManager.GetManager().GetScanner(strConfigLocation, true, true);
            // A null result from GetScanner is turned into an ApplicationException for the caller.
            if (scnObj == null)
                throw (new ApplicationException("Critical Error"));
            // Both operands of & are evaluated. A family that cannot print barcodes is refused
            // only in printing mode.
            if (NGApplicationManager.ApplicationManager.GetManager().IsScannerNotSupportForBarcodePrint(scnObj.Family) & isConfigPrintingtMode)
            {
                ShowMessageDialog(GlobalEnumerations.MessageDialogType.CIOO_NOT_SUPPORT_BARCODE_PRINT_CFG, null);
                return;
            }
            // Each failure state shows its dialog and stops. Corrupt files are caught here too,
            // and no plugin-match prompt is shown.
            switch (scnObj.State)
            {
                case GlobalEnumerations.ScannerObjectStates.CONFIG_FILE_INVALID:
                    ShowInvalidConfiguratinError(strConfigLocation);
                    return;
                case GlobalEnumerations.ScannerObjectStates.NO_PLUGIN:
                    ShowConfigurationPluginNotFoundError(strConfigLocation);
                    return;
                case GlobalEnumerations.ScannerObjectStates.CONFIG_OUTDATED:
                    ShowOutdatedConfigError();
                    return;
                case GlobalEnumerations.ScannerObjectStates.CONFIG_CORRUPT:
                case GlobalEnumerations.ScannerObjectStates.CORRUPTED:
                    ShowConfigurationReadError();
                    return;
                case GlobalEnumerations.ScannerObjectStates.INVALID_GUID:
                    ShowMessageDialog(GlobalEnumerations.MessageDialogType.RSM_INVALID_GUID, null);
                    return;
                default:
                    // Load mode checks IsMDFLoadRestriction first, then opens the find-scanner
                    // flow. Printing mode opens the barcode report dialog with the scanner object.
                    if (isConfigPrintingtMode == false)
                    {
                        if (IsMDFLoadRestriction(scnObj, strConfigLocation) == true)
                        {
                            return;
                        }
                        ShowLoadConfiguration(strConfigLocation, scnObj);
                    }
                    else
                    {
                        ConfigPopupDialog ccDialog = new ConfigPopupDialog();        //for print, font path validation
                        ccDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                        ccDialog.SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALONTYPE_PRINT_BARCODES, scnObj);   // since we pass in a Datacollection 
                        ccDialog.ShowDialog();
                    }
                    return;
            }
        }


        /// <summary>
        /// Blocks loading when a connected scanner compatible with the configuration differs from
        /// it by a minor firmware version and the configuration has multicode programmed. The
        /// firmware compared is the configuration plugin firmware from the file's MDF data when
        /// present, otherwise the plugin's own firmware. The first blocking scanner shows the error
        /// and returns true; no compatible scanner, or a failed lookup, returns false.
        /// </summary>
        private bool IsMDFLoadRestriction(NGSolutionGlobals.Scanner tempScanner, string filename)
        {
            List<RSMScanner> TempScanners;  //get from factory
            if (NGApplicationManager.ApplicationManager.GetManager().RSMControl.GetLocalScanners(out TempScanners) == RSMStatus.OK && TempScanners != null)
            {
                for (int iscn = 0; iscn < TempScanners.Count; iscn++)
                {
                    // Only scanners the manager rates COMPATIBLE with the configuration are
                    // compared.
                    if (NGApplicationManager.ApplicationManager.GetManager().RSMScannerCompatibility(TempScanners[iscn], tempScanner) ==
                        GlobalEnumerations.ConfigurationCompatibilities.COMPATIBLE)
                    {
                        NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes retVal;
                        // With a plugin installed, the MDF data read from the file may name the
                        // firmware to compare against. With NOT_INSTALLED, the plugin firmware is
                        // used directly.
                        if (tempScanner.PluginState != GlobalEnumerations.PluginStates.NOT_INSTALLED)
                        {
                            Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> incompMdfData = NGApplicationManager.ApplicationManager.GetManager().GetIncompatibleMDFData(filename);
                            retVal = NGApplicationManager.ApplicationManager.GetManager().CompareFirmware(
                                TempScanners[iscn].Firmware,
                                incompMdfData.ContainsKey(NGSolutionGlobals.GlobalEnumerations.IncompatibleMDFInfo.CONFIG_PLUGIN_FIRMWARE) ?
                                incompMdfData[NGSolutionGlobals.GlobalEnumerations.IncompatibleMDFInfo.CONFIG_PLUGIN_FIRMWARE] :
                                tempScanner.Plugin.Firmware);
                        }
                        else
                        {
                            retVal = NGApplicationManager.ApplicationManager.GetManager().CompareFirmware(
                                TempScanners[iscn].Firmware, tempScanner.Plugin.Firmware);
                        }
                        // All three conditions must hold: minor mismatch, MDF support, and
                        // multicode programmed. A major mismatch does not block here.
                        if (retVal == NGSolutionGlobals.GlobalEnumerations.FirmwareCompareReturnCodes.MINOR_MISMATCH &&
                            tempScanner.IsMDFSupported && IsMulticodeProgrammed(tempScanner))
                        {
                            ShowMulticodeLoadConfigError();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void ShowMulticodeLoadConfigError()
        {
            MessageDialog msgDialog = new MessageDialog();
            msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.CONFIG_INCOMP_MDF);
            msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            msgDialog.ShowDialog();
        }
        /// <summary>
        /// This method takes a filename and imports it into the rules library, then tells the user the outcome
        /// </summary>
        /// <param name="fileName">Fullpath to the file we want to import to the rules library</param>
        private void ImportRules(string fileName)
        {
            Dictionary<int, ADFRule> ruleNames;
            // The rules are imported with false as the second argument. DUPLICATE_RULE_NAME shows
            // the rule alert, and any other return code shows the import-complete dialog, each
            // naming the file.
            if (ApplicationManager.GetManager().ImportADFRule(fileName, false, out ruleNames) == NGSolutionGlobals.GlobalEnumerations.IOReturnCodes.DUPLICATE_RULE_NAME)
            {
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.DEFAULT_RULE_ALERT, fileName);
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
            }
            else
            {
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.IMPORT_COMPLETE, fileName);
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// This is called when the user clicks on a menu item to read the parameters of an RS232 scanner
        /// </summary>
        private void ViewRS232Scanner()
        {
            // Raises USE_PNP_PARAMETERS on this control. OnGlobalActionSelected receives it and
            // runs GetParametersSPCI.
            this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.USE_PNP_PARAMETERS, null);
        }

        /// <summary>
        /// Just a Wrapper method to raise the NGActionRoutedEvent.
        /// </summary>
        /// <param name="GlobalAction"></param>
        /// <param name="Data"></param>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction, Object Data)
        {
            NGGlobalActionsRoutedEventArgs ngArgs = new NGGlobalActionsRoutedEventArgs();
            ngArgs.ConfigMenuAction = GlobalAction;
            ngArgs.DataObject = Data;
            // RaiseEvent needs the RoutedEvent set on the arguments, so it is filled in before the
            // call.
            ngArgs.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            this.RaiseEvent(ngArgs);

        }

        private void ModifyRuleLibrary()
        {
            // Opens or selects the data formatting library tab.
            OpenDataFormattingLibrary();
        }
        private void FindScannersforFWUpdate()
        {
            // A single directly paired Bluetooth scanner is handled first; otherwise the USB flow
            // runs.
            if (!FindDirectBTScanners())
            {
                FindUSBScanners();
            }
        }
        private void FindUSBScanners()
        {
            // With the discovered-scanner tab open, the firmware request goes there in SEARCH
            // mode.
            if (!ApplicationManager.GetManager().IsDSLTabOpen)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                List<NGSolutionGlobals.RSMScanner> TempScannerList;  //get from factory
                ApplicationManager appMgr = ApplicationManager.GetManager();
                // Finds a scanner for a firmware update among the connected scanners. A failed
                // lookup or a null list shows the no-scanner dialog in firmware mode, whose YES
                // restarts the firmware search.
                RSMStatus status = appMgr.RSMControl.GetLocalScanners(out TempScannerList);
                Mouse.OverrideCursor = Cursors.Arrow;
                if (status != RSMStatus.OK || TempScannerList == null)
                {
                    ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.DIRECT_FW_DWNLD);
                    return;
                }
                int i = 0;
                if (TempScannerList != null)
                {
                    // Drops Bluetooth slaves, whose states lie after bsBTMaster up to
                    // bsBTSlaveUSB. A removal at i leaves i unchanged, so the next scanner is
                    // still checked.
                    while (i < TempScannerList.Count)
                    {
                        if (TempScannerList[i].BluetoothState > RSMScannerBluetoothInterfaceStates.bsBTMaster &&
                            TempScannerList[i].BluetoothState <= RSMScannerBluetoothInterfaceStates.bsBTSlaveUSB)
                        {
                            TempScannerList.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }

                }
                if (status == RSMStatus.OK && TempScannerList != null)            // we need to see if there is any scanners attached to the system at all . 
                {
                    // No scanner left after dropping slaves shows the no-scanner dialog in
                    // firmware mode.
                    if (TempScannerList.Count <= 0)
                    {
                        ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.DIRECT_FW_DWNLD);
                    }
                    else
                    {
                        if (TempScannerList.Count == 1)         // if there is a single scanner attached we can load that configuration directly , no user interaction required
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            // Wait cursor only around the plugin lookup.
                            ScannerPlugIn supportedPlugin = appMgr.GetSupportedPlugin(TempScannerList[0]);
                            Mouse.OverrideCursor = Cursors.Arrow;
                            if (supportedPlugin != null && supportedPlugin.IsAvailable)
                            {
                                // Wraps the scanner with its Id, model, serial number and firmware
                                // so the data and statistics views can be asked whether they hold
                                // it.
                                ScannerEx TempScanner = new ScannerEx(TempScannerList[0].Id, TempScannerList[0].Model, "",
                                    "", TempScannerList[0].SerialNumber, "", TempScannerList[0].Firmware, false);          // taking a guess on the family since this is a StagingScanner
                                TempScanner.Scanner = TempScannerList[0];
                                // A scanner selected in the data view or the statistics view is in
                                // use, and the update is refused with DEVICE_IN_USE.
                                if (NGApplicationManager.ApplicationManager.GetManager().IsSelectedInDataView(TempScanner) ||
                                    NGApplicationManager.ApplicationManager.GetManager().IsSelectedInStatsView(TempScanner))
                                {
                                    MessageDialog msgDialog = new MessageDialog();
                                    msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.DEVICE_IN_USE, TempScanner);
                                    msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                    msgDialog.ShowDialog();
                                }
                                else if (TempScannerList[0].LatestPlugIn.IsAvailable)
                                {
                                    // A Bluetooth master must report firmware-download readiness
                                    // before the firmware dialog opens.
                                    if (TempScannerList[0].BluetoothState == RSMScannerBluetoothInterfaceStates.bsBTMaster)
                                    {
                                        List<NGSolutionGlobals.RSMScanner> tempScannerList = new List<NGSolutionGlobals.RSMScanner>();
                                        tempScannerList.Add(TempScannerList[0]);
                                        if (!NGApplicationManager.ApplicationManager.GetManager().IsBluetoothScannersFirmwareDownloadReady(tempScannerList))
                                        {
                                            MessageDialog msgDialog = new MessageDialog();
                                            msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.BTSCANNERS_FIRMWARE_UPGRADE_NOT_READY);
                                            msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                            msgDialog.ShowDialog();
                                            return;
                                        }
                                    }
                                    UpdateFirmware(TempScannerList[0], supportedPlugin);
                                }
                                else
                                {
                                    // Without an available latest plugin, the update is refused,
                                    // and a directly paired Bluetooth scanner is unpaired.
                                    ShowFirmwareDownloadNotSupportedError();
                                    UnpairDirectBTScanner(TempScannerList[0]);
                                }

                            }
                            else if (supportedPlugin != null && supportedPlugin.Status == GlobalEnumerations.ScannerPluginStatuses.PLUGIN_NOT_PAIRED)
                            {
                                // A plugin that needs a paired scanner gets the no-paired-scanner
                                // message.
                                ShowFirmwareDownloadNoPairedScannerError();

                            }
                            else if (supportedPlugin != null && !supportedPlugin.IsFirmwareDownloadSupported)
                            {
                                // A plugin without firmware download support is refused, and a
                                // direct Bluetooth scanner is unpaired.
                                ShowFirmwareDownloadNotSupportedError();
                                UnpairDirectBTScanner(TempScannerList[0]);

                            }
                            else if (supportedPlugin != null && !supportedPlugin.IsFirmwareDownloadSupported)
                            {
                                ShowFirmwareDownloadNotSupportedError();
                                UnpairDirectBTScanner(TempScannerList[0]);
                            }
                            else
                            {
                                // No usable plugin: the no-plugin dialog names the scanner, and a
                                // direct Bluetooth scanner is unpaired.
                                ShowNoPlugInAvailable(TempScannerList[0]);
                                UnpairDirectBTScanner(TempScannerList[0]);
                            }
                        }
                        else
                        {
                            // More than one master, counted by a ParentScannerID of 0 or less,
                            // sends the user to the discovered-scanner tab.
                            if (TempScannerList.Count(t => t.ParentScannerID <= 0) > 1)
                            {
                                ViewUSBScanners(string.Empty, NGSolutionGlobals.GlobalEnumerations.FindScannerMode.SEARCH);
                            }
                            else
                            {
                                // Any master in use by the data or statistics view stops the whole
                                // flow before the picker opens.
                                foreach (RSMScanner tempScanner in TempScannerList)
                                {
                                    if (tempScanner.ParentScannerID <= 0)
                                    {
                                        ScannerEx TempScanner = new ScannerEx(tempScanner.Id, tempScanner.Model, "", "", tempScanner.SerialNumber, "", tempScanner.Firmware, false);          // taking a guess on the family since this is a StagingScanner
                                        TempScanner.Scanner = tempScanner;
                                        if (NGApplicationManager.ApplicationManager.GetManager().IsSelectedInDataView(TempScanner) ||
                                            NGApplicationManager.ApplicationManager.GetManager().IsSelectedInStatsView(TempScanner))
                                        {
                                            MessageDialog msgDialog = new MessageDialog();
                                            msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.DEVICE_IN_USE, TempScanner);
                                            msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                            msgDialog.ShowDialog();
                                            return;
                                        }
                                    }
                                }
                                ConfigPopupDialog ccDialog = new ConfigPopupDialog();
                                ccDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                // The multi-device firmware popup returns the picked scanner, or
                                // null when cancelled.
                                ccDialog.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_FIRMWARE_MULTIDEVICE, TempScannerList);
                                ccDialog.ShowDialog();
                                if (ccDialog.ReturnDataObject != null)
                                {
                                    RSMScanner TempScanner = ccDialog.ReturnDataObject as RSMScanner;     // just to be sure.
                                    Mouse.OverrideCursor = Cursors.Wait;
                                    ScannerPlugIn supportedPlugin = appMgr.GetSupportedPlugin(TempScanner);
                                    Mouse.OverrideCursor = Cursors.Arrow;
                                    if (supportedPlugin != null && supportedPlugin.IsAvailable)
                                    {
                                        // The picked scanner needs an available latest plugin, and
                                        // a Bluetooth master must also be ready, before
                                        // UpdateFirmware runs.
                                        if (TempScanner != null && TempScanner.LatestPlugIn.IsAvailable)
                                        {
                                            if (TempScanner.BluetoothState == RSMScannerBluetoothInterfaceStates.bsBTMaster)
                                            {
                                                List<NGSolutionGlobals.RSMScanner> tempScannerList = new List<NGSolutionGlobals.RSMScanner>();
                                                tempScannerList.Add(TempScanner);
                                                if (!NGApplicationManager.ApplicationManager.GetManager().IsBluetoothScannersFirmwareDownloadReady(tempScannerList))
                                                {
                                                    MessageDialog msgDialog = new MessageDialog();
                                                    msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.BTSCANNERS_FIRMWARE_UPGRADE_NOT_READY);
                                                    msgDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                                                    msgDialog.ShowDialog();
                                                    return;
                                                }
                                            }
                                            UpdateFirmware(TempScanner, supportedPlugin);
                                        }
                                        else
                                        {
                                            ShowFirmwareDownloadNotSupportedError();
                                            return;
                                        }
                                    }
                                    else if (supportedPlugin != null && supportedPlugin.Status == GlobalEnumerations.ScannerPluginStatuses.PLUGIN_NOT_PAIRED)
                                    {
                                        // Same plugin outcomes as the single-scanner case, but
                                        // nothing is unpaired here.
                                        ShowFirmwareDownloadNoPairedScannerError();
                                        return;

                                    }
                                    else if (supportedPlugin != null && !supportedPlugin.IsFirmwareDownloadSupported)
                                    {
                                        ShowFirmwareDownloadNotSupportedError();
                                        return;
                                    }
                                    else
                                    {
                                        ShowNoPlugInAvailable(TempScanner); return;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.DIRECT_FW_DWNLD);
                    return;
                }
            }
            else
            {
                ViewUSBScanners(string.Empty, NGSolutionGlobals.GlobalEnumerations.FindScannerMode.SEARCH);
            }

        }
        private void ShowNoPlugInAvailable(RSMScanner scanner)
        {
            MessageDialog dialog = new MessageDialog();
            // The no-plugin dialog receives the scanner itself as its data.
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.NO_PLUGIN_AVAILABLE, scanner);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        private void ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode mode)
        {
            MessageDialog dialog = new MessageDialog();
            bool fwMode = false; //Indicates if it is coming from FW Update link
            // The dialog receives a flag that is true only in DIRECT_FW_DWNLD mode.
            if (mode == GlobalEnumerations.FindScannerMode.DIRECT_FW_DWNLD)
            {
                fwMode = true;
            }
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.NO_SCANNER_FOUND, fwMode);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            // The answers lead to printing the USB OPOS barcode, showing the pairing barcode,
            // opening help, or, on YES, running the firmware search or the connected-scanner
            // search again. The cursor is reset at the end in every case.
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.PRINT)
            {
                PrintUSBOPOSBarcode();
            }
            else if (dialog.ActionType == GlobalEnumerations.MessageActionType.DympBTPrintBarCodes)
            {
                DisplayPairingBarcode();
            }
            else if (dialog.ActionType == GlobalEnumerations.MessageActionType.HELP)
            {
                NGHelpProvider.ShowMainHelpAbout();
            }
            else if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
            {
                if (mode == GlobalEnumerations.FindScannerMode.DIRECT_FW_DWNLD)
                {
                    FindScannersforFWUpdate();
                }
                else
                {
                    ModifyConnectedScanners();
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void PrintUSBOPOSBarcode()
        {
            ConfigPopupDialog ccDialog = new ConfigPopupDialog();
            ccDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            // Opens the report dialog for the USB OPOS barcode.
            ccDialog.SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_PRINT_USB_OPOS, "");   // since we pass in a Datacollection 
            ccDialog.ShowDialog();                  // we will always get one back this way .
        }

        private void DisplayPairingBarcode()
        {
            // Shows the pairing barcode dialog. FIND_BT_SCANNER reruns the USB firmware search.
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.DISPLAY_DYMP_BT_PAIRSCANNER);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.FIND_BT_SCANNER)
            {
                FindUSBScanners();
            }
            else if (dialog.ActionType == GlobalEnumerations.MessageActionType.PAIR_BT_SCANNER)
            {
                // PAIR_BT_SCANNER branches on the pairing result: a not-supported or no-plugin
                // message followed by unpairing, the no-scanner dialog, or the firmware update
                // with the scanner and plugin the dialog found. Other results do nothing.
                switch (dialog.GetActionType())
                {
                    case GlobalEnumerations.BTScannerSearch.BT_SCANNER_NO_PLUGIN:
                        this.ShowFirmwareDownloadNotSupportedError();
                        UnpairDirectBTScanner(dialog.GetBTScanner());
                        break;
                    case GlobalEnumerations.BTScannerSearch.BTSCANNERS_UPGRADE_NOT_READY:
                        this.ShowNoPlugInAvailable(dialog.GetBTScanner());
                        UnpairDirectBTScanner(dialog.GetBTScanner());
                        break;
                    case GlobalEnumerations.BTScannerSearch.BT_SCANNER_NOT_FOUND:
                        this.ShowNoScannersFoundMessage(GlobalEnumerations.FindScannerMode.DIRECT_FW_DWNLD);
                        break;
                    case GlobalEnumerations.BTScannerSearch.FIND_BT_SCANNER:
                        this.UpdateFirmware(dialog.GetBTScanner(), dialog.GetBTPlugin());
                        break;
                    default: //do nothing
                        break;
                }
            }
        }

        private void UnpairDirectBTScanner(RSMScanner scanner)
        {
            try
            {
                // Only a scanner in bsBTDirect state is unpaired. Its state is set to ssUserCancel
                // asynchronously, the thread sleeps one second, and then the RSM control unpairs
                // it by Id.
                if (scanner.BluetoothState == RSMScannerBluetoothInterfaceStates.bsBTDirect)
                {
                    ApplicationManager.GetManager().SetRSMScannerStateAsync(scanner, GlobalEnumerations.RSMScannerStates.ssUserCancel, 500);  //500 millisecs
                    // The one-second sleep blocks the calling thread, here the UI thread, before
                    // the unpair call.
                    Thread.Sleep(1000);
                    ApplicationManager.GetManager().RSMControl.UnpairBTScanner(scanner.Id);
                }
            }
            catch (Exception e)
            {
                // Exceptions are rethrown unchanged to the caller.
                throw;
            }
        }

        /// <summary>
        /// This method checks whether a single directly paired Bluetooth scanner is present and starts its firmware update
        /// </summary>
        /// <returns></returns>
        private bool FindDirectBTScanners()
        {
            // With the discovered-scanner tab open, false is returned so the USB flow can defer to
            // that tab.
            if (!ApplicationManager.GetManager().IsDSLTabOpen)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                List<NGSolutionGlobals.RSMScanner> TempScannerList;  //get from factory
                ApplicationManager appMgr = ApplicationManager.GetManager();
                RSMStatus status = appMgr.RSMControl.GetLocalScanners(out TempScannerList);
                Mouse.OverrideCursor = Cursors.Arrow;
                // Anything other than exactly one scanner in bsBTDirect state returns false, so
                // the caller tries USB.
                if (status == RSMStatus.OK && TempScannerList != null)
                {
                    if (TempScannerList.Count == 1)
                    {
                        if (TempScannerList[0].BluetoothState != RSMScannerBluetoothInterfaceStates.bsBTDirect)
                        {
                            return false; // we want to check USB here
                        }
                    }
                    else
                    {
                        return false; // we want to check USB here
                    }

                }
                else
                {
                    return false; // we want to check USB here
                }

                // Once a direct scanner is found, the method returns true whatever the outcome: an
                // update, or a not-supported or no-plugin message, the latter two also unpairing
                // it.
                Mouse.OverrideCursor = Cursors.Wait;
                ScannerPlugIn supportedPlugin = appMgr.GetSupportedPlugin(TempScannerList[0]);
                Mouse.OverrideCursor = Cursors.Arrow;
                if (supportedPlugin != null && supportedPlugin.IsAvailable)
                {
                    if (TempScannerList[0].LatestPlugIn.IsAvailable)
                    {
                        UpdateFirmware(TempScannerList[0], supportedPlugin);
                    }
                    else
                    {
                        ShowFirmwareDownloadNotSupportedError();
                        UnpairDirectBTScanner(TempScannerList[0]);
                    }
                }

                else if (supportedPlugin != null && !supportedPlugin.IsFirmwareDownloadSupported)
                {
                    ShowFirmwareDownloadNotSupportedError();
                    UnpairDirectBTScanner(TempScannerList[0]);
                }

                else
                {
                    ShowNoPlugInAvailable(TempScannerList[0]);
                    UnpairDirectBTScanner(TempScannerList[0]);
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// This method is called typically on FW update
        /// </summary>
        /// <param name="scanner"></param>
        /// <param name="plugin"></param>
        public void UpdateFirmware(RSMScanner scanner, ScannerPlugIn plugin)
        {
            // Plugins without any FULL or RECOVERY version get the not-supported message instead
            // of the firmware dialog.
            if (this.SupportsFirmwareDownload(plugin))
            {
                // The dialog is kept in DialogShowingFirmware while open, so CloseApplication can
                // ask it to close during a running update.
                this.DialogShowingFirmware = new ConfigPopupDialog();
                DialogShowingFirmware.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_FIRMWARE_SINGLEDEVICE, scanner, plugin);
                DialogShowingFirmware.Tag = "SINGLE SCANNER FIRMWARE DIALOG";       // add the dispose to the built in event flow.
                DialogShowingFirmware.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                DialogShowingFirmware.ShowDialog();
                Mouse.OverrideCursor = Cursors.Arrow;
                if (DialogShowingFirmware.ReturnDataObject != null)     // we want to return here
                {
                    // A string result chains to the next step: DSL opens the discovered-scanner
                    // tab in SEARCH mode, UPDATE_ANOTHER starts the firmware search again, and
                    // UPDATE_ANOTHER_BT shows the pairing barcode.
                    if (DialogShowingFirmware.ReturnDataObject.GetType().ToString().ToUpper().EndsWith("STRING"))
                    {
                        if ((string)DialogShowingFirmware.ReturnDataObject == "DSL")
                            ViewUSBScanners(string.Empty, GlobalEnumerations.FindScannerMode.SEARCH);   // for BT search
                        else if ((string)DialogShowingFirmware.ReturnDataObject == "UPDATE_ANOTHER")
                            FindScannersforFWUpdate();
                        else if ((string)DialogShowingFirmware.ReturnDataObject == "UPDATE_ANOTHER_BT")
                            DisplayPairingBarcode();
                    }
                }
                DialogShowingFirmware = null;   // allow it to be disposed of
            }
            else
            {
                ShowFirmwareDownloadNotSupportedError();
            }
        }
        private void ShowFirmwareDownloadNoPairedScannerError()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.FIRMWARE_DOWNLOAD_NO_PAIRED_SCANNER);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }
        private void ShowFirmwareDownloadNotSupportedError()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.FIRMWARE_DOWNLOAD_NOT_SUPPORTED);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }
        private bool SupportsFirmwareDownload(ScannerPlugIn plugin)
        {
            // True as soon as any version of the plugin offers FULL or RECOVERY download. An empty
            // version list gives false.
            foreach (ScannerPlugInVersion psVersion in plugin.ScannerPlugInVersionList.Values)
            {
                if (psVersion.FirmwareDownloadCapability ==
                        NGSolutionGlobals.GlobalEnumerations.FirmwareDownloadCapabilities.FULL
                        ||
                    psVersion.FirmwareDownloadCapability ==
                        NGSolutionGlobals.GlobalEnumerations.FirmwareDownloadCapabilities.RECOVERY)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Lets the user pick a plugin file and hands it on as a plugin file given to the program is.
        /// </summary>
        public void ImportPlugin()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = Properties.NGMasterPresentationRes.PluginFilter;
            // The event is raised only for a confirmed choice and when a handler is attached.
            if (dialog.ShowDialog() == true && ImportPluginFile != null)
            {
                ImportPluginFile(dialog.FileName);
            }
        }

        public void HelpStartTab()
        {
            // Shows help for the current screen, which NGHelpProvider tracks through CurrentTab
            // set on each selection change.
            NGHelpProvider.ShowCurrentScreenHelp();
        }


        public void QuitApplication()
        {
            // Raises CloseApplicationCalled for the host window.
            if (CloseApplicationCalled != null)
                CloseApplicationCalled();
        }
        private void AddStartToMenu()
        {
            // Uses the Start tab's header text, txtStart, as the entry caption.
            CreateSelectionMenu(txtStart.Text);
        }

        private void ViewUSBScanners(string filename, NGSolutionGlobals.GlobalEnumerations.FindScannerMode Mode)
        {
            // Only one discovered-scanner tab is kept. An existing one, found from index 1 by its
            // header text, is selected. In NONE mode the connect-Bluetooth prompt follows, and the
            // method returns without reserving a slot.
            for (int i = 1; i < ucNGCustomTabControl.Items.Count; i++)
            {
                if (ucNGCustomTabControl.Items[i].GetType().Name == "NGCustomCloseTabPage" &&
                    (ucNGCustomTabControl.Items[i] as NGCustomCloseTabPage).DisplayValue == Properties.NGMasterPresentationRes.DiscoveredScanners)
                {
                    ucNGCustomTabControl.SelectedIndex = i;
                    if (Mode == NGSolutionGlobals.GlobalEnumerations.FindScannerMode.NONE)
                    {
                        MessageDialog dialog = new MessageDialog();
                        dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.CONNECT_BT_SCANNER);
                        dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                        dialog.ShowDialog();
                    }
                    return;
                }
            }

            if (TabCount < 20)
            {
                // A new tab reserves a slot, gets its own GUID shared with the scanner list, and
                // uses the TopRoundTab template.
                TabCount++;
                Mouse.OverrideCursor = Cursors.Wait;
                Guid myGUID = Guid.NewGuid();
                NGCustomCloseTabPage tabItem = new NGCustomControls.NGCustomCloseTabPage(Properties.NGMasterPresentationRes.DiscoveredScanners);
                tabItem.TabGUID = myGUID;
                tabItem.Template = this.FindResource("TopRoundTab") as ControlTemplate;
                DiscoveredScannerList dsl;
                dsl = new DiscoveredScannerList();
                dsl.TabGUID = myGUID;
                tabItem.Content = this.BuildDefaultGrid();
                (tabItem.Content as Grid).Children.Add(dsl);
                ucNGCustomTabControl.Items.Add(tabItem);
                // The help screen is registered right after the tab is added, at the same index
                // its menu entry takes below.
                NGHelpProvider.AddTabScreen(ucNGCustomTabControl.Items.Count - 1, NGHelp.HelpScreenState.RESULT);
                // Other scanner flows read IsDSLTabOpen and defer to this tab; the close paths
                // clear it.
                ApplicationManager.GetManager().IsDSLTabOpen = true;
                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                  new OnLoadTabDelegate(AdjustTab), tabItem);  // the window has been drawn ask the tab its position and the scrioll to it.
                ucNGCustomTabControl.SelectedIndex = ucNGCustomTabControl.Items.Count - 1;
                CreateSelectionMenu(Properties.NGMasterPresentationRes.DiscoveredScanners);
                // NONE mode shows the connect-Bluetooth prompt; SEARCH mode opens the tab quietly.
                if (Mode == NGSolutionGlobals.GlobalEnumerations.FindScannerMode.NONE)
                {
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.CONNECT_BT_SCANNER);
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                }
            }
            else
            {
                ShowMaxTabError();
            }
        }

        private void NewConfigTab_UpdateConfigName(string GUID, string name)
        {
            for (int counter = 0; counter < ucNGCustomTabControl.Items.Count; ++counter)
            {
                try
                {
                    if ((((ucNGCustomTabControl.Items[counter] as NGCustomCloseTabPage).Content as Grid).Children[0] as TabConfig).TabGUID.ToString() == GUID)
                    {
                        counter++;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }

        public int TabCount
        {
            get
            {
                // TabCount is a plain counter with no checks. Callers compare it with 20 before
                // incrementing, and decrement it when a build fails or a tab closes.
                return this._TotalTabCount;
            }

            set
            {
                this._TotalTabCount = value;
            }
        }

        private Grid BuildDefaultGrid()
        {
            // NaN width and height leave the size automatic, and stretch fills the tab. Each view
            // is added as this grid's first child, which the close, rename and search code read
            // back through Children[0].
            Grid g = new Grid();
            g.Width = Double.NaN;
            g.Height = Double.NaN;
            g.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            g.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            return g;
        }

        /// <summary>
        /// This is a trick. ucNGCustomTabControl Template has ScrollPanel and ItemsPanel
        /// </summary>
        private void SetVisibilityBinderForMenu()
        {
            try
            {
                // FindName on a template finds parts only once the template has been applied to
                // the control, which is why this runs after tabs are added. The explicit casts
                // throw on a wrong type, and any exception here is ignored.
                _ScrollViewer = (ScrollViewer)ucNGCustomTabControl.Template.FindName("ScrollPanel", ucNGCustomTabControl);
                _ScrollStackPanel = (StackPanel)ucNGCustomTabControl.Template.FindName("ItemsPanel", ucNGCustomTabControl);

                if (_ScrollViewer != null)
                {
                    // The menu and arrow buttons live in the scroll viewer's own template, so they
                    // are looked up from it rather than from the tab control.
                    MenuButton = (Button)_ScrollViewer.Template.FindName("btnMenu", _ScrollViewer);
                    MoveLeft = (System.Windows.Controls.Primitives.RepeatButton)_ScrollViewer.Template.FindName("rbtnLeft", _ScrollViewer);
                    MoveRight = (System.Windows.Controls.Primitives.RepeatButton)_ScrollViewer.Template.FindName("rbtnRight", _ScrollViewer);
                    if (MenuButton != null) { MenuButton.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.MenuButton_IsVisibleChanged); }
                }
            }
            catch (Exception e)
            {
            }
        }

        private void CreateSelectionMenu(string caption)
        {
            // Appends the drop-down entry for the newest tab. Callers add the tab first, so the
            // entry lands at the same index. The entry is styled with the TaMenuItemList resource.
            ListViewItem item = new NGListViewItem(caption);
            item.Style = this.FindResource("TaMenuItemList") as Style;
            this.TabMenuItemListView.Items.Add(item);
        }

        private void CreateSelectionMenu(string caption, string prefix)
        {
            // Prefixed form, used by the SMS and staging package tabs with their Sms and
            // FlashDrive texts.
            NGListViewItem item = new NGListViewItem(caption, prefix);
            item.Style = this.FindResource("TaMenuItemList") as Style;
            this.TabMenuItemListView.Items.Add(item);
        }
        /// <summary>
        /// Drop-down entry whose content is a TextBlock. A prefixed entry keeps its prefix across
        /// renames. Example: prefix P with caption Untitled2 shows PUntitled2, and UpdateCaption
        /// with Orders then shows POrders.
        /// </summary>
        private class NGListViewItem : ListViewItem
        {
            TextBlock mnuCaption;

            public NGListViewItem()
            {
                // Both caption constructors chain here, so the TextBlock exists before
                // UpdateCaption writes to it.
                this.mnuCaption = new TextBlock();
                this.Content = this.mnuCaption;
                this.Loaded += new RoutedEventHandler(NGListViewItem_Loaded);

            }

            void NGListViewItem_Loaded(object sender, RoutedEventArgs e)
            {
            }
            public NGListViewItem(string caption)
                : this()
            {
                this._caption = caption;
                this.UpdateCaption(this._caption);
            }

            public NGListViewItem(string caption, string prefix)
                : this()
            {
                // Prefix and flag are set before UpdateCaption so the first caption already
                // carries the prefix.
                this._prefix = prefix;
                this._caption = caption;
                this._isPrefixed = true;
                this.UpdateCaption(this._caption);
            }

            public void UpdateCaption(string NewCaption)
            {
                // Renames from NewConfigTab_UpdateConfigurationName come through here and keep the
                // stored prefix.
                mnuCaption.Text = (this._isPrefixed ? this._prefix + NewCaption : NewCaption);
            }

            private bool _isPrefixed = false;
            private string _prefix;
            private string _caption;

        }
        private void MenuButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MenuButton != null)
            {
                // The scroll arrows are enabled exactly when the menu button is visible.
                if (MenuButton.Visibility == Visibility.Visible)
                {
                    MoveLeft.IsEnabled = true;
                    MoveRight.IsEnabled = true;
                }
                else
                {
                    MoveLeft.IsEnabled = false;
                    MoveRight.IsEnabled = false;
                }
            }
        }

        private void Expander_MouseLeave(object sender, MouseEventArgs e)
        {
            // Collapses any expander the mouse leaves.
            Expander exp = sender as Expander;
            if (exp != null)
            {
                exp.IsExpanded = false;
            }
        }

        private void TabDropMenuExpander_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListView listView = sender as ListView;

            // The drop-down collapses first. The entry index equals the tab index, so the matching
            // tab is selected and scrolled into view.
            this.TabDropMenuExpander.IsExpanded = false;
            if (listView != null)
            {
                if (listView.SelectedIndex >= 0)
                {
                    ucNGCustomTabControl.SelectedIndex = listView.SelectedIndex;
                    //this will scroll the TabBar to show the selected Index
                    (ucNGCustomTabControl.Items[listView.SelectedIndex] as TabItem).BringIntoView();
                    if (this._ScrollStackPanel != null)
                    {
                        _ScrollStackPanel.PageRight();
                        _ScrollStackPanel.PageRight();
                    }
                }
                // The list selection is cleared to -1 after each pick, so picking the same entry
                // again counts as a new selection.
                listView.SelectedIndex = -1;
            }
        }

        private void ucNGCustomTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Restyles tab headers on each selection change. The tab being left gets a visible
            // item 0 and the disabled text style, and the tab after it gets a visible item 0. The
            // newly selected tab gets a hidden item 0 and the active style, and the tab after it a
            // hidden item 0. Example: moving from 3 to 1 disables 3, shows item 0 on 4 if present,
            // activates 1 and hides item 0 on 2.
            int selIndex = this.ucNGCustomTabControl.SelectedIndex;
            // Help follows the selected tab index.
            NGHelpProvider.CurrentTab = selIndex;       //setting current tab to be used in the help file.............

            StackPanel headerPanel = null;
            StackPanel nexHeaderPanel = null;
            StackPanel preheaderPanel = null;
            StackPanel prenexHeaderPanel = null;

            // Nothing is restyled with fewer than two items, or when the new index is past the
            // end.
            if (this.ucNGCustomTabControl.Items.Count >= 2 && selIndex < this.ucNGCustomTabControl.Items.Count)
            {
                //deactivate the previous tab here .
                if (this.LastSelectedItem > 0 && selIndex >= 0 && this.LastSelectedItem < this.ucNGCustomTabControl.Items.Count)
                {
                    preheaderPanel = (this.ucNGCustomTabControl.Items[this.LastSelectedItem] as NGCustomCloseTabPage).Header as StackPanel;
                    if (preheaderPanel != null)
                    {
                        preheaderPanel.Children[0].Visibility = Visibility.Visible;
                        (preheaderPanel.Children[1] as TextBlock).Style = this.FindResource("TabHeaderStyleDisabled") as Style;
                    }
                }

                // Index 0 passes this check, so leaving Start shows item 0 on tab 1.
                if (this.LastSelectedItem >= 0 && this.LastSelectedItem < this.ucNGCustomTabControl.Items.Count - 1)
                {
                    prenexHeaderPanel = (this.ucNGCustomTabControl.Items[this.LastSelectedItem + 1] as NGCustomCloseTabPage).Header as StackPanel;
                    if (prenexHeaderPanel != null)
                    {
                        prenexHeaderPanel.Children[0].Visibility = Visibility.Visible;
                    }
                }

                // turn on the current tab .
                if (selIndex > 0)
                {
                    headerPanel = (this.ucNGCustomTabControl.Items[selIndex] as NGCustomCloseTabPage).Header as StackPanel;
                    if (headerPanel != null)
                    {
                        headerPanel.Children[0].Visibility = Visibility.Hidden;
                        (headerPanel.Children[1] as TextBlock).Style = this.FindResource("TabHeaderStyle") as Style;
                    }
                }
                // A selection of -1 skips this block because of the lower bound.
                if (selIndex >= 0 && selIndex < this.ucNGCustomTabControl.Items.Count - 1)
                {
                    nexHeaderPanel = (this.ucNGCustomTabControl.Items[selIndex + 1] as NGCustomCloseTabPage).Header as StackPanel;
                    if (nexHeaderPanel != null)
                    {
                        nexHeaderPanel.Children[0].Visibility = Visibility.Hidden;
                    }

                }
            }

            //store the already selected item
            this.LastSelectedItem = selIndex;

        }

        #endregion
        #region StagingFlashDrive

        /// <summary>
        /// This Method is called when the "New Staging and FlashDrive Package" menu item is clicked
        /// </summary>
        public void CreateNewStagingFlashDrivePackage()
        {
            // Reserves a slot and queues a blank staging package build. The SMS delegate type fits
            // because it also takes one string, and null selects the blank path.
            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new OnNewSMSPackageDelegate(this.BuildNewStagingFlashDrivePackageTab), null);
            }
            else
            {
                ShowMaxTabError();
            }
        }


        /// <summary>
        /// This method is called when "Open Staging and FlashDrive Package" menu item is clicked.
        /// 
        /// </summary>
        public void OpenStagingFlashDrivePackage()
        {
            string[] pathnames;
            // Multi-select open with the staging package location and filter from settings.
            pathnames = NGSolutionGlobals.NGCommonDialogs.OpenStagingPackage(ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/stagingpackage/location"),
                           ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/stagingpackage/filter"), true);

            if (pathnames == null) return; // user clicked cancel

            // Each file reserves a slot and queues its build. The first file past the limit shows
            // the max-tab dialog and stops the loop, as in OpenSMSPackage.
            if (pathnames.Length > 0)
            {
                for (int i = 0; i < pathnames.Length; i++)
                {
                    if (this.TabCount < 20)
                    {
                        this.TabCount++;
                        Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                                              new OnFileOpenDelegate(BuildNewStagingFlashDrivePackageTab), pathnames[i]);
                        this.SetVisibilityBinderForMenu();
                    }
                    else
                    {
                        this.ShowMaxTabError();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the flashdrive related O/P
        /// </summary>
        public void ImportStagingFlashDrivePackage()
        {
            OpenFolderforStagingFiles();

        }
        private void OpenFolderforStagingFiles()
        {
            // Picks a folder on a flash drive and, if it holds a staging scanner tree, opens the
            // import dialog. The dialog's open callback builds a configuration tab from the chosen
            // path, and its back callback restarts this method. An empty tree offers
            // RECHOOSE_FOLDER, which also restarts it.
            string stPath = null;
            if (DialogShowingForStagingImport.IsActive)
            {
                DialogShowingForStagingImport.Close();
            }

            // With exactly one drive, the browser starts in it and shows the SelectTheStagingF
            // message. Otherwise it gets no start drive and the SelectAFolderCont message. A null
            // drive list opens no browser.
            string[] flashdrives = NGSolutionGlobals.NGCommonDialogs.getLogicalUsbDisks();

            if (flashdrives != null)
            {
                if (flashdrives.Length == 1)
                {
                    stPath = NGSolutionGlobals.NGCommonDialogs.ImportConfig(NGSolutionGlobals.GlobalEnumerations.StagingStorageType.FLASH_DRIVE, flashdrives[0],
                       true, Properties.NGMasterPresentationRes.SelectTheStagingF_Message, ApplicationManager.GetManager().MainWindowObject as Window);
                }
                else
                {
                    stPath = NGSolutionGlobals.NGCommonDialogs.ImportConfig(NGSolutionGlobals.GlobalEnumerations.StagingStorageType.FLASH_DRIVE, null,
                                                                           true, Properties.NGMasterPresentationRes.SelectAFolderCont_Message, ApplicationManager.GetManager().MainWindowObject as Window);
                }
            }


            if (stPath != null)
            {
                // The import dialog opens only when GetSFDScannerTreeFromPath finds at least one
                // entry at the chosen path.
                if (ApplicationManager.GetManager().GetSFDScannerTreeFromPath(stPath).Count > 0)
                {
                    DialogShowingForStagingImport = new ConfigPopupDialog();
                    DialogShowingForStagingImport.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_IMPORT_FLASHDRIVE, stPath);
                    DialogShowingForStagingImport.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    // Open builds a configuration tab from the chosen path, and Back starts the
                    // folder choice again.
                    DialogShowingForStagingImport.OpenSelectedFlashDr += new ConfigPopupDialog.OpenSelectedFlashDrDelegate(DialogShowingForStagingImport_OpenSelectedFlashDr);
                    DialogShowingForStagingImport.BackSelectedFlashDr += new ConfigPopupDialog.BackSelectedFlashDrDelegate(DialogShowingForStagingImport_BackSelectedFlashDr);
                    DialogShowingForStagingImport.ShowDialog();
                }
                else
                {
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.CONFIG_FILES_STRUCTURE_RE_VERIFY_RECHOSS_PATH);//If the SFD does not have any .ADC/.SMS file
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                    // RECHOOSE_FOLDER repeats the folder choice; any other answer ends the import.
                    if (dialog.ActionType == GlobalEnumerations.MessageActionType.RECHOOSE_FOLDER)
                    {
                        OpenFolderforStagingFiles();
                    }

                }
            }
        }
        void DialogShowingForStagingImport_OpenSelectedFlashDr(string SelectedScannerPath)
        {
            // The chosen path is opened synchronously as a configuration file. AdjustTab then
            // closes the import dialog that is still active.
            if (TabCount < 20)
            {
                TabCount++;
                Dispatcher.Invoke(DispatcherPriority.SystemIdle,
                                                    new OnFileOpenDelegate(BuildNewConfigTab), SelectedScannerPath);   // load a Config
                SetVisibilityBinderForMenu();
            }
            else
            {
                // At the limit the max-tab dialog is shown through the dispatcher.
                this.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnShowMaxTabError(this.ShowMaxTabError));
            }

        }
        void DialogShowingForStagingImport_BackSelectedFlashDr()
        {
            OpenFolderforStagingFiles();
        }
        #endregion

        public void SetC4UBinder(NGSolutionGlobals.CheckForUpdatesInfo cInfo)
        {
            // Creates a new update process for cInfo without starting it, forwards its restart
            // event to RestartUpdateCheck, and binds it to the Start tab.
            this.CheckForUpdatesDataBINDER = new CheckForUpdatesBackgroundProcess(cInfo);
            this.CheckForUpdatesDataBINDER.RestartUpdateCheck += new EventHandler(OnRestartUpdateCheck);
            this.ucTabStart.SetCheckForUpdatesBinding(this.CheckForUpdatesDataBINDER);
        }

        public void StartCheckForUpdates(NGSolutionGlobals.CheckForUpdatesInfo cInfo)
        {
            // Like SetC4UBinder, but it also hooks the restart dialog and starts the download at
            // once. Each call replaces the process held in CheckForUpdatesDataBINDER.
            this.CheckForUpdatesDataBINDER = new CheckForUpdatesBackgroundProcess(cInfo);
            this.ucTabStart.SetCheckForUpdatesBinding(this.CheckForUpdatesDataBINDER);
            this.CheckForUpdatesDataBINDER.RestartUpdateCheck += new EventHandler(OnRestartUpdateCheck);
            this.CheckForUpdatesDataBINDER.ShowRestartDialog += new EventHandler(OnShowRestartDialog);
            this.CheckForUpdatesDataBINDER.StartDownload();
        }

        private  void C4UContinue()
        {
            // Continues a paused update; does nothing before an update process exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.ContinueUpdate();
            }
        }

        private void C4UNetRequirements()
        {
            // Shows the dialog about the framework needed by the update.
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.C4U_UPDATE_NEED_DOT_NET_FRAMEWORK);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        private void C4URestart()
        {
            // Requests the component-upgrade restart, then raises CloseApplicationCalled, which
            // the constructor's empty handler keeps from being null.
            ApplicationManager.GetManager().RestartForAppComponentUpgrade();
            this.CloseApplicationCalled();
        }

        private void C4URetry()
        {
            // Retries the update through the process; does nothing before one exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.RetryUpdate();
            }
        }

        private void C4UCheckForUpdates()
        {
            // Starts a new check through the process; does nothing before one exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.BeginCheckForUpdates();
            }
        }

        private void C4UReleaseNotes()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Sets the one-shot flag, then opens a blank configuration whose synchronous build
            // reads and clears it. The build also resets this wait cursor to the arrow.
            IsC4UFlow = true;
            this.CreateNewConfiguration();
        }

        private void C4UShowSupportedModels()
        {
            // Shows a message box when listing the plugins does not return SUCCESS.
            if (!ApplicationManager.GetManager().ShowPluginList().Equals(GlobalEnumerations.IOReturnCodes.SUCCESS))
            {
                MessageBox.Show(Properties.NGMasterPresentationRes.FailedToOpenList_Message);
            }
        }

        private void C4UUpdateHistoryReport()
        {
            // A false result from ViewUpdateReport shows the history-cleared dialog.
            if (this.CheckForUpdatesDataBINDER != null)
                if (!this.CheckForUpdatesDataBINDER.ViewUpdateReport())
                {
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.C4U_UPDATE_HISTRORY_CLEARED);
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();
                }
        }

        public void C4USetErrorStates(NGSolutionGlobals.GlobalEnumerations.AutoUpdateState errorstate)
        {
            // Passes the host's error state to the update process; ignored before one exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.SetAutoUpdateCheckError(errorstate);
            }
        }

        public void SetPendingUpdatesMessage()
        {
            // Marks a pending update on the process; ignored before one exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.SetPendingUpdateAvailable();
            }
        }

        public void AutoC4UDisabled()
        {
            // Tells the process that automatic checks are disabled; ignored before one exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.SetAutoC4UDisabled();
            }
        }

        public void C4UOpenPreferences()
        {
            // Opens the application-methods dialog only when preferences were loaded. With none, a
            // message box shows the preferences error text.
            if (ApplicationManager.GetManager().Resources.Preferences.Count > 0)
            {
                ConfigPopupDialog ccDialog = new ConfigPopupDialog();
                ccDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                ccDialog.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.DIALOGTYPE_APPLICATIONMETHODS, "");
                ccDialog.ShowDialog();
            }
            else
            {

                MessageBox.Show(Properties.NGMasterPresentationRes.ApplicationErrorP_Message);
            }
        }

        /// <summary>
        /// Forwards the process's restart request to the host through RestartUpdateCheck.
        /// </summary>
        private void OnRestartUpdateCheck(object sender, EventArgs e)
        {
            // propagate the event to the parent
            this.RestartUpdateCheck();
        }

        private void OnShowRestartDialog(object sender, EventArgs e)
        {
            // Invoke runs the dialog on this control's dispatcher thread, whichever thread raised
            // the event. YES requests the component-upgrade restart and then asks the host to
            // close the application.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                {
                    MessageDialog dialog = new MessageDialog();
                    dialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.C4U_UPDATE_RESTART_DIALOG);
                    dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    dialog.ShowDialog();

                    if (dialog.ActionType == GlobalEnumerations.MessageActionType.YES)
                    {
                        ApplicationManager.GetManager().RestartForAppComponentUpgrade();
                        if (CloseApplicationCalled != null)
                            CloseApplicationCalled();
                    }


                }));
        }

        public void CancelC4U()
        {

            // CloseApplication calls this first. It does nothing before an update process exists.
            if (this.CheckForUpdatesDataBINDER != null)
            {
                this.CheckForUpdatesDataBINDER.CancelCheckForUpdates();
            }
        }

        #endregion
    }
}
