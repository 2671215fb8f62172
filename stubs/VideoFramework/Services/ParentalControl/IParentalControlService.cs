// Stand-in for the video framework's IParentalControlService (Microsoft.Xbox.Samples.Video.Services.ParentalControl): checks items against the console's family settings.
using System;
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// The parental controls of the application owner.
    /// </summary>
    public interface IParentalControlService
    {
        ContentRatingFilterType CheckContentAccessibility(MediaContentModel model);

        /// <summary>
        /// Before playing: answers true when the item may play, at once when it is allowed, else
        /// after the console's pass-code prompt (a blocked item asks nothing and answers false).
        /// </summary>
        void CheckPlaybackContentAccessibility(ProgramModel program, Action<bool> onChecked);

        /// <summary>
        /// The items without those the parental controls block.
        /// </summary>
        IEnumerable<MediaContentModel> FilterRestricted(IEnumerable<MediaContentModel> models);
    }
}
