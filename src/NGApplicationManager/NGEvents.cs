using System;
using NGSolutionGlobals;

namespace NGApplicationManager
{
    /// <summary>
    /// Program-wide events. GetManager always returns the same instance.
    /// </summary>
    public class NGEvents
    {
        private static NGEvents _Manager;

        /// <summary>
        /// Raised when a file is handed to the program, e.g. on its command line.
        /// </summary>
        public event EventHandler<FileClickedEventArgs> FileClickedEvent;

        public static NGEvents GetManager()
        {
            if (_Manager == null)
            {
                _Manager = new NGEvents();
            }
            return _Manager;
        }

        /// <summary>
        /// Raises FileClickedEvent for a file, typed by its extension.
        /// </summary>
        public void OpenFile(string filename)
        {
            throw new NotImplementedException();
        }
    }

    public class FileClickedEventArgs : EventArgs
    {
        public GlobalEnumerations.FileTypes Type { get; set; }
        public GlobalEnumerations.IOReturnCodes IOCode { get; set; }
        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string Filename { get; set; }
    }
}
