/*
 * Snapshot of a running update pass, with a separate flag for each phase, a progress number and
 * the title currently installing.
 */
namespace Telravio.Simulator.Update.Common.Dtos
{
    public class RunningWindowsUpdatesSummary
    {
        public bool searching { get; set; }
        public bool downloading { get; set; }
        public bool installing { get; set; }
        public bool repairing { get; set; }
        public int progress { get; set; }
        public string current_update_installing { get; set; }
    }
}
