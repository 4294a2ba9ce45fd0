using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using NGApplicationManager;
using NGConfigTabContent.Properties;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// A configuration tab: shows a configuration's name, notes and parameters for editing. A tab
    /// that no LoadDOM filled starts a new configuration from the model the user picks, or, when
    /// CurrentView is RELEASENOTES, shows the release notes the update check fetched.
    /// </summary>
    public partial class TabConfig : UserControl
    {
        public enum ScreenType
        {
            SAVEDCONFIG,
            EDITEDCONFIG,
            RELEASENOTES
        }

        public delegate void UpdateConfigurationNameDelegate(Guid tabGuid, string name);
        public delegate void RefreshRecentFileDelegate();

        #region Local Variables
        /// <summary>
        /// True once a LoadDOM or the model picker has shown a configuration.
        /// </summary>
        private bool _DomLoaded;
        /// <summary>
        /// True while ShowScanner fills the boxes, so that filling them is no edit.
        /// </summary>
        private bool _Showing;
        #endregion

        #region Events
        /// <summary>
        /// Raised, bubbling, by the close buttons of the tabs.
        /// </summary>
        public static readonly RoutedEvent TabCloseRequestedEvent = EventManager.RegisterRoutedEvent(
            "TabCloseRequested", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TabConfig));

        public event UpdateConfigurationNameDelegate UpdateConfigurationName;
        public event RefreshRecentFileDelegate RefreshRecentFiles;
        #endregion

        #region Properties
        public ScreenType CurrentView { get; set; }
        public bool IsLoadedFromScanner { get; set; }
        public bool IsSaved { get; set; }
        public Guid TabGUID { get; set; }
        /// <summary>
        /// The name the tab header shows.
        /// </summary>
        public string ConfigFileName { get; set; }
        /// <summary>
        /// The configuration shown; an empty one until a load or a model pick replaces it.
        /// </summary>
        public Scanner DOMScannerObj { get; private set; }
        #endregion

        public TabConfig()
        {
            this.InitializeComponent();
            this.NameLabel.Content = NGConfigTabContentRes.Name;
            this.ModelLabel.Content = NGConfigTabContentRes.Model;
            this.NotesLabel.Content = NGConfigTabContentRes.Notes;
            this.SaveButton.Content = NGConfigTabContentRes.Save;
            this.SearchButton.Content = NGConfigTabContentRes.Search;
            this.ParameterGrid.Columns[0].Header = NGConfigTabContentRes.Number;
            this.ParameterGrid.Columns[1].Header = NGConfigTabContentRes.Parameter;
            this.ParameterGrid.Columns[2].Header = NGConfigTabContentRes.Value;
            // The close prompt splits ConfigFileName, so even the empty configuration has one.
            this.DOMScannerObj = new Scanner();
            this.DOMScannerObj.ConfigFileName = string.Empty;
            this.Loaded += new RoutedEventHandler(this.TabConfig_Loaded);
        }

        #region Load
        public void LoadDOM(string configFile)
        {
            this.ShowScanner(ApplicationManager.GetManager().GetScanner(configFile, false, true));
        }

        public void LoadDOM(Scanner scanner)
        {
            this.ShowScanner(scanner);
        }

        /// <summary>
        /// Reads the configuration the connected scanner holds; false when it cannot be read. A
        /// scanner that reports no configuration name keeps the name the tab was given.
        /// </summary>
        public bool LoadDOM(RSMScanner scanner)
        {
            Scanner configuration = ApplicationManager.GetManager().GetScanner(scanner);
            if (configuration == null)
            {
                return false;
            }
            if (configuration.ConfigName.Trim() == string.Empty)
            {
                configuration.ConfigName = this.ConfigFileName;
            }
            this.ShowScanner(configuration);
            return true;
        }

        /// <summary>
        /// Shows the configuration already read from the RS232 scanner.
        /// </summary>
        public bool LoadDOM(SPCIScanner scanner)
        {
            this.ShowScanner(scanner);
            return true;
        }

        private void ShowScanner(Scanner scanner)
        {
            this.DOMScannerObj = scanner;
            this._DomLoaded = true;
            this._Showing = true;
            this.NameBox.Text = scanner.ConfigName;
            this.NotesBox.Text = scanner.Notes;
            this._Showing = false;
            this.ParameterGrid.ItemsSource = new List<ScannerParameter>(scanner.RawParameterDictionary.Values);
        }

        /// <summary>
        /// Runs once, when the tab is first shown: by then MainTabController has set CurrentView
        /// and called LoadDOM if it was going to.
        /// </summary>
        private void TabConfig_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(this.TabConfig_Loaded);
            if (this.CurrentView == ScreenType.RELEASENOTES)
            {
                string notesFile = Path.Combine(Paths.UpdatesPath, "ReleaseNotes.txt");
                this.ConfigPanel.Visibility = Visibility.Collapsed;
                this.ReleaseNotesBox.Visibility = Visibility.Visible;
                this.ReleaseNotesBox.Text = File.Exists(notesFile) ? File.ReadAllText(notesFile) : string.Empty;
            }
            else if (!this._DomLoaded)
            {
                this.ModelPanel.Visibility = Visibility.Visible;
                this.ModelBox.ItemsSource = ApplicationManager.GetManager().GetPlugins();
                this.ModelBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// A new configuration takes the picked model's default parameters and keeps the name and
        /// notes typed so far (the tab's name when none); it is not saved yet.
        /// </summary>
        private void ModelBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Scanner scanner = ApplicationManager.GetManager().CreateScanner(this.ModelBox.SelectedItem as ScannerPlugIn);
            scanner.ConfigName = this.NameBox.Text == string.Empty ? this.ConfigFileName : this.NameBox.Text;
            scanner.Notes = this.NotesBox.Text;
            this.ShowScanner(scanner);
            this.MarkEdited();
        }
        #endregion

        #region Edit
        private void MarkEdited()
        {
            if (!this._Showing)
            {
                this.IsSaved = false;
                this.CurrentView = ScreenType.EDITEDCONFIG;
            }
        }

        private void Box_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.MarkEdited();
        }

        private void ParameterGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit &&
                (e.EditingElement as TextBox).Text != ((ScannerParameter)e.Row.Item).CurrentValue.Value)
            {
                this.MarkEdited();
            }
        }

        /// <summary>
        /// Copies the name and notes boxes into DOMScannerObj. A parameter still being edited is
        /// committed first, so that the unsaved check that follows sees it.
        /// </summary>
        public void SaveNameAndNotes()
        {
            this.ParameterGrid.CommitEdit(DataGridEditingUnit.Row, true);
            this.DOMScannerObj.ConfigName = this.NameBox.Text;
            this.DOMScannerObj.Notes = this.NotesBox.Text;
        }

        /// <summary>
        /// Renames the tab when the configuration's name (not blank) differs from the header's.
        /// </summary>
        public void UpdateConfigurationTabHeader()
        {
            string name = this.DOMScannerObj.ConfigName;
            if (!string.IsNullOrEmpty(name) && name != this.ConfigFileName)
            {
                this.ConfigFileName = name;
                if (this.UpdateConfigurationName != null)
                {
                    this.UpdateConfigurationName(this.TabGUID, name);
                }
            }
        }

        /// <summary>
        /// Called when the tab's close is confirmed. Configurations here hold no driver's-license
        /// parsing rules of their own, so there is no default to check or restore.
        /// </summary>
        public void CheckDefaultforDLParsing()
        {
        }
        #endregion

        #region Save
        /// <summary>
        /// Saves the configuration to its file, asking for one when it has none. False when the
        /// user cancels or the save fails.
        /// </summary>
        public bool SaveOnExit()
        {
            this.SaveNameAndNotes();
            string file = this.DOMScannerObj.ConfigFileName;
            if (string.IsNullOrEmpty(file))
            {
                AppResources resources = ApplicationManager.GetManager().Resources;
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = resources.GetSettingNode("/appconfig/settings/file/configuration/filter");
                dialog.InitialDirectory = resources.GetSettingNode("/appconfig/settings/file/configuration/location");
                dialog.FileName = this.DOMScannerObj.ConfigName;
                if (dialog.ShowDialog(ApplicationManager.GetManager().MainWindowObject as Window) != true)
                {
                    return false;
                }
                file = dialog.FileName;
            }
            if (!ApplicationManager.GetManager().SaveConfiguration(this.DOMScannerObj, file))
            {
                return false;
            }
            this.IsSaved = true;
            this.CurrentView = ScreenType.SAVEDCONFIG;
            this.UpdateConfigurationTabHeader();
            if (this.RefreshRecentFiles != null)
            {
                this.RefreshRecentFiles();
            }
            return true;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.SaveOnExit();
        }
        #endregion

        #region Search
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.SearchBox.Visibility == Visibility.Visible)
            {
                this.CloseSearchBar(null);
            }
            else
            {
                this.SearchBox.Visibility = Visibility.Visible;
                this.SearchBox.Focus();
            }
        }

        /// <summary>
        /// Shows only the parameters whose number or name holds the search text.
        /// </summary>
        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = this.SearchBox.Text;
            this.ParameterGrid.CommitEdit(DataGridEditingUnit.Row, true);
            this.ParameterGrid.Items.Filter = delegate(object item)
            {
                ScannerParameter parameter = (ScannerParameter)item;
                return (parameter.Number + " " + parameter.Name).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            };
        }

        /// <summary>
        /// Closes the search box and clears its filter, unless the click was inside the search bar.
        /// </summary>
        public void CloseSearchBar(Visual clicked)
        {
            if (clicked == null || !this.SearchBar.IsAncestorOf(clicked))
            {
                this.SearchBox.Text = string.Empty;
                this.SearchBox.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
