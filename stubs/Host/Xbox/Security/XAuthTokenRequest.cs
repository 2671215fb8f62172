// Stand-in for the Xbox 360 console's XAuth token request (Microsoft.Xbox.Security.XAuth): the token of a signed-in profile for a service, made up here from the profile's xuid and the service address.
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Security.XAuth
{
    /// <summary>
    /// An XAuth token: the user it is for and its bytes.
    /// </summary>
    public class XAuthToken
    {
        private readonly byte[] bytes;

        internal XAuthToken(ulong userId, byte[] bytes)
        {
            this.UserId = userId;
            this.bytes = bytes;
        }

        /// <summary>
        /// The xuid of the profile the token is for.
        /// </summary>
        public ulong UserId { get; private set; }

        public byte[] GetBytes()
        {
            return (byte[])this.bytes.Clone();
        }
    }

    /// <summary>
    /// Asks the console for a profile's token for a service.
    /// </summary>
    public class XAuthTokenRequest
    {
        /// <summary>
        /// The token of the profile signed in on that controller (0 to 3) for the service at
        /// relyingParty; throws InvalidOperationException when no profile is signed in to Live there.
        /// </summary>
        public XAuthToken GetToken(int playerIndex, Uri relyingParty)
        {
            SignedInGamer gamer = SignedInGamer.SignedInGamers.FirstOrDefault(g => (int)g.PlayerIndex == playerIndex && g.IsSignedInToLive);
            if (gamer == null)
            {
                throw new InvalidOperationException("No profile signed in to Xbox Live on controller " + playerIndex + ".");
            }

            string token = string.Format("xuid={0};rp={1}", gamer.Xuid, relyingParty);
            return new XAuthToken((ulong)gamer.Xuid, Encoding.UTF8.GetBytes(token));
        }
    }
}
