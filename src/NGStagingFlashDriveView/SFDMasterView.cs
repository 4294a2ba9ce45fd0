using System;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGStagingFlashDriveView
{
    /// <summary>
    /// Shows a staging (flash drive) package: its name and rules, for editing.
    /// </summary>
    public class SFDMasterView : UserControl
    {
        public delegate void UpdateTabHeaderDelegate(Guid tabGuid, string name);
        public delegate void RefreshRecentFileDelegate();

        public event UpdateTabHeaderDelegate StagPackageNameChanged;
        public event RefreshRecentFileDelegate RefreshRecentFiles;

        public SFDMasterView()
        {
            throw new NotImplementedException();
        }

        public SFDMasterView(SMSPackage package)
        {
            throw new NotImplementedException();
        }

        public SMSPackage Staging_Package { get; private set; }
        public bool IsSaved { get; set; }
        public Guid TabGUID { get; set; }
        public string PackageFileName { get; set; }

        public bool SaveStagingPackage()
        {
            throw new NotImplementedException();
        }

        public bool SaveStagingPackageToFlashDrive()
        {
            throw new NotImplementedException();
        }

        public void AddRule_Click()
        {
            throw new NotImplementedException();
        }
    }
}
