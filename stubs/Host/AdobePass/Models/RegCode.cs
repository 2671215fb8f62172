// Stand-in for Adobe Pass clientless AdobePassClientless.Models.RegCode: a device registration code minted by the sign-in service and the URL where the user enters it.
namespace AdobePassClientless.Models
{
    /// <summary>
    /// A registration code: the user enters <see cref="Code"/> at <see cref="RegistrationUrl"/>.
    /// </summary>
    public class RegCode
    {
        public RegCode(string code, string registrationUrl)
        {
            this.Code = code;
            this.RegistrationUrl = registrationUrl;
        }

        /// <summary>The code the user types in (6 or 7 characters).</summary>
        public string Code { get; private set; }

        /// <summary>The activation page the code is entered on, as the caller passed it.</summary>
        public string RegistrationUrl { get; private set; }
    }
}
