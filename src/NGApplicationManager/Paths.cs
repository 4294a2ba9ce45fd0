using System;

namespace NGApplicationManager
{
    /// <summary>
    /// The program's folders.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Folder of the shipped data: appconfig.xml, plugins and help pages.
        /// </summary>
        public static string DataPath { get; set; }

        /// <summary>
        /// Root of the per-user data folder; can be set, so that tests use a folder of their own.
        /// </summary>
        public static string UserDataPath { get; set; }

        public static string StatisticsPath
        {
            get { throw new NotImplementedException(); }
        }

        public static string PluginsPath
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Where downloaded updates wait until the program restarts.
        /// </summary>
        public static string UpdatesPath
        {
            get { throw new NotImplementedException(); }
        }
    }
}
