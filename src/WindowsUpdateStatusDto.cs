/*
 * Automatic-update mode and reboot policy. Both are nullable, so either one may be absent.
 */
namespace Telravio.Simulator.Update.Common
{
    public class WindowsUpdateStatusDto
    {
        public AUOptions? AUOptions { get; set; }
        public bool? NoAutoRebootWithLoggedOnUsers { get; set; }
    }
}
