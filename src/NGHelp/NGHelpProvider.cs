using System;

namespace NGHelp
{
    /// <summary>
    /// The help screen a tab shows.
    /// </summary>
    public enum HelpScreenState
    {
        CONFIG_VIEW,
        RESULT,
        DATAVIEWER
    }

    /// <summary>
    /// Opens the help page of the current tab. Keeps one help screen per tab, indexed like the tabs.
    /// </summary>
    public static class NGHelpProvider
    {
        public static int CurrentTab { get; set; }

        public static void AddTabScreen(int tabIndex, HelpScreenState state)
        {
            throw new NotImplementedException();
        }

        public static void RemoveTabScreen(int tabIndex)
        {
            throw new NotImplementedException();
        }

        public static void ShowCurrentScreenHelp()
        {
            throw new NotImplementedException();
        }

        public static void ShowMainHelpAbout()
        {
            throw new NotImplementedException();
        }
    }
}
