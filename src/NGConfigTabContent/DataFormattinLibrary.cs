using System;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>
    /// Lists the data formatting rule library.
    /// </summary>
    public class DataFormattinLibrary : UserControl
    {
        public DataFormattinLibrary()
        {
            throw new NotImplementedException();
        }
    }
}
