// Stand-in for the video framework's signed-in gamer (Microsoft.Xbox.Samples.Video.Services.SignedInGamers): the app's view of one of the console's profiles.
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    /// <summary>
    /// A console profile; its Xbox Live id starts as the console's and may be set by the app.
    /// </summary>
    public class SignedInGamerWrapper : ISignedInGamer
    {
        public SignedInGamerWrapper(SignedInGamer gamer)
        {
            RealSubject = gamer;
            Xuid = gamer.Xuid;
        }

        public string Gamertag
        {
            get { return RealSubject.Gamertag; }
        }

        public long Xuid { get; set; }

        public bool IsSignedInToLive
        {
            get { return RealSubject.IsSignedInToLive; }
        }

        public int PlayerIndex
        {
            get { return (int)RealSubject.PlayerIndex; }
        }

        public SignedInGamer RealSubject { get; private set; }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState)
        {
            return RealSubject.BeginGetProfile(callback, asyncState);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return RealSubject.EndGetProfile(result);
        }
    }
}
