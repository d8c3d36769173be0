/*
 * States the update service can be in, covering startup, updating, idle, Windows updates and
 * reboot stages.
 */
namespace Telravio.Simulator.Update.Common.Dtos
{
    public enum ServiceStatusEnum
    {
        disconnected,
        starting,
        updating,
        idle,
        stopped,
        windows_update,
        reboot,
        rebooted,
        restart
    }
}
