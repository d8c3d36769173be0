/*
 * Reasons a received payload fails its checks, each with a Description equal to its member name.
 */
using System.ComponentModel;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public enum PayloadVerificationFailure
    {
        [Description("SizeMismatch")]
        SizeMismatch,
        [Description("MD5Mismatch")]
        MD5Mismatch,
        [Description("SignatureVerificationFailure")]
        SignatureVerificationFailure
    }
}
