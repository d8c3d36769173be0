// Plain stand-in for the maker's MDNSServices, a client of the Bonjour (mDNS) host service, with only the members
// src/PhysicalAccessManager.cs calls. mDNS multicast would leave this machine, so the services are registrations kept
// as files: in the folder that the environment variable MDNS_REGISTRATIONS names (default <temp>/mdns-registrations),
// one subfolder per service type (such as "_simse._tcp") holds one file per instance, "<instance name>.json":
// {"HostName": "simulator.local.", "TxtDictionary": {"cid": "..."}}. Between Connect and Disconnect the resolver
// browses the types it was given, and GetServiceList returns what is registered.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace MDNSServices
{
    public class MDNSServiceItem
    {
        public string HostName { get; set; }

        public string HostNameWithoutDomain => HostName.Split('.')[0];

        public Dictionary<string, string> TxtDictionary { get; set; } = new Dictionary<string, string>();
    }

    public class BonjourResolver
    {
        private readonly List<string> serviceTypes;
        private bool browsing;

        public BonjourResolver(List<string> serviceTypes)
        {
            this.serviceTypes = serviceTypes;
        }

        public void Connect()
        {
            browsing = true;
        }

        public void Disconnect()
        {
            browsing = false;
        }

        public Dictionary<string, MDNSServiceItem> GetServiceList()
        {
            var services = new Dictionary<string, MDNSServiceItem>();
            if (!browsing)
            {
                return services;
            }
            string folder = Environment.GetEnvironmentVariable("MDNS_REGISTRATIONS") ?? Path.Combine(Path.GetTempPath(), "mdns-registrations");
            foreach (string serviceType in serviceTypes)
            {
                string typeFolder = Path.Combine(folder, serviceType);
                if (!Directory.Exists(typeFolder))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(typeFolder, "*.json"))
                {
                    services[Path.GetFileNameWithoutExtension(file)] = JsonConvert.DeserializeObject<MDNSServiceItem>(File.ReadAllText(file));
                }
            }
            return services;
        }
    }
}
