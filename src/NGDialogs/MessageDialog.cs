using System;
using System.Windows;
using NGSolutionGlobals;

namespace NGDialogs
{
    /// <summary>
    /// Shows one of the program's messages and the buttons that fit it.
    /// </summary>
    public class MessageDialog : Window
    {
        public GlobalEnumerations.MessageActionType ActionType { get; private set; }

        public void SetMessageDialogType(GlobalEnumerations.MessageDialogType type)
        {
            SetMessageDialogType(type, null);
        }

        public void SetMessageDialogType(GlobalEnumerations.MessageDialogType type, object data)
        {
            throw new NotImplementedException();
        }

        public GlobalEnumerations.BTScannerSearch GetActionType()
        {
            throw new NotImplementedException();
        }

        public RSMScanner GetBTScanner()
        {
            throw new NotImplementedException();
        }

        public ScannerPlugIn GetBTPlugin()
        {
            throw new NotImplementedException();
        }
    }
}
