using System;
using System.Windows.Controls;

namespace NGDataView
{
    /// <summary>
    /// Shows the data the attached scanners scan.
    /// </summary>
    public class DataViewMain : UserControl
    {
        public Guid TabGUID { get; set; }

        public bool PromptSaveData()
        {
            throw new NotImplementedException();
        }

        public void TerminateSession()
        {
            throw new NotImplementedException();
        }
    }
}
