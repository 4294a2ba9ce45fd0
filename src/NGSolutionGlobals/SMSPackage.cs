using System.Collections.Generic;

namespace NGSolutionGlobals
{
    /// <summary>
    /// An SMS package or a staging (flash drive) package: a set of rules, each naming the
    /// configuration and firmware that scanners of one model receive.
    /// </summary>
    public class SMSPackage
    {
        public SMSPackage()
        {
            this.GlobalData = new SMSGlobalData();
            this.Rules = new List<SMSRule>();
        }

        public string Name { get; set; }
        /// <summary>
        /// Full path of the package file; empty for a package not saved yet.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// The file name without its folder, or the package name while it has no file.
        /// </summary>
        public string DisplayFilename
        {
            get { return string.IsNullOrEmpty(this.FileName) ? this.Name : System.IO.Path.GetFileName(this.FileName); }
        }
        public GlobalEnumerations.SMSPackageStates Status { get; set; }
        /// <summary>
        /// The plugin a DISCONTINUED package names that is no longer installed.
        /// </summary>
        public string PkgDiscontinuedPlugin { get; set; }
        public SMSGlobalData GlobalData { get; private set; }
        public List<SMSRule> Rules { get; private set; }
    }

    /// <summary>
    /// Settings of a package that no rule owns. A blank package counts as saved.
    /// </summary>
    public class SMSGlobalData
    {
        public SMSGlobalData()
        {
            this.IsSaved = true;
        }

        public bool IsSaved { get; set; }
    }

    public class SMSRule
    {
        public string Model { get; set; }
        public string ConfigurationFile { get; set; }
        public string Firmware { get; set; }
    }
}
