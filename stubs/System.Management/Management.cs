// Stand-in for WMI (the framework's System.Management, whose searcher Mono does not implement): runs the
// WQL forms the parts send, SELECT <fields|*> FROM Win32_PnPEntity [WHERE <property> = '<text>'], over the
// device world's records (README "The device world"), one Win32_PnPEntity per devices/<name>.device.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        static readonly string[] PnPEntityProperties = { "Caption", "DeviceID", "HardwareID", "Manufacturer", "Name", "PNPDeviceID" };
        static readonly Regex Wql = new Regex(
            @"^\s*SELECT\s+(?<fields>\*|\w+(\s*,\s*\w+)*)\s+FROM\s+(?<class>\w+)" +
            @"(\s+WHERE\s+(?<prop>\w+)\s*=\s*(?<q>['""])(?<text>(\\.|(?!\k<q>).)*)\k<q>)?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match m = Wql.Match(queryString ?? "");
            if (!m.Success)
                throw new ArgumentException("Invalid query: " + queryString);
            if (!m.Groups["class"].Value.Equals("Win32_PnPEntity", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid class: " + m.Groups["class"].Value);

            string[] fields = m.Groups["fields"].Value == "*" ? PnPEntityProperties
                : m.Groups["fields"].Value.Split(',').Select(f => Known(f.Trim())).ToArray();
            string prop = m.Groups["prop"].Success ? Known(m.Groups["prop"].Value) : null;
            // WQL string literals escape with a backslash: \\ is one backslash, \' one quote.
            string text = m.Groups["text"].Success ? Regex.Replace(m.Groups["text"].Value, @"\\(.)", "$1") : null;

            var found = new List<ManagementBaseObject>();
            string world = Environment.GetEnvironmentVariable("DEVICE_WORLD");
            string folder = string.IsNullOrEmpty(world) ? null : Path.Combine(world, "devices");
            if (folder != null && Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.device").OrderBy(f => f, StringComparer.Ordinal))
                {
                    Dictionary<string, object> record = Read(file);
                    if (prop != null && !string.Equals(record.TryGetValue(prop, out object v) ? v as string : null, text, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var properties = new PropertyDataCollection();
                    foreach (string f in fields)
                        properties.Add(new PropertyData(f, record.TryGetValue(f, out object value) ? value : null));
                    found.Add(new ManagementObject(properties));
                }
            }
            return new ManagementObjectCollection(found);
        }

        static string Known(string property)
        {
            string name = PnPEntityProperties.FirstOrDefault(p => p.Equals(property, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                throw new ArgumentException("Invalid query: Win32_PnPEntity has no property " + property);
            return name;
        }

        // Key=Value lines; HardwareID may repeat and is an array of strings, as WMI gives it.
        static Dictionary<string, object> Read(string file)
        {
            var record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var hardwareIds = new List<string>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1);
                if (key.Equals("HardwareID", StringComparison.OrdinalIgnoreCase))
                    hardwareIds.Add(value);
                else
                    record[key] = value;
            }
            if (hardwareIds.Count > 0)
                record["HardwareID"] = hardwareIds.ToArray();
            return record;
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementBaseObject> objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            this.objects = objects;
        }

        public int Count => objects.Count;

        public void CopyTo(ManagementBaseObject[] objectCollection, int index) => objects.CopyTo(objectCollection, index);

        public IEnumerator GetEnumerator() => objects.GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementBaseObject
    {
        internal ManagementBaseObject(PropertyDataCollection properties)
        {
            Properties = properties;
        }

        public PropertyDataCollection Properties { get; }

        public object GetPropertyValue(string propertyName)
        {
            PropertyData property = Properties[propertyName];
            if (property == null)
                throw new ArgumentException("Not found: " + propertyName);
            return property.Value;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(PropertyDataCollection properties) : base(properties) { }
    }

    public class PropertyDataCollection
    {
        readonly List<PropertyData> properties = new List<PropertyData>();

        internal void Add(PropertyData property) => properties.Add(property);

        /// <summary>The named property, or null when the query did not select it.</summary>
        public PropertyData this[string propertyName] =>
            properties.FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }
}
