// Stand-in for the video framework's content rating provider (Microsoft.Xbox.Samples.Video.Services.ParentalControl): compares a rating with the application owner's family-settings limit on the console.
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Services;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// Answers whether the application owner's family settings allow a rating.
    /// </summary>
    public class ContentRatingProvider
    {
        private readonly ISignedInGamersProvider signedInGamersProvider;

        public ContentRatingProvider(ISignedInGamersProvider signedInGamersProvider)
        {
            this.signedInGamersProvider = signedInGamersProvider;
        }

        /// <summary>
        /// True for unrated content, with no owner, or when the rating is at most the owner's limit
        /// for its type.
        /// </summary>
        public bool CanAccess(ContentRating rating)
        {
            ISignedInGamer owner = signedInGamersProvider.ApplicationOwnerUser;
            if (rating.RatingLevel < 0 || owner == null)
            {
                return true;
            }

            return rating.RatingLevel <= owner.RealSubject.GetRating((int)rating.RatingType).RatingLevel;
        }
    }
}
