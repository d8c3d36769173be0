/*
 * Named numeric codes for automatic-update configuration modes, with every value set explicitly
 * and no member numbered 6.
 */
namespace Telravio.Simulator.Update.Common
{
    public enum AUOptions
    {
        Disabled = 1,
        NotifyDownloadAndInstall = 2,
        AutomaticDownloadAndNotifyInstallation = 3,
        AutomaticDownloadAndScheduledInstallation = 4,
        AllowAdminToSelectConfiguration = 5,
        NotifyInstallAndRestart = 7
    }
}
