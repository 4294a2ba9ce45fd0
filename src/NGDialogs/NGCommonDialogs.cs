using System;
using System.Windows;

namespace NGSolutionGlobals
{
    /// <summary>
    /// The file and folder pickers.
    /// </summary>
    public static class NGCommonDialogs
    {
        public static string[] OpenConfiguration(string location, string filter, bool multiSelect)
        {
            throw new NotImplementedException();
        }

        public static string[] OpenSMSPackage(string location, string filter, bool multiSelect)
        {
            throw new NotImplementedException();
        }

        public static string[] OpenStagingPackage(string location, string filter, bool multiSelect)
        {
            throw new NotImplementedException();
        }

        public static string[] OpenStatisticsConfiguration(string location, string filter, bool multiSelect)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The root folders of the removable drives; null when there is none.
        /// </summary>
        public static string[] getLogicalUsbDisks()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A folder browser starting on startDrive; the chosen folder, or null.
        /// </summary>
        public static string ImportConfig(GlobalEnumerations.StagingStorageType type, string startDrive, bool showNewFolderButton, string description, Window owner)
        {
            throw new NotImplementedException();
        }
    }
}
