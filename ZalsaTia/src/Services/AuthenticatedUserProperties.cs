// Built into the VideoFramework stand-in (stubs/VideoFramework), not into ZalsaTia: it is the user the framework's authenticated-user repository holds, and the framework cannot reference this part (which references it).
using System;
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Services.Authentication;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Holds the signed-in console user's identity and app token, plus a free-form property bag for
    /// anything else tied to that user.
    /// </summary>
    public class AuthenticatedUserProperties : IAuthenticatedUser
    {
        public long XboxLiveId { get; set; }

        public string AppToken { get; set; }

        public string GamerTag { get; set; }

        public int PlayerIndex { get; set; }

        public Dictionary<string, Object> Properties { get; set; }

        public string MvpdLogoUrl { get; set; }

        public bool NotAuthorized { get; set; }
    }
}
