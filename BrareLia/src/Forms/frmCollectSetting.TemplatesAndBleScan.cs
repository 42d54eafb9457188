/*
 * Part of the collection settings form. It seeds the per-culture certificate templates into the
 * custom template folder, saves the network device table, and runs a Bluetooth Low Energy scan
 * that fills dgvBLEDevice. button4 toggles isScanBLE. When turning on, it seeds the grid from
 * MeterScanner.ExistedDeviceUuids, CreateClient loads a scanner type into _TypeObj and _Instance,
 * and ScanBLE runs on a background thread. On each pass ScanBLE reads BLEConfig.xml, gets stations
 * either from a dongle discovery cycle filtered by FindStionList or from the client's own
 * FindStionList, and passes them to AddDeviceToList, which records new MACs in DeviceUuids and has
 * AddList show them. Clearing isScanBLE ends the loop, and the worker then calls DisposeClient.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Management;
using System.Text.RegularExpressions;
using System.Reflection;
using Selbera.Comm.Core;
using Selbera.Comm.Core.Data;
using BrareLia.Properties;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.BizLogic;
using static BrareLia.DataAccess.DataSet;
using System.IO;
using Selbera.IO.USB;
using System.Xml;
using BrareLia.BizLogic.ScanHelpers;

namespace BrareLia.Forms
{
    public partial class frmCollectSetting : Form
    {
        /// <summary>
        /// Bluetooth advertising data types used as keys into a station's Advertisement: 0x07 is
        /// the complete list of 128-bit service UUIDs, 0x09 the complete local name and 0xFF
        /// manufacturer-specific data.
        /// </summary>
        const byte AdvertisementTypeServiceUuid = 0x07;
        const byte AdvertisementTypeName = 0x09;
        const byte AdvertisementTypeManufacturerData = 0xFF;
        /// <summary>
        /// Service UUID a station must advertise under type 0x07 before FindStionList looks at its
        /// name.
        /// </summary>
        static readonly Guid BleModuleService = Guid.Parse("41444449-5445-4C42-4C45-4D4F44554C45");

        /// <summary>
        /// Copies the culture-specific default templates, single and multi-channel, from the
        /// Templates folder under the startup path into the custom template directory. With reset
        /// false, a template is copied only when its custom copy is missing, so edited custom
        /// copies survive. With reset true, both are overwritten. For a UI culture of en-US the
        /// single-channel default is Templates\Template_en-US.xls.
        /// </summary>
        void ResetDefaultTemplate(bool reset)
        {
            string defaultFileName =
                string.Format("{0}\\Templates\\Template_{1}.xls", Application.StartupPath, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            string customFileName =
                string.Format("{0}\\Template_{1}.xls", GlobalParameters.CustomCertificateTemplateDirectoryPath, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());

            string defaultFileNameMC =
                string.Format("{0}\\Templates\\Template_{1}_MultiChannels.xls", Application.StartupPath, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            string customFileNameMC =
                string.Format("{0}\\Template_{1}_MultiChannels.xls", GlobalParameters.CustomCertificateTemplateDirectoryPath, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            // The question is asked only when both custom files already exist, and No leaves both
            // untouched. If either one is missing, the reset goes ahead without asking.
            if (reset && File.Exists(customFileName) && File.Exists(customFileNameMC))
                if (MessageBox.Show(LangService.Resources["MSG_RESET_CUSTOM_TEMPLATE"], LangService.Resources["MESSAGE_Q_QUESTION"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            // Each template is handled on its own: a missing default skips just that copy, and a
            // failed directory creation or copy is logged without stopping the other.
            if (File.Exists(defaultFileName))
            {
                try
                {
                    if (!Directory.Exists(GlobalParameters.CustomCertificateTemplateDirectoryPath))
                    {
                        Directory.CreateDirectory(GlobalParameters.CustomCertificateTemplateDirectoryPath);
                    }
                    if (reset || !File.Exists(customFileName))
                        File.Copy(defaultFileName, customFileName, true);
                }
                catch (Exception x)
                {
                    LogWrapper.Debug(x.Message);
                }
            }
            if (File.Exists(defaultFileNameMC))
            {
                try
                {
                    if (!Directory.Exists(GlobalParameters.CustomCertificateTemplateDirectoryPath))
                    {
                        Directory.CreateDirectory(GlobalParameters.CustomCertificateTemplateDirectoryPath);
                    }
                    if (reset || !File.Exists(customFileNameMC))
                        File.Copy(defaultFileNameMC, customFileNameMC, true);
                }
                catch (Exception x)
                {
                    LogWrapper.Debug(x.Message);
                }
            }
        }
        
        /// <summary>
        /// Writes the network device table held in NetDbSource through NetDeviceConfig and returns
        /// its result. The cast throws if NetDbSource holds some other type.
        /// </summary>
        bool SaveNetConfig()
        {
            NetDeviceConfigDataTable config = new NetDeviceConfigDataTable();
            config = (NetDeviceConfigDataTable)NetDbSource;
            return NetDeviceConfig.Instance.UpdateTable((NetDeviceConfigDataTable)NetDbSource);
        }

        /// <summary>
        /// Toggles the visibility of the timeout group box.
        /// </summary>
        void HideAndAppearTimeOut()
        {
            if (!grbTimeout.Visible)
            {
                grbTimeout.Visible = true;
            }
            else
            {
                grbTimeout.Visible = false;
            }
        }

        /// <summary>
        /// Start/stop toggle for the scan. Starting rebuilds the grid and DeviceUuids from the
        /// devices MeterScanner already knows, so those rows show checked before any scan result
        /// arrives. Stopping only clears the flag and restores the controls; the running thread
        /// sees the flag at its next loop check and disposes the client itself.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {

            isScanBLE = !isScanBLE;
            if (isScanBLE)
            {
                dgvBLEDevice.Rows.Clear();
                DeviceUuids.Clear();
                foreach (var entry in MeterScanner.ExistedDeviceUuids)
                {
                    DeviceUuids.Add(entry.Key, entry.Value);
                    this.Invoke(new Action(() =>
                    {
                        dgvBLEDevice.Rows.Add();

                        DataGridViewRow item = dgvBLEDevice.Rows[dgvBLEDevice.Rows.Count - 1];
                        item.Cells[0].Value = entry.Key;
                        item.Cells[1].Value = entry.Value.Name;
                        item.Cells[2].Value = true;
                    }));
                }

                // groupBox5 stays disabled while scanning. If CreateClient could not load the
                // scanner type, the flag and group box are restored and no thread starts.
                groupBox5.Enabled = false;
                CreateClient();
                if (_TypeObj == null)
                {
                    isScanBLE = false;
                    groupBox5.Enabled = true;
                    return;
                }
                // The worker is a background thread, so it does not keep the process alive, and it
                // takes the UI culture as its CurrentCulture.
                scanBLEThread = new Thread(new ThreadStart(ScanBLE));
                scanBLEThread.IsBackground = true;
                scanBLEThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                button4.BackColor = Color.FromArgb(255, 0, 120, 215);
                scanBLEThread.Start();
            }
            else
            {
                groupBox5.Enabled = true;
                button4.BackColor = Color.Transparent;
            }

        }
        /// <summary>
        /// Removes only the first selected grid row. Its DeviceUuids entry stays, so
        /// AddDeviceToList will not add that MAC again while DeviceUuids still holds it.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (dgvBLEDevice.SelectedRows.Count > 0)
            {
                dgvBLEDevice.Rows.Remove(dgvBLEDevice.SelectedRows[0]);
            }
        }
        /// <summary>
        /// panel4 is shown only when the switch-on option is not checked.
        /// </summary>
        private void rbtSwitchOn_CheckedChanged(object sender, EventArgs e)
        {
            panel4.Visible = !rbtSwitchOn.Checked;
        }

        /// <summary>
        /// Worker body started by button4_Click. In dongle mode it first needs a matching USB
        /// device and takes the text inside the parentheses of its friendly name, so a name of the
        /// form 'Adapter (COM5)' gives 'COM5'. That value only decides whether scanning starts.
        /// </summary>
        void ScanBLE()
        {
            MethodInfo FindStationListMethod = _TypeObj.GetMethod("FindStionList");
            string bluetoothName = string.Empty;

            if (IsBLED)
            {
                List<DeviceProperties> list = new List<DeviceProperties>();
                USBDevice.Find(9304, 1, ref list);
                if (list.Count > 0)
                {
                    string[] arr = list[0].FriendlyName.Split('(');
                    bluetoothName = arr[1].Replace(")", "");
                }
                else
                {
                    MessageBox.Show(iResource.GetString("NotFindBLED"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Scanning proceeds in system-radio mode, or in dongle mode once a device name was
            // found. Otherwise the controls are restored on the UI thread and the flag is cleared.
            if ((IsBLED && !bluetoothName.Equals(string.Empty)) || !IsBLED)
            {


                // Runs until button4 clears isScanBLE. The config is reloaded each pass, and a
                // failing pass is logged and the next one retries a second later.
                while (isScanBLE)
                {
                    try
                    {


                        List<string> listPID = new List<string>();
                        List<string> listVID = new List<string>();

                        // Vid and Pid come from the attributes of each child of the BLEConfig
                        // root. A missing file or attribute throws, and the catch turns that into
                        // a logged retry.
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.Load(Application.StartupPath + @"\Config\BLE\BLEConfig.xml");
                        XmlNode xmlnode = null;
                        xmlnode = xmlDocument.SelectSingleNode("BLEConfig");
                        foreach (XmlNode node in xmlnode.ChildNodes)
                        {
                            listVID.Add(node.Attributes.GetNamedItem("Vid").Value);
                            listPID.Add(node.Attributes.GetNamedItem("Pid").Value);
                        }

                        // Dongle cycle: stop any discovery in progress, discover for one second,
                        // stop and collect the results, then filter them with this class's
                        // FindStionList using fixed feature codes and VID 2E19. The VID and PID
                        // lists read above are not used on this path.
                        if (IsBLED)
                        {
                            MethodInfo StopDiscoveryMethod = _TypeObj.GetMethod("StopDiscovery");
                            MethodInfo StartDiscoveryMethod = _TypeObj.GetMethod("StartDiscovery", System.Type.EmptyTypes);
                            MethodInfo StopDiscoveryWithResultMethod = _TypeObj.GetMethod("StopDiscoveryWithResult");
                            MethodInfo GetScanedStationsMethod = _TypeObj.GetMethod("GetScanedStations");
                            StopDiscoveryMethod.Invoke(_Instance, null);
                            StartDiscoveryMethod.Invoke(_Instance, null);
                            Thread.Sleep(1000);
                            StopDiscoveryWithResultMethod.Invoke(_Instance, null);
                            IList<BLEStation> list = GetScanedStationsMethod.Invoke(_Instance, null) as IList<BLEStation>;
                            var filterList = FindStionList(new List<string>() { "9D44", "7612", "2821", "02A0", "02AD", "02A1", "P26b", "P26c", "P26d", "P26e" },
                                new List<string>() { "2E19" }, list);

                            filterList.ForEach(c =>
                            {
                                AddDeviceToList(c, xmlnode);
                            });
                        }
                        else
                        {
                            // System-radio path: the client's own FindStionList, found by
                            // reflection, filters with the config PIDs and VIDs. A successful pass
                            // here has no pause before the next.
                            List<BLEStation> deviceList = (FindStationListMethod.Invoke(_Instance, new object[] { listPID, listVID }) as List<BLEStation>);

                            deviceList.ForEach(t =>
                            {
                                AddDeviceToList(t, xmlnode);
                            });
                        }
                    }

                    catch (Exception x)
                    {
                        LogWrapper.Debug(x.Message);
                        Thread.Sleep(1000);
                    }
                }
                // Reached once button4 clears isScanBLE, so the client is released on the worker
                // thread rather than by the button.
                DisposeClient();
            }
            else
            {
                this.Invoke(new Action(() =>
                {
                    groupBox5.Enabled = true;
                    button4.BackColor = Color.Transparent;
                }));
                isScanBLE = false;
            }
        }

        /// <summary>
        /// Keeps the stations whose advertising carries a name plus either a service UUID or
        /// manufacturer data. When both are present, the service UUID path decides alone. deviceVid
        /// is checked only on the manufacturer path, and an empty deviceVid rejects every station
        /// there.
        /// </summary>
        public static List<BLEStation> FindStionList(List<string> deviceFeatures, List<string> deviceVid,
            IList<BLEStation> stations)
        {
            List<BLEStation> result = new List<BLEStation>();
            string vid, pid, address;
            for (int index = 0, length = stations.Count; index < length; index++)
            {
                bool hasName = stations[index].Advertisement.ContainsKey(AdvertisementTypeName);
                bool hasService = stations[index].Advertisement.ContainsKey(AdvertisementTypeServiceUuid);
                bool hasManu = stations[index].Advertisement.ContainsKey(AdvertisementTypeManufacturerData);
                if (!hasName
                    || (!hasService && !hasManu))
                    continue;
                if (hasService)
                {
                    var serviceUUID = stations[index].Advertisement[AdvertisementTypeServiceUuid];
                    // The UUID bytes are reversed and written as 32 hex digits for Guid.Parse, and
                    // the result is compared with BleModuleService.
                    Array.Reverse(serviceUUID, 0, serviceUUID.Length);
                    Guid uuid = Guid.Parse(BitConverter.ToString(serviceUUID, 0).Replace("-", string.Empty)
                        .ToLower());
                    if (uuid != BleModuleService) continue;
                    var adName = stations[index].Advertisement[AdvertisementTypeName];
                    string name = Encoding.ASCII.GetString(adName);
                    // Looks anywhere in the name for one of the letters ACQRSabc followed by three
                    // digits and four hex characters; for example 'A1230F3C' gives NUMBER 123.
                    // NUMBER must then equal a non-empty deviceFeatures entry.
                    string pattern = @"(?<LETTER>[ACQRSabc])(?<NUMBER>\d{3})(?<MAC>(?i)[A-F|0-9]{4})";
                    Match m = Regex.Match(name, pattern);
                    if (m.Success)
                    {
                        string letter = m.Groups["LETTER"].Value.ToUpper();
                        string number = m.Groups["NUMBER"].Value;
                        if (deviceFeatures.Any(t => number.Equals(t) && !string.IsNullOrEmpty(t)))
                        {
                            result.Add(stations[index]);
                        }
                    }
                }
                else
                {
                    var manufacturer = stations[index].Advertisement[AdvertisementTypeManufacturerData];
                    if (manufacturer == null || manufacturer.Length < 11) continue;//  adv  min 11 bytes.
                    // Layout: bytes 0-1 are the VID. A 13-byte payload holds a 4-character ASCII
                    // PID at 2-5 and a 6-byte MAC at 6-11. Any other length holds a 2-byte PID at
                    // 2-3, one advertising byte at 4 and the MAC at 5-10, and that last MAC byte
                    // sets the 11-byte minimum.
                    byte[] vidBytes = new byte[2];
                    byte[] pidBytes = new byte[2];
                    byte[] advBytes = new byte[1];
                    byte[] macBytes = new byte[6];
                    Array.Copy(manufacturer, 0, vidBytes, 0, 2);
                    if (manufacturer.Length == 13)
                    {
                        pidBytes = new byte[4];
                        Array.Copy(manufacturer, 2, pidBytes, 0, 4);
                        Array.Copy(manufacturer, 6, macBytes, 0, 6);
                    }
                    else
                    {
                        Array.Copy(manufacturer, 2, pidBytes, 0, 2);
                        Array.Copy(manufacturer, 4, advBytes, 0, 1);
                        Array.Copy(manufacturer, 5, macBytes, 0, 6);
                    }

                    // BitConverter reads in machine byte order. On little-endian hardware the
                    // bytes 0x19, 0x2E give 0x2E19, formatted as 2E19.
                    vid = BitConverter.ToUInt16(vidBytes, 0).ToString("X4");
                    if (deviceVid.All(t => vid != t))
                    {
                        continue;
                    }
                    if (manufacturer.Length == 13)
                    {
                        pid = Encoding.ASCII.GetString(pidBytes);
                        address = BitConverter.ToString(macBytes, 0).Replace("-", ":");
                    }
                    else
                    {
                        // Short form: the 2-byte PID is read and formatted the same way as the
                        // VID, as four uppercase hex digits.
                        pid = BitConverter.ToUInt16(pidBytes, 0).ToString("X4");
                    }
                    // Pid and Vid are written onto the station before the feature check, so a
                    // station rejected below still keeps them.
                    stations[index].Pid = pid;
                    stations[index].Vid = vid;

                    // A null or empty deviceFeatures accepts every station that passed the VID
                    // check, and an empty entry in the list acts as a wildcard.
                    if (!(deviceFeatures != null && deviceFeatures.Count >= 1) ||
                        deviceFeatures.Any(t => t == pid || string.IsNullOrEmpty(t)))
                    {
                        result.Add(stations[index]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the scanner assembly from the application folder as raw bytes and looks up its
        /// scanner class, choosing both by IsBLED. Any failure leaves _TypeObj null, which
        /// button4_Click treats as a failed start. It disposes the previous client first, so
        /// calling it again replaces that client.
        /// </summary>
        void CreateClient()
        {
            try
            {
                DisposeClient();
                var clientFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + (!IsBLED ? "\\Selbera.IO.Win10BLE.dll" : "\\Selbera.IO.BGM210.dll");
                var bleassembly = File.ReadAllBytes(clientFileName);
                Assembly assembly = Assembly.Load(bleassembly);

                var className = !IsBLED ? "Selbera.IO.Win10BLE.WindowsBLEScanner" : "Selbera.IO.BGM210.BGM210Device";
                _TypeObj = assembly.GetType(className);


                if (assembly != null && _TypeObj != null)
                {
                    // The dongle shares the BGM210CommClient instance, whose methods are taken from
                    // its own type. The system radio gets a new object only when BluetoothHelper
                    // allows it, otherwise _Instance stays null.
                    if (IsBLED)
                        _TypeObj = (_Instance = BGM210CommClient.Instance).GetType();
                    else if (BluetoothHelper.GetCanUseSystemBLE())                        
                        _Instance = Activator.CreateInstance(_TypeObj);
                }

            }
            catch (Exception x)
            {
                _TypeObj = null;
                LogWrapper.Debug(x.Message);
            }
        }

        /// <summary>
        /// Disposes _Instance only when it is an ICommClient, then drops the reference and forces a
        /// collection. Any exception is swallowed, so ending a scan does not throw from here.
        /// </summary>
        void DisposeClient()
        {
            try
            {
                if (_Instance != null && _Instance is ICommClient)
                    ((IDisposable)_Instance).Dispose();
                _Instance = null;
                GC.Collect();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Registers a station the first time its MAC is seen. Each config child whose Vid and Pid
        /// match the station's supplies the service and characteristic UUIDs, and its element name
        /// becomes DeviceType. A station that matches no config child is neither stored nor shown.
        /// </summary>
        private void AddDeviceToList(BLEStation t, XmlNode node)
        {

            if (!DeviceUuids.Any(t1 => t1.Key == t.Mac) || DeviceUuids.Count < 1)
            {
                foreach (XmlNode node1 in node.ChildNodes)
                {
                    if (t.Vid.Equals(node1.Attributes.GetNamedItem("Vid").Value)
                        && t.Pid.Equals(node1.Attributes.GetNamedItem("Pid").Value))
                    {

                        DeviceUuids.Add(t.Mac, new MeterScanner.BLEUuid()
                        {
                            Name = t.Name,
                            ServiceUuid = node1.Attributes.GetNamedItem("ServiceUuid").Value,
                            CharacteristicUuid = node1.Attributes.GetNamedItem("CharacteristicUuid").Value,
                            WriteCharacteristicUuid = node1.Attributes.GetNamedItem("WriteCharacteristicUuid").Value,
                            Address = t.Address,
                            DeviceType = node1.Name,
                            AdvVersion = t.AdvVersion
                        });
                        AddList(t);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a checked row on the UI thread, unless a row with the same MAC in column 0 is
        /// already there, such as one seeded by button4_Click.
        /// </summary>
        private void AddList(BLEStation t)
        {
            foreach (DataGridViewRow dr in dgvBLEDevice.Rows)
            {
                if (dr.Cells[0].Value.ToString() == t.Mac) return;
            }
            this.Invoke(new Action(() =>
            {
                dgvBLEDevice.Rows.Add();

                DataGridViewRow item = dgvBLEDevice.Rows[dgvBLEDevice.Rows.Count - 1];
                item.Cells[0].Value = t.Mac;
                item.Cells[1].Value = t.Name;
                item.Cells[2].Value = true;
            }));

        }
        /// <summary>
        /// Form disposal: releases the designer's components container when disposing, then defers
        /// to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
