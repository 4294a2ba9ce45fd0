using System;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// ApplicationManager's members for updates and the supported-models list.
    /// </summary>
    public partial class ApplicationManager
    {
        #region Methods
        /// <summary>
        /// Writes the list of supported models from the plugins and opens it.
        /// </summary>
        public GlobalEnumerations.IOReturnCodes ShowPluginList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Puts the downloaded updates in place and starts the program again; the caller then
        /// closes the application.
        /// </summary>
        public void RestartForAppComponentUpgrade()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
