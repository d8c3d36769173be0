// Stand-in for the maker's library Telravio.Common.Configs: ConfigStore builds the shared configuration IBaseFolders
// from the app's settings, with only the members src/ calls. LogFolder is the setting "BaseFolders:LogFolder",
// else the default folder the store is given, else <temp>/Telravio/Logs.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using Telravio.Common.Configs.SharedConfigurations;

namespace Telravio.Common.Configs.SharedConfigurations
{
    public interface IBaseFolders
    {
        string LogFolder { get; }
    }
}

namespace Telravio.Common.Configs
{
    public class ConfigStore
    {
        private readonly NameValueCollection settings;
        private readonly string defaultLogFolder;

        // settings: null for the app's settings; defaultLogFolder: null for <temp>/Telravio/Logs.
        public ConfigStore(NameValueCollection settings, string defaultLogFolder)
        {
            this.settings = settings ?? ConfigurationManager.AppSettings;
            this.defaultLogFolder = defaultLogFolder ?? Path.Combine(Path.GetTempPath(), "Telravio", "Logs");
        }

        public T Build<T>() where T : class
        {
            if (typeof(T) != typeof(IBaseFolders))
            {
                throw new NotSupportedException(typeof(T).Name + " is not a configuration of this store");
            }
            return (T)(object)new BaseFolders { LogFolder = settings["BaseFolders:LogFolder"] ?? defaultLogFolder };
        }

        private class BaseFolders : IBaseFolders
        {
            public string LogFolder { get; set; }
        }
    }
}
