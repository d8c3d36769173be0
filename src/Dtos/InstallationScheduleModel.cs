/*
 * Describes an installation window: start and end times, a forced-reboot flag, servicing options,
 * and the lists of module steps that are scheduled and that have run. A new instance has both step
 * lists empty and a fresh ServicingSetup, so none of them is null until a caller or deserializer
 * replaces it.
 */
using System;
using System.Collections.Generic;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class InstallationScheduleModel
    {
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public bool forceReboot { get; set; }
        public ServicingSetup servicing { get; set; } = new ServicingSetup();
        public List<SimulatorInstallationStep> scheduled { get; set; }
        public List<SimulatorInstallationStep> executed { get; set; }

        public InstallationScheduleModel()
        {
            this.executed = new List<SimulatorInstallationStep>();
            this.scheduled = new List<SimulatorInstallationStep>();
        }
    }

    public class ServicingSetup
    {
        public bool windowsLicenseActivation { get; set; }
        public bool winupdates { get; set; }
        public string error { get; set; }
    }

    public class SimulatorInstallationStep
    {
        public string idmodule { get; set; }
        public bool forced { get; set; }
        /// <summary>
        /// Holds the failure text for this step, if any.
        /// </summary>
        public string error { get; set; }
        public SimulatorInstallationStep()
        {
            this.forced = false;
        }
    }
}
