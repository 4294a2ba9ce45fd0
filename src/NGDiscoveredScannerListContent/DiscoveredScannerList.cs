using System;
using System.Windows.Controls;

namespace NGDiscoveredScannerListContent
{
    /// <summary>
    /// The discovered-scanners tab: the scanners that discovery finds.
    /// </summary>
    public class DiscoveredScannerList : UserControl
    {
        public Guid TabGUID { get; set; }

        /// <summary>
        /// Aborts every running operation; true when all have stopped.
        /// </summary>
        public bool AbortAll(bool exitingApplication)
        {
            throw new NotImplementedException();
        }

        public void RemoveDSLHandlers()
        {
            throw new NotImplementedException();
        }
    }
}
