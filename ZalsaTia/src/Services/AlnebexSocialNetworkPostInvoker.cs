/*
 * Builds and sends a Facebook link post for a media item. PostToFacebook picks a localized title
 * and caption from the model's type, gets a link URL from GetFacebookUrl and falls back to the
 * server's default Facebook URL, shortens the description and decides whether parental control
 * hides the image. The final GetLinkAndPost call is queued on the dispatcher with onComplete,
 * which takes the resulting SocialNetworkLinkPost, picks the posting user, hooks up the completion
 * callback and starts the post. The two-argument override posts with parental control in effect
 * and an empty callback.
 */
using System;
using System.Linq;
using SeldaRel.Helpers;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using Microsoft.Xna.Framework.GamerServices;

namespace ZalsaTia.Services
{
    public class AlnebexSocialNetworkPostInvoker : SocialNetworkPostInvoker, IAlnebexSocialNetworkPostInvoker
    {
        /// <summary>
        /// Descriptions longer than this many characters are passed through
        /// StringHelper.BoundedString before posting.
        /// </summary>
        private const int MAX_NUM_DESCRIPTION_CHARS = 200;

        protected override void OverridePostData(MediaContentModel model, ref Uri uri, ref string title, ref string pictureCaption)
        {
            base.OverridePostData(model, ref uri, ref title, ref pictureCaption);
        }

        public void GetFacebookUrl(MediaContentModel model, Action<string> ActionOnSuccess)
        {
            // Always reports null, so PostToFacebook uses FacebookLinkDefaultUrl from the server
            // settings.
            ActionOnSuccess(null);
        }

        public void PostToFacebook(MediaContentModel model, EventArgs eventArgs, bool isParentalControlDisabled, Action onCallback)
        {
            if (eventArgs != null)
            {
                SetUserInformationFromEventArgs(eventArgs);
            }

            // A null model posts nothing, and onCallback is never called.
            if (model != null)
            {
                Action<SocialNetworkLinkPost> onComplete = delegate(SocialNetworkLinkPost linkPost)
                {
                    ISignedInGamer socialUser = null;
                    // Without stored user information the index counts as 0. The gamer lookup
                    // below is skipped for controller input and for an index of 254.
                    int socialUserPlayerIndex = SocialUserInformation == null ? 0 : SocialUserInformation.PlayerIndex;
                    if (CurrentInputModality != InputModality.Controller && socialUserPlayerIndex != 254)
                    {
                        // With stored information, the signed-in gamer with the same player index
                        // is used; otherwise the first signed-in gamer is used.
                        socialUser = SocialUserInformation != null
                            ? SignedInGamersProvider.SignedInGamers.Where(i => i.PlayerIndex == SocialUserInformation.PlayerIndex).FirstOrDefault()
                            : SignedInGamersProvider.SignedInGamers.FirstOrDefault();
                    }

                    // The application owner is used when the lookup was skipped or found no gamer.
                    if (socialUser == null)
                    {
                        socialUser = SignedInGamersProvider.ApplicationOwnerUser;
                    }

                    // The handler is attached before PostAsync starts, so a completion raised
                    // during that call still reaches onCallback.
                    linkPost.Completed += delegate(object sender, SocialNetworkPostCompletedEventArgs e)
                    {
                        if (onCallback != null)
                        {
                            onCallback();
                        }
                    };

                    // Under Kinect input the engaged user's tracking id is sent along with the
                    // subject.
                    if (Microsoft.Xbox.Input.Kinect.CurrentInputModality == Microsoft.Xbox.Input.InputModality.Kinect)
                    {
                        linkPost.PostAsync(socialUser.RealSubject, Microsoft.Xbox.Input.Kinect.EngagedUserInformation.TrackingId);
                    }
                    else
                    {
                        linkPost.PostAsync(socialUser.RealSubject);
                    }
                };

                Uri uri = null;
                string title = string.Empty;
                string pictureCaption = string.Empty;

                // Later matches overwrite earlier ones: episode text replaces series text, and
                // program text replaces series text when the model is not an episode. When no type
                // matches, title and caption stay empty.
                SeriesModel series = model as SeriesModel;
                if (series != null)
                {
                    title = Localization.Format("SocialDefaultTitleFormat", series.Title);
                    pictureCaption = Localization.Format("SocialSeriesCaptionFormat", series.Title);
                }
                EpisodeModel episode = model as EpisodeModel;
                if (episode != null)
                {
                    title = Localization.Format("SocialDefaultTitleFormat", episode.Title);
                    pictureCaption = Localization.Format("SocialEpisodeCaptionFormat", episode.Title);
                }
                else
                {
                    ProgramModel program = model as ProgramModel;
                    if (program != null)
                    {
                        title = Localization.Format("SocialDefaultTitleFormat", program.Title);
                        pictureCaption = Localization.Format("SocialProgramCaptionFormat", program.Title);
                    }
                }

                GetFacebookUrl(model, delegate(string facebookUrl)
                {
                    if (string.IsNullOrEmpty(facebookUrl))
                    {
                        uri = new Uri(IoC.Get<IServerSettings>().FacebookLinkDefaultUrl);
                    }
                    else
                    {
                        uri = new Uri(facebookUrl);
                    }

                    // Runs after the default URI, title and caption are chosen, so an override can
                    // replace any of them.
                    OverridePostData(model, ref uri, ref title, ref pictureCaption);

                    // A null description is posted as an empty one.
                    string description = model.Description ?? string.Empty;
                    // For example, a 350-character description exceeds 200 and is bounded to that
                    // limit, while a 200-character one is posted unchanged.
                    if (description.Count() > MAX_NUM_DESCRIPTION_CHARS)
                    {
                        description = StringHelper.BoundedString(description, MAX_NUM_DESCRIPTION_CHARS);
                    }

                    bool isImageBlocked = false;
                    // Only ProgramModel items can have their image blocked, and the blocking check
                    // is skipped entirely when parental control is disabled.
                    if (model is ProgramModel)
                    {
                        isImageBlocked = !isParentalControlDisabled && IsContentBlocked(model as ProgramModel);
                    }
                    DispatcherHelper.BeginInvoke(() =>  GetLinkAndPost(uri, title, pictureCaption, description, model.Thumbnail, onComplete, isImageBlocked));
                });
            }
        }

        public override void PostToFacebook(MediaContentModel model, EventArgs eventArgs)
        {
            // Passing false keeps the parental-control image check in effect, and the empty action
            // means no completion callback is needed.
            PostToFacebook(model, eventArgs, false,() => { });
        }
    }

}
