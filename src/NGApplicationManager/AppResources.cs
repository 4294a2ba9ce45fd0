using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace NGApplicationManager
{
    /// <summary>
    /// The program's settings, read from appconfig.xml in Paths.DataPath, and read again when
    /// Paths.DataPath changes. A missing file reads as empty. Format:
    /// <code><![CDATA[
    /// <appconfig><settings>
    ///   <file><configuration><location/><filter>...</filter></configuration> (also smspackage, stagingpackage, statistics)</file>
    ///   <preferences><preference name="RecentFilesCount">10</preference>...</preferences>
    ///   <scanners><devicesfile>devices.xml</devicesfile></scanners>
    ///   <update><address/></update>
    /// </settings></appconfig>
    /// ]]></code>
    /// </summary>
    public class AppResources
    {
        #region Local Variables
        private const string PreferencePath = "/appconfig/settings/preferences/preference";
        private string _File;
        private XmlDocument _Document;
        private Dictionary<string, string> _Preferences;
        #endregion

        #region Properties
        /// <summary>
        /// The preferences the preferences dialog edits, by name.
        /// </summary>
        public Dictionary<string, string> Preferences
        {
            get
            {
                this.Load();
                return this._Preferences;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The text of the settings node at xpath, e.g. "/appconfig/settings/file/smspackage/filter";
        /// empty when there is no such node.
        /// </summary>
        public string GetSettingNode(string xpath)
        {
            this.Load();
            XmlNode node = this._Document.SelectSingleNode(xpath);
            return node == null ? "" : node.InnerText;
        }

        /// <summary>
        /// Writes the preferences back to appconfig.xml.
        /// </summary>
        public void SavePreferences()
        {
            this.Load();
            foreach (XmlElement node in this._Document.SelectNodes(PreferencePath))
            {
                node.InnerText = this._Preferences[node.GetAttribute("name")];
            }
            this._Document.Save(this._File);
        }

        private void Load()
        {
            string file = Path.Combine(Paths.DataPath, "appconfig.xml");
            if (file == this._File)
            {
                return;
            }
            this._Document = new XmlDocument();
            if (File.Exists(file))
            {
                this._Document.Load(file);
            }
            this._Preferences = new Dictionary<string, string>();
            foreach (XmlElement node in this._Document.SelectNodes(PreferencePath))
            {
                this._Preferences[node.GetAttribute("name")] = node.InnerText;
            }
            this._File = file;
        }
        #endregion
    }
}
