// Stands in for System.Management (WMI): answers "SELECT <properties> FROM Win32_NetworkAdapterConfiguration
// [WHERE IPEnabled=true]" from this machine's network adapters.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(object value) { Value = value; }
        public object Value { get; }
        public bool IsLocal { get { return true; } }
        public bool IsArray { get { return Value is Array; } }
    }

    public class PropertyDataCollection
    {
        internal readonly Dictionary<string, PropertyData> items = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// In this stub, an unselected or unknown property throws KeyNotFoundException, where
        /// System.Management throws a ManagementException.
        /// </summary>
        public PropertyData this[string propertyName] { get { return items[propertyName]; } }
    }

    public class ManagementObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal readonly List<ManagementObject> items = new List<ManagementObject>();
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString) { query = queryString; }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(query, @"^\s*SELECT\s+(.+?)\s+FROM\s+Win32_NetworkAdapterConfiguration\s*(WHERE\s+IPEnabled\s*=\s*true\s*)?$", RegexOptions.IgnoreCase);
            // Only this one query form is answered here, where real WMI accepts any WQL query over
            // any class.
            if (!m.Success) throw new NotSupportedException("Query not supported: " + query);
            string[] selected = m.Groups[1].Value.Split(',').Select(s => s.Trim()).ToArray();
            ManagementObjectCollection result = new ManagementObjectCollection();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                IPInterfaceProperties ip = nic.GetIPProperties();
                string[] addresses = ip.UnicastAddresses.OrderBy(a => a.Address.AddressFamily != AddressFamily.InterNetwork).Select(a => a.Address.ToString()).ToArray();
                // IPEnabled: TCP/IP is bound to the adapter, i.e. it has an IPv4 address.
                bool enabled = ip.UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                if (m.Groups[2].Success && !enabled) continue;
                string[] gateways = ip.GatewayAddresses.Select(g => g.Address.ToString()).ToArray();
                // In this stub, selecting * gives just these four properties, where the real class
                // has many more.
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                values["IPAddress"] = addresses.Length > 0 ? addresses : null;
                values["DefaultIPGateway"] = gateways.Length > 0 ? gateways : null;
                values["IPEnabled"] = enabled;
                values["Description"] = nic.Description;
                ManagementObject mo = new ManagementObject();
                foreach (string name in selected)
                {
                    foreach (KeyValuePair<string, object> v in values)
                        if (name == "*" || string.Equals(name, v.Key, StringComparison.OrdinalIgnoreCase)) mo.Properties.items[v.Key] = new PropertyData(v.Value);
                }
                result.items.Add(mo);
            }
            return result;
        }
    }
}
