using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using System;

namespace ZalsaTia.Services.Interfaces
{
    /// <summary>
    /// Handles internals of sending content to Facebook.  Will attempt to refresh a user token along the way.
    /// </summary>
    public interface IAlnebexSocialNetworkPostInvoker : ISocialNetworkPostInvoker, IAppServiceEarlyStart, IAppService
    {
        /// <summary>
        /// Invokes the Facebook experience with the content referenced by the specified model.  Will prompt the user to 
        /// grant post permissions to their Facebook account if this has not been done.  It is best practice to 
        /// call this method in a busy state and open a modal dialog to show which user credentials are being used (if any)
        /// for posts as this method will attempt to auto-refresh a users credential (if there is one).
        /// </summary>
        void PostToFacebook(MediaContentModel model, EventArgs eventArgs, 
            bool isParentalControlDisabled, Action callback);

        /// <summary>
        /// Overload without the parental control flag or completion callback, for callers that need
        /// neither.
        /// </summary>
        void PostToFacebook(MediaContentModel model, EventArgs eventArgs);
    }
}
