/*
 * Top-level status report of the update service: state, simulator name and serial, environment
 * version, power, last update times as strings, per-module statuses, servicing state and a
 * write-filter flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class ServiceStatus
    {
        public ServiceStatus()
        {
            // Overrides the enum default of Disconnected, since power state is not yet known.
            this.is_connected_to_power = PowerStatusEnum.Unknown;
        }

        public string status { get; set; }
        public string simulator_name { get; set; }
        public string simulator_serial { get; set; }
        public string software_environment_version { get; set; }
        public PowerStatusEnum is_connected_to_power { get; set; }
        public string simulation_master { get;  set; }
        public string last_win_update { get; set; }
        public string last_win_update_search { get; set; }
        public IEnumerable<ModuleStatusModel> modules { get; set; }
        public ServicingStatus servicing_status { get; set; }
        public bool write_filter { get; set; }

        /// <summary>
        /// Returns the version of the first module whose idmodule is exactly "TELRAVIO", or null if
        /// none matches. It throws if modules is null or if a module before the match has a null
        /// idmodule.
        /// </summary>
        public string GetTELRAVIOModuleVersion() => modules.FirstOrDefault(module => module.idmodule.Equals("TELRAVIO"))?.version;
    }
}
