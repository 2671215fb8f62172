/*
 * Filters a list of view models by the filter type stored in a LabelValueItem and passes the
 * result to a callback on the calling thread. For shows, episodes and clips, the first item
 * decides the approach. If it is a FeaturedItemViewModel, every item is cast to that type and
 * matched on VideoType. Otherwise, items are picked by their concrete view-model type. Season
 * filtering parses the filter's Tag as a number and matches each VideoItemViewModel's season. Each
 * filtered case builds a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaRel;
using ZalsaTia.Models;
using ZalsaTia.UI.SharedItemViews.Featured;
using ZalsaTia.UI.SharedItemViews.Show;
using Microsoft.Xbox.Samples.Video.UI;
using ZalsaTia.UI.SharedItemViews.Video;

namespace ZalsaTia.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    /// <summary>
    /// Filter actions for media.
    /// </summary>
    public class MediaContentFilterActions : IFilterActions
    {
        /// <summary>
        /// Action for filtering a list of video view models.
        /// </summary>
        /// <param name="filter">The filter labelvalue item.</param>
        /// <param name="viewModels">The current view model list.</param>
        /// <param name="callback">A callback of the view models after filtering.</param>
        public void FilterAction(LabelValueItem filter, IList<CoreViewModel> viewModels, Action<IList<CoreViewModel>> callback)
        {
            // Starts as the unfiltered list, so All and any filter type without a case pass
            // the input through unchanged.
            IList<CoreViewModel> viewModelListToAction = viewModels;
            // Unboxes the filter's Value, so it must hold an EFilterType value.
            var filterType = (EFilterType)filter.Value;
            switch (filterType)
            {
                case EFilterType.Shows:
                    viewModelListToAction = FilterSeriesAction(viewModels);
                    break;
                case EFilterType.Episodes:                 
                    viewModelListToAction = FilterEpisodesAction(viewModels);
                    break;
                case EFilterType.Clips:
                    viewModelListToAction = FilterClipsAction(viewModels);
                    break;
                case EFilterType.Season:
                    viewModelListToAction = FilterBySeasonAction(viewModels, filter);
                    break;
            }

            // The callback is invoked once, synchronously, before FilterAction returns.
            callback(viewModelListToAction);
        }

        private IList<CoreViewModel> FilterEpisodesAction(IList<CoreViewModel> allVms)
        {
            // The Count check keeps an empty list from indexing item 0. An empty list goes to the
            // OfType branch and returns a new empty list.
            return allVms.Count > 0 && allVms[0] is FeaturedItemViewModel ? allVms.Where(w => ((FeaturedItemViewModel)(w)).FeaturedModel.VideoType == VideoType.Episode).ToList() 
                : allVms.OfType<EpisodeItemViewModel>().Cast<CoreViewModel>().ToList();
        }

        private IList<CoreViewModel> FilterClipsAction(IList<CoreViewModel> allVms)
        {
            return allVms.Count > 0 && allVms[0] is FeaturedItemViewModel ? allVms.Where(w => ((FeaturedItemViewModel)(w)).FeaturedModel.VideoType == VideoType.Clip).ToList() 
                : allVms.OfType<ClipItemViewModel>().Cast<CoreViewModel>().ToList();
        }

        private IList<CoreViewModel> FilterSeriesAction(IList<CoreViewModel> allVms)
        {
            return allVms.Count > 0 && allVms[0] is FeaturedItemViewModel ? allVms.Where(w => ((FeaturedItemViewModel) w).FeaturedModel.VideoType == VideoType.Show).ToList() 
                : allVms.OfType<ShowItemViewModel>().Cast<CoreViewModel>().ToList();
        }

        private IList<CoreViewModel> FilterBySeasonAction(IList<CoreViewModel> allVms, LabelValueItem filter)
        {
            IList<CoreViewModel> filteredVms = new List<CoreViewModel>();
            int seasonNo;

            // For example, a Tag of "3" keeps only items whose SeasonNumber is 3. A Tag that does
            // not parse returns the new empty list.
            if (int.TryParse(filter.Tag.ToString(), out seasonNo))
            {
                // Every item is cast to VideoItemViewModel, so this case expects a list made only
                // of video items.
                filteredVms = allVms.Where(w => ((VideoItemViewModel)(w)).VideoModel.SeasonNumber == seasonNo).ToList();
            }

            return filteredVms;
        }
    }
}
