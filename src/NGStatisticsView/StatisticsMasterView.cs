using System;
using System.Collections.Generic;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGStatisticsView
{
    /// <summary>
    /// Shows the statistics of one scanner or of a statistics file.
    /// </summary>
    public class StatisticsMasterView : UserControl
    {
        public delegate void UpdateStatFileTabNameDelegate(string name);
        public delegate void RefreshRecentFileDelegate();

        public event UpdateStatFileTabNameDelegate StatFileTabNameUpdated;
        public event RefreshRecentFileDelegate RefreshRecentFiles;

        public StatScanner StatSC { get; private set; }
        public Guid TabGUID { get; set; }

        /// <summary>
        /// Loads a statistics file: [full path, name without extension, ""].
        /// </summary>
        public void LoadDOM(List<string> fileInfo)
        {
            throw new NotImplementedException();
        }

        public void StopListner()
        {
            throw new NotImplementedException();
        }

        public void UpdateStatScannerObject()
        {
            throw new NotImplementedException();
        }

        public void ucStatistics_SavetoPC()
        {
            throw new NotImplementedException();
        }
    }
}
