// Stand-in for the video framework's ISignedInGamersProvider (Microsoft.Xbox.Samples.Video.Services.SignedInGamers): the profiles signed in on the console and what their accounts allow.
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    /// <summary>
    /// The signed-in profiles, the one that owns the app, and their Xbox Live membership.
    /// </summary>
    public interface ISignedInGamersProvider
    {
        IEnumerable<ISignedInGamer> SignedInGamers { get; }

        /// <summary>
        /// The signed-in profiles, the one that owns the app first.
        /// </summary>
        IEnumerable<ISignedInGamer> SignedInGamersAppOwnerFirst { get; }

        /// <summary>
        /// The profile that started the app, or null when none is signed in.
        /// </summary>
        ISignedInGamer ApplicationOwnerUser { get; }

        /// <summary>
        /// The signed-in profile of that gamertag, or null.
        /// </summary>
        ISignedInGamer GetSignedInGamer(string gamertag);

        /// <summary>
        /// Whether content above the family settings' limit may be unlocked with the parent's pass
        /// code (rather than being blocked).
        /// </summary>
        bool AllowUnsafeProgramming();

        bool SignedInGamersHaveXboxLiveAccess();

        bool SignedInGamersHavePremiumVideoAccess();

        /// <summary>
        /// Offers the membership upgrade in the console's guide.
        /// </summary>
        void ShowUpsell();
    }
}
