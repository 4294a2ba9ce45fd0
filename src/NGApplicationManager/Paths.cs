using System;
using System.IO;

namespace NGApplicationManager
{
    /// <summary>
    /// The program's folders. The folders below UserDataPath are created when they are asked for.
    /// </summary>
    public static class Paths
    {
        #region Local Variables
        private static string _DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        private static string _UserDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NGMasterPresentation");
        #endregion

        #region Properties
        /// <summary>
        /// Folder of the shipped data: appconfig.xml, plugins and help pages. Defaults to the
        /// "Data" folder beside the executable.
        /// </summary>
        public static string DataPath
        {
            get { return _DataPath; }
            set { _DataPath = value; }
        }

        /// <summary>
        /// Root of the per-user data folder; can be set, so that tests use a folder of their own.
        /// Defaults to LocalApplicationData\NGMasterPresentation.
        /// </summary>
        public static string UserDataPath
        {
            get { return CreateFolder(_UserDataPath); }
            set { _UserDataPath = value; }
        }

        public static string StatisticsPath
        {
            get { return CreateFolder(Path.Combine(UserDataPath, "Statistics")); }
        }

        public static string PluginsPath
        {
            get { return CreateFolder(Path.Combine(DataPath, "plugins")); }
        }

        /// <summary>
        /// Where downloaded updates wait until the program restarts.
        /// </summary>
        public static string UpdatesPath
        {
            get { return CreateFolder(Path.Combine(UserDataPath, "Updates")); }
        }
        #endregion

        #region Methods
        private static string CreateFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            return folder;
        }
        #endregion
    }
}
