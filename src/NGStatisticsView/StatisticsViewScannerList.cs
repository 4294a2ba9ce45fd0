using System;
using System.Windows.Controls;

namespace NGStatisticsView
{
    /// <summary>
    /// Lists the connected scanners and opens the chosen one's statistics.
    /// </summary>
    public class StatisticsViewScannerList : UserControl
    {
        public delegate void UpdateStatTabHeaderDelegate(string name);
        public delegate void RefreshRecentFileDelegate();

        public event UpdateStatTabHeaderDelegate StatTabNameChanged;
        public event RefreshRecentFileDelegate RefreshRecentFiles;

        public Grid StatsMasterViewGrid
        {
            get { throw new NotImplementedException(); }
        }

        public bool StatsScannerOpened
        {
            get { throw new NotImplementedException(); }
        }

        public Guid TabGUID { get; set; }
    }
}
