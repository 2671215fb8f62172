/*
 * Adapts an AdobePass registration code to the app's RegistrationModel. The URL and code are
 * forwarded from the wrapped object each time they are read, not copied at construction.
 */
using Microsoft.Xbox.Samples.Video.Models;
using AdobePassClientless.Models;

namespace ZalsaTia.Models.Authentication
{
    public class AlnebexRegistrationModel : RegistrationModel
    {
        private RegCode RegCodeData;

        /// <summary>
        /// The argument is stored without a check. Both overrides dereference it on every read.
        /// </summary>
        public AlnebexRegistrationModel(RegCode regCode)
        {
            this.RegCodeData = regCode;
        }

        public override string RegistrationUrl
        {
            get
            {
                return this.RegCodeData.RegistrationUrl;
            }
        }

        public override string RegistrationCode
        {
            get
            {
                return this.RegCodeData.Code;
            }
        }
    }
}
