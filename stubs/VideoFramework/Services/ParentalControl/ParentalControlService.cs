// Stand-in for the video framework's ParentalControlService (Microsoft.Xbox.Samples.Video.Services.ParentalControl): checks items' ratings against the console's family settings (the application owner's limit).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Services;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// Parental controls over the console's limits. Only episodes carry a rating; other items are
    /// allowed.
    /// </summary>
    public class ParentalControlService : IParentalControlService
    {
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// When true every item is allowed.
        /// </summary>
        public bool ParentalControlsDisabled { get; set; }

        public ContentRatingProvider ContentRatingProvider
        {
            get { return new ContentRatingProvider(SignedInGamersProvider); }
        }

        /// <summary>
        /// The console's rating type for the framework's: film ratings are movies, US ratings
        /// television.
        /// </summary>
        public static RatingType AdaptContentRatingType(ContentRatingType contentRatingType)
        {
            return contentRatingType == ContentRatingType.MPAA ? RatingType.Movie : RatingType.Television;
        }

        /// <summary>
        /// Allow within the limit; above it PromptForPin when the pass code may unlock it, else Block.
        /// </summary>
        public virtual ContentRatingFilterType CheckContentAccessibility(MediaContentModel model)
        {
            EpisodeModel episode = model as EpisodeModel;
            if (ParentalControlsDisabled || episode == null ||
                ContentRatingProvider.CanAccess(new ContentRating(AdaptContentRatingType(episode.ContentRatingType), episode.ParentalRatingSystem, episode.ParentalRating)))
            {
                return ContentRatingFilterType.Allow;
            }

            return SignedInGamersProvider.AllowUnsafeProgramming() ? ContentRatingFilterType.PromptForPin : ContentRatingFilterType.Block;
        }

        /// <summary>
        /// True at once when the item is allowed; false at once when it is blocked; otherwise the
        /// answer of the console's pass-code prompt.
        /// </summary>
        public virtual void CheckPlaybackContentAccessibility(ProgramModel program, Action<bool> onChecked)
        {
            switch (CheckContentAccessibility(program))
            {
                case ContentRatingFilterType.Allow:
                    onChecked(true);
                    break;
                case ContentRatingFilterType.PromptForPin:
                    NuiGuide.ShowPasscodePrompt(onChecked);
                    break;
                default:
                    onChecked(false);
                    break;
            }
        }

        /// <summary>
        /// Leaves out the blocked items; those that prompt for the pass code stay.
        /// </summary>
        public IEnumerable<MediaContentModel> FilterRestricted(IEnumerable<MediaContentModel> models)
        {
            return models.Where(m => CheckContentAccessibility(m) != ContentRatingFilterType.Block).ToList();
        }
    }
}
