/*
 * Supplies the search filter choices as localized label/value pairs. The class is abstract, so a
 * derived type is what gets created.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xna.Framework.GamerServices;
using SeldaRel;
using ZalsaTia.Models;

namespace ZalsaTia.UI
{
    /// <summary>
    /// The implementation of IApplicationOptions that provides the search filter options.
    /// </summary>
    public abstract class AlnebexApplicationOptions : IApplicationOptions
    {
        #region IApplication Options

        public List<LabelValueItem> SearchFilterOptions
        {
            // Builds a new list on every read, so changes to a returned list do not carry over and
            // labels are looked up again each time; items come in the order All, Shows, Episodes,
            // Clips.
            get
            {
                return new List<LabelValueItem> 
                {
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionAll"), EFilterType.All),
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionShowsOnly"), EFilterType.Shows),
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionEpisodeOnly"), EFilterType.Episodes),
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionClipsOnly"), EFilterType.Clips)
                };
            }
        }
        #endregion
    }
}
