using System;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGSMSView
{
    /// <summary>
    /// Shows an SMS package: its name and rules, for editing.
    /// </summary>
    public class SMSMasterView : UserControl
    {
        public delegate void UpdateTabHeaderDelegate(Guid tabGuid, string name);
        public delegate void RefreshRecentFileDelegate();

        public event UpdateTabHeaderDelegate SMSPackageNameChanged;
        public event RefreshRecentFileDelegate RefreshRecentFiles;

        public SMSMasterView()
        {
            throw new NotImplementedException();
        }

        public SMSMasterView(SMSPackage package)
        {
            throw new NotImplementedException();
        }

        public SMSPackage Sms_Package { get; private set; }
        public bool IsSaved { get; set; }
        public Guid TabGUID { get; set; }
        public string PackageFileName { get; set; }

        public bool SaveSMSPackage()
        {
            throw new NotImplementedException();
        }

        public void AddRule_Click()
        {
            throw new NotImplementedException();
        }
    }
}
