using System;
using System.Collections.Generic;

namespace NGApplicationManager
{
    /// <summary>
    /// The program's settings, read from appconfig.xml.
    /// </summary>
    public class AppResources
    {
        /// <summary>
        /// The preferences the preferences dialog edits, by name.
        /// </summary>
        public Dictionary<string, string> Preferences
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The text of the settings node at xpath, e.g. "/appconfig/settings/file/smspackage/filter".
        /// </summary>
        public string GetSettingNode(string xpath)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the preferences back to appconfig.xml.
        /// </summary>
        public void SavePreferences()
        {
            throw new NotImplementedException();
        }
    }
}
