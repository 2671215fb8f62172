// Stand-in for the video framework's ISignedInGamer (Microsoft.Xbox.Samples.Video.Services.SignedInGamers): a profile signed in on the console, as the app sees it.
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    /// <summary>
    /// A signed-in profile. RealSubject is the console's own profile object.
    /// </summary>
    public interface ISignedInGamer
    {
        string Gamertag { get; }

        /// <summary>
        /// The Xbox Live id; the app may fill it in when it learns it.
        /// </summary>
        long Xuid { get; set; }

        bool IsSignedInToLive { get; }

        /// <summary>
        /// The controller slot, 0 to 3.
        /// </summary>
        int PlayerIndex { get; }

        SignedInGamer RealSubject { get; }

        /// <summary>
        /// Reads the profile (gamer picture) in the background; EndGetProfile gives it.
        /// </summary>
        IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState);

        GamerProfile EndGetProfile(IAsyncResult result);
    }
}
