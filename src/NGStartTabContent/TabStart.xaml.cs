using System;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGCheckForUpdates;
using NGCustomControls;
using NGSolutionGlobals;
using NGStartTabContent.Properties;

namespace NGStartTabContent
{
    /// <summary>
    /// The Start tab: the program's actions, the recent files and the update state. Every button
    /// raises NGActionRoutedEvent, which MainTabController handles.
    /// </summary>
    public partial class TabStart : UserControl
    {
        #region Methods
        public TabStart()
        {
            InitializeComponent();
            this.SetTexts(this.pnlRoot);
            this.RefreshRecentFiles();
        }

        public void RefreshRecentFiles()
        {
            this.lstRecentFiles.ItemsSource = ApplicationManager.GetManager().GetRecentFiles();
        }

        /// <summary>
        /// The update texts and the C4U_ buttons bind to binder.
        /// </summary>
        public void SetCheckForUpdatesBinding(CheckForUpdatesBackgroundProcess binder)
        {
            this.pnlUpdates.DataContext = binder;
        }

        /// <summary>
        /// Gives each tagged label and button under panel the resource text named by its Tag.
        /// </summary>
        private void SetTexts(Panel panel)
        {
            foreach (UIElement child in panel.Children)
            {
                if (child is Panel)
                {
                    this.SetTexts(child as Panel);
                }
                else if (child is ContentControl && (child as ContentControl).Tag != null)
                {
                    (child as ContentControl).Content = NGStartTabContentRes.ResourceManager.GetString((string)(child as ContentControl).Tag);
                }
            }
        }

        private void Action_Click(object sender, RoutedEventArgs e)
        {
            Button button = e.OriginalSource as Button;
            NGGlobalActionsRoutedEvents.RaiseAction(this, (GlobalEnumerations.GlobalActions)Enum.Parse(typeof(GlobalEnumerations.GlobalActions), (string)button.Tag), null);
        }

        /// <summary>
        /// Opens a recent file by the action for its type.
        /// </summary>
        private void RecentFile_Click(object sender, RoutedEventArgs e)
        {
            FileItem item = (sender as Button).DataContext as FileItem;
            GlobalEnumerations.GlobalActions action = GlobalEnumerations.GlobalActions.OPEN_RECENT_CONFIG;
            switch (item.Type)
            {
                case GlobalEnumerations.FileTypes.SMS:
                    action = GlobalEnumerations.GlobalActions.OPEN_RECENT_SMS_PACKAGE;
                    break;
                case GlobalEnumerations.FileTypes.SFDSMS:
                    action = GlobalEnumerations.GlobalActions.OPEN_RECENT_STAGING_PACKAGE;
                    break;
                case GlobalEnumerations.FileTypes.STATDATA:
                    action = GlobalEnumerations.GlobalActions.OPEN_RECENT_STAT;
                    break;
            }
            NGGlobalActionsRoutedEvents.RaiseAction(this, action, item);
        }
        #endregion
    }
}
