using System;
using System.IO;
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
        /// Raises FileClickedEvent for a file, typed by its extension; IOCode is FILE_NOT_FOUND
        /// when the file is missing.
        /// </summary>
        public void OpenFile(string filename)
        {
            FileClickedEventArgs args = new FileClickedEventArgs();
            args.Filename = Path.GetFullPath(filename);
            args.Type = GetFileType(filename);
            args.IOCode = File.Exists(filename) ? GlobalEnumerations.IOReturnCodes.SUCCESS : GlobalEnumerations.IOReturnCodes.FILE_NOT_FOUND;
            if (this.FileClickedEvent != null)
            {
                this.FileClickedEvent(this, args);
            }
        }

        /// <summary>
        /// The kind of a file by its extension: .pff, .adc, .sms, .sfd, .sta, .adf, .plg;
        /// INVALID for any other.
        /// </summary>
        public static GlobalEnumerations.FileTypes GetFileType(string filename)
        {
            switch (Path.GetExtension(filename).ToLowerInvariant())
            {
                case ".pff": return GlobalEnumerations.FileTypes.CONFIGURATION;
                case ".adc": return GlobalEnumerations.FileTypes.ADC;
                case ".sms": return GlobalEnumerations.FileTypes.SMS;
                case ".sfd": return GlobalEnumerations.FileTypes.SFDSMS;
                case ".sta": return GlobalEnumerations.FileTypes.STATDATA;
                case ".adf": return GlobalEnumerations.FileTypes.SELECTED_RULE;
                case ".plg": return GlobalEnumerations.FileTypes.PLUGIN;
                default: return GlobalEnumerations.FileTypes.INVALID;
            }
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
