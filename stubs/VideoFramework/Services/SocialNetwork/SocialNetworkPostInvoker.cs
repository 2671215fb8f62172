// Stand-in for the video framework's SocialNetworkPostInvoker (Microsoft.Xbox.Samples.Video.Services.SocialNetwork): builds the console's social-network link post (host SocialNetworkLinkPost) for an item, its picture left out when parental controls block the item.
using System;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SocialNetwork
{
    /// <summary>
    /// The base of the app's social-network posting; one instance for the app.
    /// </summary>
    public abstract class SocialNetworkPostInvoker : ISocialNetworkPostInvoker, IAppServiceEarlyStart, ISingleton
    {
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        /// <summary>
        /// Who asked to share, or null when the request named nobody.
        /// </summary>
        protected SocialUserInformation SocialUserInformation { get; set; }

        protected InputModality CurrentInputModality
        {
            get { return Kinect.CurrentInputModality; }
        }

        /// <summary>
        /// Nothing to start: posts are made when asked.
        /// </summary>
        public void StartService()
        {
        }

        public void StopService()
        {
        }

        /// <summary>
        /// Sharing needs a profile signed in to Xbox Live.
        /// </summary>
        public bool AllowSocialNetworkAccess()
        {
            return SignedInGamersProvider.SignedInGamersHaveXboxLiveAccess();
        }

        /// <summary>
        /// The app's invoker builds and posts the item's link.
        /// </summary>
        public abstract void PostToFacebook(MediaContentModel model, EventArgs eventArgs);

        /// <summary>
        /// Lets the app change the link, title and caption of an item's post; unchanged here.
        /// </summary>
        protected virtual void OverridePostData(MediaContentModel model, ref Uri uri, ref string title, ref string pictureCaption)
        {
        }

        /// <summary>
        /// The host's input events name no player, so the user who asked is the one Kinect has
        /// engaged, if any.
        /// </summary>
        protected void SetUserInformationFromEventArgs(EventArgs eventArgs)
        {
            KinectUserInformation engagedUser = Kinect.EngagedUserInformation;
            SocialUserInformation = engagedUser == null ? null : new SocialUserInformation { PlayerIndex = engagedUser.PlayerIndex };
        }

        protected bool IsContentBlocked(ProgramModel program)
        {
            return ParentalControlService.CheckContentAccessibility(program) != ContentRatingFilterType.Allow;
        }

        /// <summary>
        /// Builds the post (without the picture when isImageBlocked) and hands it to onComplete,
        /// which posts it.
        /// </summary>
        protected void GetLinkAndPost(Uri link, string title, string caption, string description, Uri thumbnail, Action<SocialNetworkLinkPost> onComplete, bool isImageBlocked)
        {
            onComplete(new SocialNetworkLinkPost(link, title, caption, description, isImageBlocked ? null : thumbnail));
        }
    }
}
