// Stand-in for System.Management (WMI), which Mono does not implement: the three queries that
// CommonBLL.getMachineKey makes are answered from this machine (network adapters from /sys/class/net,
// disks from /sys/block, the CPU from /proc/cpuinfo).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// Answers three WMI classes from Linux files. A searcher or class keeps only a class name, and
    /// Get or GetInstances asks MachineInfo for fresh objects, each holding a name-to-value
    /// dictionary that is read through the indexer or Properties. Unlike System.Management, a
    /// disk's DeviceID here is a /dev path, not a Windows physical-drive name.
    /// </summary>
    public class ManagementObject
    {
        private readonly Dictionary<string, object> values;

        internal ManagementObject(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public object GetPropertyValue(string propertyName)
        {
            object value;
            // An unknown property gives null in this stub, whereas System.Management throws a
            // ManagementException.
            return values.TryGetValue(propertyName, out value) ? value : null;
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }
    }

    public class PropertyDataCollection
    {
        private readonly ManagementObject owner;

        internal PropertyDataCollection(ManagementObject owner)
        {
            this.owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(owner.GetPropertyValue(propertyName)); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string className;

        public ManagementObjectSearcher(string queryString)
        {
            // Only the word after the last space is taken as the class, so a query ending in a
            // WHERE clause names the wrong class here; System.Management evaluates the whole
            // query.
            className = queryString.Substring(queryString.LastIndexOf(' ') + 1);
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(MachineInfo.Query(className));
        }
    }

    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(MachineInfo.Query(className));
        }
    }

    internal static class MachineInfo
    {
        internal static List<ManagementObject> Query(string className)
        {
            switch (className)
            {
                case "Win32_NetworkAdapterConfiguration": return NetworkAdapters();
                case "Win32_DiskDrive": return Disks();
                case "Win32_Processor": return Processors();
                default: throw new ManagementException("Invalid class " + className);
            }
        }

        private static List<ManagementObject> NetworkAdapters()
        {
            var list = new List<ManagementObject>();
            foreach (string dir in Directory.GetDirectories("/sys/class/net").OrderBy(d => d))
            {
                string mac = ReadLine(Path.Combine(dir, "address")).ToUpperInvariant();
                bool enabled = Path.GetFileName(dir) != "lo" && mac != "" && mac != "00:00:00:00:00:00";
                list.Add(new ManagementObject(new Dictionary<string, object>
                {
                    { "IPEnabled", enabled },
                    { "MacAddress", enabled ? mac : null }
                }));
            }
            return list;
        }

        private static List<ManagementObject> Disks()
        {
            var list = new List<ManagementObject>();
            if (!Directory.Exists("/sys/block")) return list;
            foreach (string dir in Directory.GetDirectories("/sys/block").OrderBy(d => d))
            {
                string name = Path.GetFileName(dir);
                if (name.StartsWith("loop") || name.StartsWith("ram")) continue;
                string serial = ReadLine(Path.Combine(dir, "device/serial"));
                if (serial == "") serial = ReadLine(Path.Combine(dir, "serial"));
                list.Add(new ManagementObject(new Dictionary<string, object>
                {
                    { "SerialNumber", serial == "" ? null : serial },
                    { "DeviceID", "/dev/" + name }
                }));
            }
            return list;
        }

        private static List<ManagementObject> Processors()
        {
            // Like WMI's ProcessorId: the CPUID signature and feature words, read from /proc/cpuinfo.
            var fields = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) { if (fields.Count > 0) break; continue; }
                string key = line.Substring(0, colon).Trim();
                if (!fields.ContainsKey(key)) fields[key] = line.Substring(colon + 1).Trim();
            }
            string id = string.Join("-", new[] { "vendor_id", "cpu family", "model", "stepping" }
                .Select(k => fields.ContainsKey(k) ? fields[k] : "")).ToUpperInvariant();
            return new List<ManagementObject>
            {
                new ManagementObject(new Dictionary<string, object> { { "ProcessorId", id } })
            };
        }

        private static string ReadLine(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path).Trim() : "";
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }
}
