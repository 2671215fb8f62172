// Stand-in for the video framework's UserSettingsAvailableEventArgs (Microsoft.Xbox.Samples.Video.Services): a profile's settings have been loaded.
using System;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The profile whose settings are now available.
    /// </summary>
    public class UserSettingsAvailableEventArgs : EventArgs
    {
        public ISignedInGamer Gamer { get; set; }
    }
}
