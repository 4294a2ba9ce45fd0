using System.Collections.Generic;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace NGSolutionGlobals
{
    /// <summary>
    /// The file and folder pickers. The file pickers answer the chosen files, or null when cancelled.
    /// </summary>
    public static class NGCommonDialogs
    {
        #region Methods
        public static string[] OpenConfiguration(string location, string filter, bool multiSelect)
        {
            return OpenFiles(location, filter, multiSelect);
        }

        public static string[] OpenSMSPackage(string location, string filter, bool multiSelect)
        {
            return OpenFiles(location, filter, multiSelect);
        }

        public static string[] OpenStagingPackage(string location, string filter, bool multiSelect)
        {
            return OpenFiles(location, filter, multiSelect);
        }

        public static string[] OpenStatisticsConfiguration(string location, string filter, bool multiSelect)
        {
            return OpenFiles(location, filter, multiSelect);
        }

        /// <summary>
        /// The root folders of the removable drives that are ready; empty when there is none.
        /// </summary>
        public static string[] getLogicalUsbDisks()
        {
            List<string> drives = new List<string>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Removable && drive.IsReady)
                {
                    drives.Add(drive.RootDirectory.FullName);
                }
            }
            return drives.ToArray();
        }

        /// <summary>
        /// A folder browser starting on startDrive (when given) and showing description; the
        /// chosen folder, or null. The active window owns it.
        /// </summary>
        public static string ImportConfig(GlobalEnumerations.StagingStorageType type, string startDrive, bool showNewFolderButton, string description, Window owner)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = description;
                dialog.ShowNewFolderButton = showNewFolderButton;
                if (startDrive != null)
                {
                    dialog.SelectedPath = startDrive;
                }
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }
                return null;
            }
        }

        /// <summary>
        /// An open-file dialog starting in location; the chosen files, or null when cancelled.
        /// </summary>
        private static string[] OpenFiles(string location, string filter, bool multiSelect)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = location;
            dialog.Filter = filter;
            dialog.Multiselect = multiSelect;
            if (dialog.ShowDialog() == true)
            {
                return dialog.FileNames;
            }
            return null;
        }
        #endregion
    }
}
