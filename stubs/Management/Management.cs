// Stand-in for WMI (System.Management), a Windows service that is not here; Mono's System.Management throws.
// A query names its class after "from"; the classes the program asks for are answered from this machine
// (Win32_OperatingSystem, Win32_Processor from /proc/cpuinfo) and from the attached-instruments file
// (Win32_PnPEntity, Win32_SerialPort, Win32_SerialPortConfiguration; see stubs/Attached/README.md).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIns;

namespace System.Management
{
    public class ConnectionOptions
    {
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string queryString) : base(queryString)
        {
        }
    }

    public class PropertyData
    {
        public string Name { get; internal set; }
        public object Value { get; internal set; }
    }

    public class PropertyDataCollection
    {
        /// <summary>
        /// A name that is missing makes the indexer below throw KeyNotFoundException, not the
        /// ManagementException WMI throws.
        /// </summary>
        internal readonly Dictionary<string, PropertyData> Items = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The property of that name; a name the class does not have throws, as WMI's "Not found".
        /// </summary>
        public PropertyData this[string name] => Items[name];
    }

    public class ManagementObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        public object this[string name] => Properties[name].Value;

        internal ManagementObject Set(string name, object value)
        {
            Properties.Items[name] = new PropertyData { Name = name, Value = value };
            return this;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(string className)
        {
            items = Instances(className);
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        private static List<ManagementObject> Instances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_operatingsystem":
                    return new List<ManagementObject> { new ManagementObject().Set("Version", Environment.OSVersion.Version.ToString()) };
                case "win32_processor":
                    return Processors();
                case "win32_pnpentity":
                    return UsbDevices().Select(d => new ManagementObject().Set("DeviceID", d.Id).Set("PNPDeviceID", d.Id).Set("Name", d.Name)
                        .Set("Caption", d.Name).Set("Status", d.Status)).ToList();
                case "win32_serialport":
                    return UsbDevices().Where(d => d.Port != null).Select(d => new ManagementObject().Set("DeviceID", d.Port).Set("PNPDeviceID", d.Id)
                        .Set("Name", d.Name).Set("Caption", d.Name)).ToList();
                case "win32_serialportconfiguration":
                    return UsbDevices().Where(d => d.Port != null).Select(d => new ManagementObject().Set("Name", d.Port)).ToList();
                default:
                    // An unknown class throws ArgumentException here. WMI throws a
                    // ManagementException for an invalid class.
                    throw new ArgumentException("Invalid class " + className);
            }
        }

        /// <summary>
        /// The attached USB devices (BLE instruments are not on the bus), with the device instance id Windows gives them:
        /// USB\VID_vvvv&amp;PID_pppp\serial number (else the place in the file), "Family (Port)" as name, and Status (default OK).
        /// </summary>
        private static IEnumerable<(string Id, string Name, string Port, string Status)> UsbDevices()
        {
            var attached = AttachedInstruments.Read();
            foreach (var item in attached)
            {
                if (item.ContainsKey("Ble") || AttachedInstruments.Hex(item, "Vid") < 0) continue;
                item.TryGetValue("Family", out string family);
                item.TryGetValue("Port", out string port);
                string serial = item.TryGetValue("SN", out string sn) ? sn : (attached.IndexOf(item) + 1).ToString("D8");
                yield return (string.Format(@"USB\VID_{0:X4}&PID_{1:X4}\{2}", AttachedInstruments.Hex(item, "Vid"), AttachedInstruments.Hex(item, "Pid"), serial),
                    port == null ? family : family + " (" + port + ")", port, item.TryGetValue("Status", out string status) ? status : "OK");
            }
        }

        private static readonly string[] EdxFlags = "fpu vme de pse tsc msr pae mce cx8 apic - sep mtrr pge mca cmov pat pse36 pn clflush - dts acpi mmx fxsr sse sse2 ss ht tm ia64 pbe".Split(' ');

        /// <summary>
        /// One processor per socket of /proc/cpuinfo. ProcessorId is, as on Windows, CPUID leaf 1's EDX (the feature flags)
        /// and EAX (the family, model and stepping signature) in hex.
        /// </summary>
        private static List<ManagementObject> Processors()
        {
            var sockets = Regex.Split(File.ReadAllText("/proc/cpuinfo").Trim(), @"\n\s*\n")
                .Select(block => block.Split('\n').Where(l => l.Contains(':')).GroupBy(l => l.Split(':')[0].Trim())
                    .ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf(':') + 1).Trim()))
                .GroupBy(cpu => cpu.TryGetValue("physical id", out string id) ? id : "0").Select(g => g.First());
            return sockets.Select(cpu =>
            {
                var flags = cpu.TryGetValue("flags", out string f) ? f.Split(' ') : new string[0];
                uint edx = 0;
                for (int bit = 0; bit < 32; bit++) if (flags.Contains(EdxFlags[bit])) edx |= 1u << bit;
                uint family = cpu.TryGetValue("cpu family", out string fam) ? uint.Parse(fam) : 0;
                uint model = cpu.TryGetValue("model", out string mod) ? uint.Parse(mod) : 0;
                uint stepping = cpu.TryGetValue("stepping", out string step) ? uint.Parse(step) : 0;
                uint eax = stepping | (model & 0xF) << 4 | Math.Min(family, 0xF) << 8 | (model >> 4) << 16 | (family > 0xF ? family - 0xF : 0) << 20;
                return new ManagementObject().Set("AddressWidth", (ushort)(Environment.Is64BitOperatingSystem ? 64 : 32)).Set("ProcessorId", edx.ToString("X8") + eax.ToString("X8"));
            }).ToList();
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string className;

        public ManagementObjectSearcher(string queryString)
        {
            // Only the class named after "from" is kept. A where clause or a list of selected
            // properties is ignored, unlike WMI, which filters and projects the results.
            className = Regex.Match(queryString, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        public ManagementObjectSearcher(ObjectQuery query) : this(query.QueryString)
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) : this(query.QueryString)
        {
        }

        public ManagementObjectCollection Get() => new ManagementObjectCollection(className);
    }

    public class ManagementClass : ManagementObject
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            // The whole path is taken as the class name. A path that names a namespace, such as
            // root\cimv2:Win32_Process, therefore reaches the default case, while WMI accepts it.
            className = path;
        }

        public ManagementObjectCollection GetInstances() => new ManagementObjectCollection(className);
    }
}
