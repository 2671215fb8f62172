using System;
using System.Collections.Generic;
using Microsoft.Xbox.Services.System;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using SeldaRel.Models;
using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Holds the signed-in console user's identity and app token, plus a free-form property bag for
    /// anything else tied to that user.
    /// </summary>
    public class AuthenticatedUserProperties
    {
        public long XboxLiveId { get; set; }

        public string AppToken { get; set; }

        public string GamerTag { get; set; }

        public int PlayerIndex { get; set; }

        public Dictionary<string, Object> Properties { get; set; }
    }
}
