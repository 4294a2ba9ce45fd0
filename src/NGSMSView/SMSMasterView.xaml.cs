using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using NGApplicationManager;
using NGSolutionGlobals;
using NGSMSView.Properties;

namespace NGSMSView
{
    /// <summary>
    /// Shows an SMS package: its name and rules (model, configuration file, firmware), for editing.
    /// Every edit marks the package unsaved (Sms_Package.GlobalData.IsSaved false). The staging
    /// view (SFDMasterView) hosts one of these with IsStagingPackage set.
    /// </summary>
    public partial class SMSMasterView : UserControl
    {
        #region Delegates and Events
        public delegate void UpdateTabHeaderDelegate(Guid tabGuid, string name);
        public delegate void RefreshRecentFileDelegate();

        /// <summary>
        /// Raised after a save with the tab's GUID and the package name.
        /// </summary>
        public event UpdateTabHeaderDelegate SMSPackageNameChanged;
        public event RefreshRecentFileDelegate RefreshRecentFiles;
        #endregion

        #region Constructors
        /// <summary>
        /// A blank package.
        /// </summary>
        public SMSMasterView()
            : this(new SMSPackage())
        {
        }

        public SMSMasterView(SMSPackage package)
        {
            this.Sms_Package = package;
            this.InitializeComponent();
            this.lblName.Text = NGSMSViewRes.PackageName;
            this.btnAddRule.Content = NGSMSViewRes.AddRule;
            this.btnSave.Content = NGSMSViewRes.Save;
            this.dgRules.Columns[0].Header = NGSMSViewRes.Model;
            this.dgRules.Columns[1].Header = NGSMSViewRes.ConfigurationFile;
            this.dgRules.Columns[2].Header = NGSMSViewRes.Firmware;
            // The caller names a blank package after construction, so the package is shown once
            // the view is loaded.
            this.Loaded += delegate { this.DataContext = this.Sms_Package; };
        }
        #endregion

        #region Properties
        public SMSPackage Sms_Package { get; private set; }
        public bool IsSaved { get; set; }
        public Guid TabGUID { get; set; }
        public string PackageFileName { get; set; }

        /// <summary>
        /// True when the package is a staging package: it is saved with SaveSFDPackage and the
        /// stagingpackage file settings.
        /// </summary>
        public bool IsStagingPackage { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Saves the package to its file, asking for one (SaveFileDialog with the
        /// /appconfig/settings/file/smspackage or stagingpackage location and filter) when it has
        /// none. Raises SMSPackageNameChanged and RefreshRecentFiles. False when the user cancels
        /// or the save fails.
        /// </summary>
        public bool SaveSMSPackage()
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            this.dgRules.CommitEdit(DataGridEditingUnit.Row, true);
            string file = this.Sms_Package.FileName;
            if (string.IsNullOrEmpty(file))
            {
                string setting = "/appconfig/settings/file/" + (this.IsStagingPackage ? "stagingpackage" : "smspackage") + "/";
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = manager.Resources.GetSettingNode(setting + "filter");
                dialog.InitialDirectory = manager.Resources.GetSettingNode(setting + "location");
                dialog.FileName = this.Sms_Package.Name;
                if (dialog.ShowDialog(manager.MainWindowObject as Window) != true)
                {
                    return false;
                }
                file = dialog.FileName;
            }

            bool saved = this.IsStagingPackage ? manager.SaveSFDPackage(this.Sms_Package, file) : manager.SaveSMSPackage(this.Sms_Package, file);
            if (!saved)
            {
                return false;
            }
            // The save has set the package's FileName and GlobalData.IsSaved.
            this.IsSaved = true;
            if (this.SMSPackageNameChanged != null)
            {
                this.SMSPackageNameChanged(this.TabGUID, this.Sms_Package.Name);
            }
            if (this.RefreshRecentFiles != null)
            {
                this.RefreshRecentFiles();
            }
            return true;
        }

        /// <summary>
        /// Adds an empty rule. Called by the tab controller for a package without rules, which
        /// stays saved; the Add rule button also marks the package unsaved.
        /// </summary>
        public void AddRule_Click()
        {
            // A rule still being edited is committed first: the grid refuses to refresh during an edit.
            this.dgRules.CommitEdit(DataGridEditingUnit.Row, true);
            this.Sms_Package.Rules.Add(new SMSRule());
            this.dgRules.Items.Refresh();
        }

        private void AddRuleButton_Click(object sender, RoutedEventArgs e)
        {
            this.AddRule_Click();
            this.Sms_Package.GlobalData.IsSaved = false;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.SaveSMSPackage();
        }

        /// <summary>
        /// The name or a rule cell was edited.
        /// </summary>
        private void Package_Edited(object sender, DataTransferEventArgs e)
        {
            this.Sms_Package.GlobalData.IsSaved = false;
        }
        #endregion
    }
}
