using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// ApplicationManager's members for updates and the supported-models list.
    /// </summary>
    public partial class ApplicationManager
    {
        #region Local Variables
        /// <summary>
        /// Set by RestartForAppComponentUpgrade until the close it waits on ends.
        /// </summary>
        private bool _RestartRequested;
        #endregion

        #region Methods
        /// <summary>
        /// Writes the list of supported models from the plugins to UserDataPath\SupportedModels.txt,
        /// one plugin a line: model, full name and firmware separated by tabs, and opens it.
        /// </summary>
        public GlobalEnumerations.IOReturnCodes ShowPluginList()
        {
            try
            {
                StringBuilder list = new StringBuilder();
                foreach (ScannerPlugIn plugin in this.GetPlugins())
                {
                    list.AppendLine(plugin.Model + "\t" + plugin.FullNameEx + "\t" + plugin.Firmware);
                }
                string file = Path.Combine(Paths.UserDataPath, "SupportedModels.txt");
                File.WriteAllText(file, list.ToString());
                this.OpenWithViewer(file);
                return GlobalEnumerations.IOReturnCodes.SUCCESS;
            }
            catch (Exception)
            {
                return GlobalEnumerations.IOReturnCodes.FAILED;
            }
        }

        /// <summary>
        /// Opens a file with the system's viewer for its type.
        /// </summary>
        public void OpenWithViewer(string file)
        {
            Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
        }

        /// <summary>
        /// Where the update check looks (appconfig.xml /appconfig/settings/update/address) and what is
        /// installed: the program's version under its assembly name, each plugin model's highest firmware under the model.
        /// </summary>
        public CheckForUpdatesInfo GetCheckForUpdatesInfo()
        {
            CheckForUpdatesInfo info = new CheckForUpdatesInfo();
            info.UpdateAddress = this.Resources.GetSettingNode("/appconfig/settings/update/address");
            AssemblyName program = Assembly.GetEntryAssembly().GetName();
            info.InstalledVersions[program.Name] = program.Version.ToString();
            foreach (ScannerPlugIn plugin in this.GetPlugins().OrderBy(p => ToVersion(p.Firmware)))
            {
                info.InstalledVersions[plugin.Model] = plugin.Firmware;
            }
            return info;
        }

        /// <summary>
        /// Asks for a restart with the downloaded updates; the caller then closes the application,
        /// and EndApplicationClose does the restart once the application really closes.
        /// </summary>
        public void RestartForAppComponentUpgrade()
        {
            this._RestartRequested = true;
        }

        /// <summary>
        /// Called when a close of the application has ended, closed true when it closes. After an asked
        /// restart, a close puts the downloaded updates in place, UpdatesPath\plugin\ into the plugins
        /// folder and UpdatesPath\program\ beside the executable, and starts the program again; a
        /// cancelled close leaves them waiting and forgets the restart.
        /// </summary>
        public void EndApplicationClose(bool closed)
        {
            if (closed && this._RestartRequested)
            {
                string program = Assembly.GetEntryAssembly().Location;
                this.PutInPlace(Path.Combine(Paths.UpdatesPath, "plugin"), Paths.PluginsPath);
                this.PutInPlace(Path.Combine(Paths.UpdatesPath, "program"), Path.GetDirectoryName(program));
                Process.Start(program);
            }
            this._RestartRequested = false;
        }

        /// <summary>
        /// Moves every file of folder into target. A replaced file is renamed to *.old first, since the
        /// running program's own files cannot be overwritten, only renamed.
        /// </summary>
        private void PutInPlace(string folder, string target)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                string destination = Path.Combine(target, Path.GetFileName(file));
                File.Delete(destination + ".old");
                if (File.Exists(destination))
                {
                    File.Move(destination, destination + ".old");
                }
                File.Move(file, destination);
            }
        }
        #endregion
    }
}
