// Stand-in for the video framework's RegistrationModel (Microsoft.Xbox.Samples.Video.Models): a device registration code for TV-provider sign-in and where to enter it.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// A registration code: the user enters RegistrationCode at RegistrationUrl.
    /// </summary>
    public abstract class RegistrationModel
    {
        public abstract string RegistrationUrl { get; }

        public abstract string RegistrationCode { get; }
    }
}
