/*
 * Extends the parental control service with a check of one content rating against a parental
 * rating system and level.
 */
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;

namespace ZalsaTia.Services
{
    public interface IAlnebexParentalControlService : IParentalControlService
    {
        ContentRatingFilterType CheckContentAccessibility(ContentRatingType contentRatingType, int parentalRatingSystem, int parentalRating);
    }
}
