// Stand-in for the scanner driver and the scanners attached to this computer over USB, Bluetooth
// and RS232, where none are at hand. It keeps the attached devices in an XML devices file and
// writes every change back to it, so that what one call writes the next one reads. A missing
// devices file is a driver that cannot be reached.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace ScannerDriver
{
    /// <summary>
    /// One attached device, as the devices file holds it.
    /// </summary>
    public class Device
    {
        public Device()
        {
            this.Parameters = new Dictionary<string, string>();
            this.Statistics = new Dictionary<string, string>();
            this.ScanData = new List<string>();
        }

        public int Id { get; set; }
        /// <summary>
        /// USB, RS232, BTMaster, BTSlave, BTSlaveUSB, BTDirect, or BTUnpaired for a Bluetooth
        /// scanner in reach that is not paired yet.
        /// </summary>
        public string Interface { get; set; }
        /// <summary>
        /// Id of the master a Bluetooth slave is paired with; 0 otherwise.
        /// </summary>
        public int ParentId { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string Firmware { get; set; }
        /// <summary>
        /// "busy" while the device works; otherwise empty or the last state set on it.
        /// </summary>
        public string State { get; set; }
        public string ConfigName { get; set; }
        /// <summary>
        /// Parameter number to value, e.g. "834" to "0x00 0x01".
        /// </summary>
        public Dictionary<string, string> Parameters { get; private set; }
        /// <summary>
        /// Counter name to value, e.g. "Decodes" to "1024".
        /// </summary>
        public Dictionary<string, string> Statistics { get; private set; }
        /// <summary>
        /// Data scanned and not yet taken by the program.
        /// </summary>
        public List<string> ScanData { get; private set; }
    }

    /// <summary>
    /// The driver, over the devices file. Format (attributes other than id and interface may be
    /// left out):
    /// <code>
    /// &lt;devices&gt;
    ///   &lt;device id="2" interface="BTSlave" parent="1" model="DS8178" serial="S2"
    ///           firmware="1.2.0" state="" configname="Dock"&gt;
    ///     &lt;parameter number="834" value="0x00 0x00"/&gt;
    ///     &lt;statistic name="Decodes" value="1024"/&gt;
    ///     &lt;scan&gt;0123456789&lt;/scan&gt;
    ///   &lt;/device&gt;
    /// &lt;/devices&gt;
    /// </code>
    /// interface: USB, RS232, BTMaster, BTSlave, BTSlaveUSB, BTDirect (paired directly) or
    /// BTUnpaired (in reach, not paired; pairing takes it); parent: the master's id, for a slave;
    /// state: "busy" while the device works, else empty or the last state set on it. Each
    /// parameter (number to value), statistic (name to value) and scan (data not yet taken) may
    /// repeat.
    /// </summary>
    public class DeviceDriver
    {
        #region Local Variables
        /// <summary>
        /// The time each device takes to answer, so that a running discovery can be seen.
        /// </summary>
        private const int AnswerTimeMs = 25;
        private readonly string _DevicesFile;
        /// <summary>
        /// Held while the devices file is read or written. A caller that reads a device, changes
        /// it and writes it back holds it for the whole change, so that no other change is lost.
        /// </summary>
        public static readonly object SyncRoot = new object();
        #endregion

        #region Methods
        public DeviceDriver(string devicesFile)
        {
            this._DevicesFile = devicesFile;
        }

        /// <summary>
        /// Asks every device to answer, which takes a short time for each; null when the driver
        /// cannot be reached.
        /// </summary>
        public List<Device> Discover()
        {
            List<Device> devices = this.GetDevices();
            if (devices != null)
            {
                Thread.Sleep(AnswerTimeMs * devices.Count);
            }
            return devices;
        }

        /// <summary>
        /// The devices as the driver knows them; null when the driver cannot be reached.
        /// </summary>
        public List<Device> GetDevices()
        {
            lock (SyncRoot)
            {
                if (!File.Exists(this._DevicesFile))
                {
                    return null;
                }
                List<Device> devices = new List<Device>();
                foreach (XmlElement node in this.Load().SelectNodes("/devices/device"))
                {
                    Device device = new Device();
                    int parentId;
                    int.TryParse(node.GetAttribute("parent"), out parentId);
                    device.Id = int.Parse(node.GetAttribute("id"));
                    device.Interface = node.GetAttribute("interface");
                    device.ParentId = parentId;
                    device.Model = node.GetAttribute("model");
                    device.SerialNumber = node.GetAttribute("serial");
                    device.Firmware = node.GetAttribute("firmware");
                    device.State = node.GetAttribute("state");
                    device.ConfigName = node.GetAttribute("configname");
                    foreach (XmlElement parameter in node.SelectNodes("parameter"))
                    {
                        device.Parameters[parameter.GetAttribute("number")] = parameter.GetAttribute("value");
                    }
                    foreach (XmlElement statistic in node.SelectNodes("statistic"))
                    {
                        device.Statistics[statistic.GetAttribute("name")] = statistic.GetAttribute("value");
                    }
                    foreach (XmlElement scan in node.SelectNodes("scan"))
                    {
                        device.ScanData.Add(scan.InnerText);
                    }
                    devices.Add(device);
                }
                return devices;
            }
        }

        /// <summary>
        /// Stores a device's new state in the devices file, in place of the device with its id.
        /// </summary>
        public void Write(Device device)
        {
            lock (SyncRoot)
            {
                XmlDocument document = this.Load();
                XmlElement node = document.CreateElement("device");
                node.SetAttribute("id", device.Id.ToString());
                node.SetAttribute("interface", device.Interface);
                node.SetAttribute("parent", device.ParentId.ToString());
                node.SetAttribute("model", device.Model);
                node.SetAttribute("serial", device.SerialNumber);
                node.SetAttribute("firmware", device.Firmware);
                node.SetAttribute("state", device.State);
                node.SetAttribute("configname", device.ConfigName);
                this.AddChildren(node, "parameter", "number", device.Parameters);
                this.AddChildren(node, "statistic", "name", device.Statistics);
                foreach (string data in device.ScanData)
                {
                    node.AppendChild(document.CreateElement("scan")).InnerText = data;
                }
                XmlNode old = document.SelectSingleNode("/devices/device[@id='" + device.Id + "']");
                document.DocumentElement.ReplaceChild(node, old);
                document.Save(this._DevicesFile);
            }
        }

        private XmlDocument Load()
        {
            XmlDocument document = new XmlDocument();
            document.Load(this._DevicesFile);
            return document;
        }

        private void AddChildren(XmlElement node, string name, string key, Dictionary<string, string> values)
        {
            foreach (KeyValuePair<string, string> pair in values)
            {
                XmlElement child = (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement(name));
                child.SetAttribute(key, pair.Key);
                child.SetAttribute("value", pair.Value);
            }
        }
        #endregion
    }
}
