using System;
using System.Windows.Controls;
using NGCheckForUpdates;

namespace NGStartTabContent
{
    /// <summary>
    /// The Start tab: the program's actions, the recent files and the update state.
    /// </summary>
    public class TabStart : UserControl
    {
        public void RefreshRecentFiles()
        {
            throw new NotImplementedException();
        }

        public void SetCheckForUpdatesBinding(CheckForUpdatesBackgroundProcess binder)
        {
            throw new NotImplementedException();
        }
    }
}
