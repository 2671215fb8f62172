// Stand-in for the video framework's SignedInGamersProvider (Microsoft.Xbox.Samples.Video.Services.SignedInGamers): the console's signed-in profiles (host SignedInGamer.SignedInGamers), the first one owning the app.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    /// <summary>
    /// The console's profiles, taken when the provider is built; one instance for the app.
    /// </summary>
    public class SignedInGamersProvider : ISignedInGamersProvider, ISingleton
    {
        private readonly List<ISignedInGamer> signedInGamers = SignedInGamer.SignedInGamers.Select(g => (ISignedInGamer)new SignedInGamerWrapper(g)).ToList();

        public IEnumerable<ISignedInGamer> SignedInGamers
        {
            get { return signedInGamers; }
        }

        /// <summary>
        /// The owner is the first profile already.
        /// </summary>
        public IEnumerable<ISignedInGamer> SignedInGamersAppOwnerFirst
        {
            get { return signedInGamers; }
        }

        public ISignedInGamer ApplicationOwnerUser
        {
            get { return signedInGamers.FirstOrDefault(); }
        }

        public ISignedInGamer GetSignedInGamer(string gamertag)
        {
            return signedInGamers.FirstOrDefault(g => g.Gamertag == gamertag);
        }

        /// <summary>
        /// Whether the console's family settings let the parent's pass code unlock content.
        /// </summary>
        public bool AllowUnsafeProgramming()
        {
            return SignedInGamer.PasscodeUnlocksContent;
        }

        public bool SignedInGamersHaveXboxLiveAccess()
        {
            return signedInGamers.Any(g => g.IsSignedInToLive);
        }

        public bool SignedInGamersHavePremiumVideoAccess()
        {
            return signedInGamers.Any(g => g.IsSignedInToLive && g.RealSubject.HasPremiumVideoAccess);
        }

        /// <summary>
        /// The console's guide answers as cancelled: nothing changes.
        /// </summary>
        public void ShowUpsell()
        {
        }
    }
}
