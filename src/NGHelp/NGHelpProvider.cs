using System.Collections.Generic;
using System.IO;
using NGApplicationManager;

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
    /// Opens the help page of the current tab. Keeps one help screen per tab, indexed like the tabs:
    /// index 0 is the Start tab, and a tab that registered no screen holds null. The pages are in
    /// Paths.DataPath\help: one "STATE.html" per HelpScreenState (e.g. CONFIG_VIEW.html) and the
    /// main page index.html.
    /// </summary>
    public static class NGHelpProvider
    {
        #region Local Variables
        private static List<HelpScreenState?> _Screens = new List<HelpScreenState?>() { null };
        #endregion

        #region Properties
        /// <summary>
        /// Index of the selected tab.
        /// </summary>
        public static int CurrentTab { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Registers the screen of the tab at tabIndex; tabs before it that registered none hold null.
        /// </summary>
        public static void AddTabScreen(int tabIndex, HelpScreenState state)
        {
            while (_Screens.Count < tabIndex)
            {
                _Screens.Add(null);
            }
            _Screens.Insert(tabIndex, state);
        }

        /// <summary>
        /// Removes the entry of a closed tab; an index the list does not hold is ignored.
        /// </summary>
        public static void RemoveTabScreen(int tabIndex)
        {
            if (tabIndex > 0 && tabIndex < _Screens.Count)
            {
                _Screens.RemoveAt(tabIndex);
            }
        }

        /// <summary>
        /// Opens the page of the current tab's screen, or the main page when it has none.
        /// </summary>
        public static void ShowCurrentScreenHelp()
        {
            ShowPage(CurrentScreenPage());
        }

        /// <summary>
        /// The page of the current tab's screen, or the main page when it has none.
        /// </summary>
        public static string CurrentScreenPage()
        {
            HelpScreenState? state = null;
            if (CurrentTab > 0 && CurrentTab < _Screens.Count)
            {
                state = _Screens[CurrentTab];
            }
            return state.HasValue ? state.Value + ".html" : "index.html";
        }

        public static void ShowMainHelpAbout()
        {
            ShowPage("index.html");
        }

        /// <summary>
        /// Opens a page of the help folder with the system's viewer.
        /// </summary>
        private static void ShowPage(string page)
        {
            ApplicationManager.GetManager().OpenWithViewer(Path.Combine(Paths.DataPath, "help", page));
        }
        #endregion
    }
}
