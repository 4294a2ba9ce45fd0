using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// A configuration tab: shows a configuration's name, notes and parameters for editing.
    /// </summary>
    public class TabConfig : UserControl
    {
        public enum ScreenType
        {
            SAVEDCONFIG,
            EDITEDCONFIG,
            RELEASENOTES
        }

        public delegate void UpdateConfigurationNameDelegate(Guid tabGuid, string name);
        public delegate void RefreshRecentFileDelegate();

        /// <summary>
        /// Raised, bubbling, by the close buttons of the tabs.
        /// </summary>
        public static readonly RoutedEvent TabCloseRequestedEvent = EventManager.RegisterRoutedEvent(
            "TabCloseRequested", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TabConfig));

        public event UpdateConfigurationNameDelegate UpdateConfigurationName;
        public event RefreshRecentFileDelegate RefreshRecentFiles;

        public ScreenType CurrentView { get; set; }
        public bool IsLoadedFromScanner { get; set; }
        public bool IsSaved { get; set; }
        public Guid TabGUID { get; set; }
        public string ConfigFileName { get; set; }
        public Scanner DOMScannerObj { get; private set; }

        public void LoadDOM(string configFile)
        {
            throw new NotImplementedException();
        }

        public void LoadDOM(Scanner scanner)
        {
            throw new NotImplementedException();
        }

        public bool LoadDOM(RSMScanner scanner)
        {
            throw new NotImplementedException();
        }

        public bool LoadDOM(SPCIScanner scanner)
        {
            throw new NotImplementedException();
        }

        public void SaveNameAndNotes()
        {
            throw new NotImplementedException();
        }

        public void UpdateConfigurationTabHeader()
        {
            throw new NotImplementedException();
        }

        public void CheckDefaultforDLParsing()
        {
            throw new NotImplementedException();
        }

        public bool SaveOnExit()
        {
            throw new NotImplementedException();
        }

        public void CloseSearchBar(Visual clicked)
        {
            throw new NotImplementedException();
        }
    }
}
