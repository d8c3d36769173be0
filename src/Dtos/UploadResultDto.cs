/*
 * Outcome of an upload in one of three forms, chosen by ResultType: a file-upload failure, a
 * payload-verification failure, or a free-text message. Each factory sets ResultType and only the
 * matching field, leaving the other two null. Readers should check ResultType before choosing
 * which field to read.
 */
namespace Telravio.Simulator.Update.Common.Dtos
{
    public class UploadResultDto
    {
        public UploadResultType ResultType { get; set; }
        public FileUploadFailure? FileStatus { get; set; }
        public PayloadVerificationFailure? VerificationStatus { get; set; }
        public string Message { get; set; }

        public static UploadResultDto FromFileUploadStatus(FileUploadFailure status)
        {
            return new UploadResultDto
            {
                ResultType = UploadResultType.FileUploadStatus,
                FileStatus = status
            };
        }

        public static UploadResultDto FromPayloadVerificationStatus(PayloadVerificationFailure status)
        {
            return new UploadResultDto
            {
                ResultType = UploadResultType.PayloadVerificationStatus,
                VerificationStatus = status
            };
        }

        public static UploadResultDto FromMessage(string message)
        {
            return new UploadResultDto
            {
                ResultType = UploadResultType.Message,
                Message = message
            };
        }
    }

    /// <summary>
    /// Member order fixes the numeric values: FileUploadStatus 0, PayloadVerificationStatus 1,
    /// Message 2.
    /// </summary>
    public enum UploadResultType
    {
        FileUploadStatus,
        PayloadVerificationStatus,
        Message
    }
}
