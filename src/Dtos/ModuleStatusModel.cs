/*
 * Reports the status of one installable module: the action in progress with its percent and error,
 * whether it ran, notes, version, and the package or firmware manifest behind it. Static strings
 * supply the action names, module ids and error texts used to fill these properties.
 */
using System.Collections.Generic;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class ModuleStatusModel
    {
        public ModuleStatusModel()
        {
            // Matches Action_None, so a new module reads as having no action in progress.
            this.action_in_progress = "";
        }

        public static string Action_None = "";
        public static string Action_Installing = "installing";
        public static string Action_Queued = "queued";
        public static string Action_Transferring = "transferring";

        /// <summary>
        /// Same literal that ServiceStatus.GetTELRAVIOModuleVersion compares idmodule against.
        /// </summary>
        public static string Module_TELRAVIO = "TELRAVIO";
        public static string Module_DotNet = "DotNet Setup";

        public static string Error_UploadFail = "Upload failed";
        public static string Error_UploadVerificationFail = "Upload verification failed";
        public static string Error_UpdateFail = "Update failed";
        public static string Error_NoManifest = "No manifest found";
        /// <summary>
        /// Texts for modules left out on purpose begin with "Skipped:". The failure texts above do
        /// not.
        /// </summary>
        public static string Error_SkippedNoBootVersion = "Skipped: No boot version";
        public static string Error_SkippedSameVersion = "Skipped: Same version";
        public static string Error_SkippedBelowMinVersion = "Skipped: Below minimum version";
        public static string Error_SkippedUnableToUpdate = "Skipped: Unable to update";
        public static string Error_SkippedCommunicationProblem = "Skipped: Communication problems";

        public string idmodule { get; set; }
        public string action_in_progress { get; set; }
        /// <summary>
        /// No range is enforced, so the value is stored exactly as given.
        /// </summary>
        public int action_progress_percent { get; set; }
        public string action_error { get; set; }
        public bool action_executed { get; set; }
        
        public Dictionary<string, string> notes { get; set; }
        public string version { get; set; }
        public InstallationPackageManifest package_manifest { get; set; }
        public FirmwareManifest firmware_manifest { get; set; }
    }
}
