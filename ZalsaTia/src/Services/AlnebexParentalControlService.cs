namespace ZalsaTia.Services
{
	using Microsoft.Xbox.Services;
	using Microsoft.Xbox.Samples.Video.Models;
	using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
	/// <summary>
	/// Maps an item's rating onto the parental-control check for the signed-in gamer.
	/// </summary>
	public class AlnebexParentalControlService : ParentalControlService, IAlnebexParentalControlService, IParentalControlService
	{
		protected ContentRating CreateContentRating(ContentRatingType contentRatingType, int parentalRatingSystem, int parentalRating)
		{
			// We don't currently support ignoring parental ratings for apps. We do it in the app level check for now. Also, 
			// if the item is unrated, force the system to be IgnorableRating, so it goes through the IndyContentFilter to decide 
			// whether to show the content
			if (parentalRating != -1)
			{
				return new ContentRating(AlnebexParentalControlService.AdaptContentRatingType(contentRatingType), parentalRatingSystem, parentalRating);
			}
			else
			{
				return ContentRating.Unrated;
			}
		}
        public ContentRatingFilterType CheckContentAccessibility(ContentRatingType contentRatingType, int parentalRatingSystem, int parentalRating)
        {
            // With parental controls off, every item is allowed and the rating provider is never
            // asked.
            if (!this.ParentalControlsDisabled)
            {
                ContentRatingFilterType contentRatingFilterType = ContentRatingFilterType.Allow;

                bool isApproved = this.ContentRatingProvider.CanAccess(CreateContentRating(contentRatingType, parentalRatingSystem, parentalRating));
                if (!isApproved)
                {
                    // IT look at AllowUnsafeProgramming to individually block item or prompt for a PIN.
                    // In our case it will be ignored.
                    contentRatingFilterType = this.SignedInGamersProvider.AllowUnsafeProgramming() ?
                        ContentRatingFilterType.PromptForPin : ContentRatingFilterType.Block;
                }
                return contentRatingFilterType;
            }
            else
            {
                return ContentRatingFilterType.Allow;
            }
        }
	}
}
