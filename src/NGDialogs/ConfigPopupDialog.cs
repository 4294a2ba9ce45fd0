using System;
using System.Collections.Generic;
using System.Windows;
using NGSolutionGlobals;

namespace NGDialogs
{
    /// <summary>
    /// The program's task dialogs: choosing a scanner or a file, firmware updates, configuration
    /// loads, preferences and printing.
    /// </summary>
    public class ConfigPopupDialog : Window
    {
        public delegate void OpenSelectedStatisticsDelegate(List<string> fileInfo);
        public delegate void OpenFolderBrowserDelegate();
        public delegate void OpenSelectedFlashDrDelegate(string selectedScannerPath);
        public delegate void BackSelectedFlashDrDelegate();

        public event OpenSelectedStatisticsDelegate OpenSelectedStatistics;
        public event OpenFolderBrowserDelegate OpenFolderBrowser;
        public event OpenSelectedFlashDrDelegate OpenSelectedFlashDr;
        public event BackSelectedFlashDrDelegate BackSelectedFlashDr;

        /// <summary>
        /// What the user chose; null when cancelled.
        /// </summary>
        public object ReturnDataObject { get; private set; }

        public void SetDialogDisplayType(GlobalEnumerations.LoadDialogType type, object data)
        {
            throw new NotImplementedException();
        }

        public void SetDialogDisplayType(GlobalEnumerations.LoadDialogType type, RSMScanner scanner, ScannerPlugIn plugin)
        {
            throw new NotImplementedException();
        }

        public void SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType type, object data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Closes the dialog; false when it will not close because work is running.
        /// </summary>
        public bool CloseThisDialog()
        {
            throw new NotImplementedException();
        }
    }
}
