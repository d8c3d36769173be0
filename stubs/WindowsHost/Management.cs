// Plain stand-in for WMI (System.Management), a Windows host service, with only the members that
// PhysicalAccessManager.IsVirtual() calls. A "Win32_ComputerSystem" query returns one object whose Manufacturer and
// Model are the kernel's DMI values sys_vendor and product_name, read from /sys/class/dmi/id or from the folder that
// the environment variable WMI_DMI_FOLDER names. Where those files are missing, or for other classes, it returns none.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName] => properties[propertyName];
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator() => objects.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var objects = new List<ManagementBaseObject>();
            string folder = Environment.GetEnvironmentVariable("WMI_DMI_FOLDER") ?? "/sys/class/dmi/id";
            string vendorFile = Path.Combine(folder, "sys_vendor"), productFile = Path.Combine(folder, "product_name");
            if (Regex.IsMatch(queryString, @"\bfrom\s+Win32_ComputerSystem\b", RegexOptions.IgnoreCase) && File.Exists(vendorFile) && File.Exists(productFile))
            {
                objects.Add(new ManagementBaseObject(new Dictionary<string, object>
                {
                    { "Manufacturer", File.ReadAllText(vendorFile).Trim() },
                    { "Model", File.ReadAllText(productFile).Trim() }
                }));
            }
            return new ManagementObjectCollection(objects);
        }

        public void Dispose()
        {
        }
    }
}
