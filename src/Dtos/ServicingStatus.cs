/*
 * Flags for servicing tasks in progress, plus summaries of available and running Windows updates.
 * License activation defaults to true, and both summaries start as empty instances rather than
 * null.
 */
namespace Telravio.Simulator.Update.Common.Dtos
{
    public class ServicingStatus
    {
        public bool windows_update_running { get; set; }
        public bool maintenance_running { get; set; }
        public bool windows_license_activation_running { get; set; }
        public bool windows_license_activated { get; set; } = true; 
        public AvailableWindowsUpdatesSummary windows_updates_available { get; set; } = new AvailableWindowsUpdatesSummary();
        public RunningWindowsUpdatesSummary windows_updates_progress { get; set; } = new RunningWindowsUpdatesSummary();
    }
}
