/*
 * Holds a registration URL and code as two settable strings.
 */
namespace ZalsaTia.Models.Authentication
    {
    public class AlnebexRegistrationData
        {
        public string RegistrationUrl { get; set; }

        public string RegistrationCode { get; set; }
        }
    }
