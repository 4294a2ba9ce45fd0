using System;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGSMSView;
using NGSolutionGlobals;
using NGStagingFlashDriveView.Properties;

namespace NGStagingFlashDriveView
{
    /// <summary>
    /// Shows a staging (flash drive) package: its name and rules, for editing, and exports it to
    /// a flash drive. The editing view is an SMSMasterView set to staging packages, hosted below an
    /// Export button. It is hosted rather than derived from: WPF loads a XAML control's layout
    /// only into an object of the XAML's own assembly.
    /// </summary>
    public class SFDMasterView : UserControl
    {
        #region Local Variables
        private SMSMasterView PackageView;
        #endregion

        #region Delegates and Events
        public delegate void UpdateTabHeaderDelegate(Guid tabGuid, string name);
        public delegate void RefreshRecentFileDelegate();

        public event UpdateTabHeaderDelegate StagPackageNameChanged;
        public event RefreshRecentFileDelegate RefreshRecentFiles;
        #endregion

        #region Constructors
        /// <summary>
        /// A blank package.
        /// </summary>
        public SFDMasterView()
            : this(new SMSPackage())
        {
        }

        public SFDMasterView(SMSPackage package)
        {
            this.PackageView = new SMSMasterView(package);
            this.PackageView.IsStagingPackage = true;
            this.PackageView.SMSPackageNameChanged += delegate (Guid tabGuid, string name)
            {
                if (this.StagPackageNameChanged != null)
                {
                    this.StagPackageNameChanged(tabGuid, name);
                }
            };
            this.PackageView.RefreshRecentFiles += delegate
            {
                if (this.RefreshRecentFiles != null)
                {
                    this.RefreshRecentFiles();
                }
            };

            Button export = new Button();
            export.Content = NGStagingFlashDriveViewRes.ExportToFlashDrive;
            export.HorizontalAlignment = HorizontalAlignment.Left;
            export.Margin = new Thickness(8, 8, 8, 0);
            export.Padding = new Thickness(8, 2, 8, 2);
            export.Click += delegate { this.SaveStagingPackageToFlashDrive(); };
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(export, Dock.Top);
            panel.Children.Add(export);
            panel.Children.Add(this.PackageView);
            this.Content = panel;
        }
        #endregion

        #region Properties
        public SMSPackage Staging_Package
        {
            get { return this.PackageView.Sms_Package; }
        }

        public bool IsSaved { get; set; }

        public Guid TabGUID
        {
            get { return this.PackageView.TabGUID; }
            set { this.PackageView.TabGUID = value; }
        }

        public string PackageFileName { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Saves the package as SMSMasterView.SaveSMSPackage does, with SaveSFDPackage; raises
        /// StagPackageNameChanged and RefreshRecentFiles. False when cancelled or failed.
        /// </summary>
        public bool SaveStagingPackage()
        {
            return this.PackageView.SaveSMSPackage();
        }

        /// <summary>
        /// Exports the package (ApplicationManager.ExportSFDPackage) to a folder the user picks,
        /// starting on the flash drive when exactly one is attached. False when cancelled or failed.
        /// </summary>
        public bool SaveStagingPackageToFlashDrive()
        {
            string[] drives = NGCommonDialogs.getLogicalUsbDisks();
            string folder = NGCommonDialogs.ImportConfig(GlobalEnumerations.StagingStorageType.FLASH_DRIVE, (drives != null && drives.Length == 1) ? drives[0] : null,
                true, NGStagingFlashDriveViewRes.SelectExportFolder, ApplicationManager.GetManager().MainWindowObject as Window);
            if (folder == null)
            {
                return false;
            }
            return ApplicationManager.GetManager().ExportSFDPackage(this.Staging_Package, folder);
        }

        public void AddRule_Click()
        {
            this.PackageView.AddRule_Click();
        }
        #endregion
    }
}
