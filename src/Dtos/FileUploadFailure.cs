/*
 * Reasons an upload can be rejected, each tagged with a Description text.
 */
using System.ComponentModel;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public enum FileUploadFailure
    {
        [Description("OperationInProgress")]
        OperationInProgress,
        [Description("MissingManifest")]
        MissingManifest,
        [Description("NoFilesAttached")]
        NoFilesAttached,
        [Description("MultipleFilesAttached")]
        MultipleFilesAttached,
        [Description("InsufficientSpace")]
        InsufficientSpace,
        [Description("VersionNotSupported")]
        VersionNotSupported,
        /// <summary>
        /// The Description here differs from the member name, so code that reads the attribute sees
        /// GenericFailure, not Failure.
        /// </summary>
        [Description("GenericFailure")]
        Failure
    }
}
