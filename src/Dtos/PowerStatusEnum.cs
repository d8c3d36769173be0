/*
 * Power connection state. ServiceStatus starts at Unknown, not at Disconnected.
 */
namespace Telravio.Simulator.Update.Common.Dtos
{
    public enum PowerStatusEnum
    {
        Disconnected,
        Connected,
        Unknown
    }
}
