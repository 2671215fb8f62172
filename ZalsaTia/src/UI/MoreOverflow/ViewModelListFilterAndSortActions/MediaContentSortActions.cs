/*
 * Reorders a list of item view models by a chosen sort option and passes the result to a callback.
 * SortAction switches on the option value. The reverse case flips the input. The title and expiry
 * cases first map each view model's media model back to its view model. They then order those
 * model keys and map each key back to its view model. Only video, bookmark, featured and show item
 * view models enter that map, so any other view model type is left out of those sorted results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using ZalsaTia.UI.SharedItemViews.Video;
using SeldaRel;
using ZalsaTia.Models.Video;
using ZalsaTia.UI.SharedItemViews.Bookmark;
using ZalsaTia.UI.SharedItemViews.Featured;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Bookmark;
using ZalsaTia.Models.Featured;
using ZalsaTia.Models;
using ZalsaTia.UI.SharedItemViews.Show;

namespace ZalsaTia.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
  /// <summary>
  /// Different sort options for Media. They return a sorted list of CoreViewModel objects of the same indexes
  /// </summary>
  public class MediaContentSortActions : ISortActions
  {
    /// <summary>
    /// The action needed to sort the CoreViewModels.
    /// </summary>
    /// <param name="sort">The selected sort option</param>
    /// <param name="viewModels">The unsorted list of CoreViewModels</param>
    /// <param name="callback"></param>
    public void SortAction(LabelValueItem sort, IList<CoreViewModel> viewModels, Action<IList<CoreViewModel>> callback)
    {

      // Sort values that match no case reach the callback as this same list instance, unsorted.
      IList<CoreViewModel> sortedViewModels = viewModels;
      switch ((ESortType)sort.Value)
      {
        case ESortType.DateAddedDesc:
          // The static type is IList, so this is LINQ's Enumerable.Reverse, which yields a new
          // reversed sequence and leaves the input list unchanged.
          sortedViewModels = viewModels.Reverse().ToList();
          break;

        case ESortType.AtoZ:
          sortedViewModels = SortOptionAtoZAction(viewModels, false);
          break;

        case ESortType.ZtoA:
          sortedViewModels = SortOptionAtoZAction(viewModels, true);
          break;

        case ESortType.ExpiresFirst:
          sortedViewModels = SortOptionExpiresFirstAction(viewModels);
          break;
      }

      // The callback runs synchronously, before SortAction returns.
      callback.Invoke(sortedViewModels);
    }

    /// <summary>
    /// Sorts by soonest expiration date. Models with no usable date are pushed after every real
    /// date. OrderBy is stable, so models with equal keys keep the order in which the dictionary
    /// yields them.
    /// </summary>
    private IList<CoreViewModel> SortOptionExpiresFirstAction(IList<CoreViewModel> allVms)
    {
      Dictionary<MediaContentModel, CoreViewModel> coreViewModelDictionary = GetCoreViewModelDictionary(allVms);

      var epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      var orderedModels = coreViewModelDictionary.Keys.OrderBy(key =>
      {
        AlnebexVideoModel videoModel = (key as AlnebexVideoModel);
        if (videoModel != null)
        {
          DateTime expiresDate = videoModel.ExpirationDate;

          // A video whose expiration date is at or before the Unix epoch is treated as having no
          // date, which covers an unset default DateTime.
          if (expiresDate > epochTime)
            return expiresDate;
        }

        // For example, a video expiring in two days sorts before any model given this fallback of
        // today plus ten years.
        return DateTime.Today.AddYears(10);
      });

      return orderedModels.Select(mediaContentModel => coreViewModelDictionary[mediaContentModel]).ToList();
    }

    /// <summary>
    /// Sorting options for A to Z, and for Z to A. Return a sorted list of CoreViewModel objects from another list of object.
    /// </summary>
    /// <param name="allModels"></param>
    /// <param name="descending"></param>
    /// <returns></returns>
    private IList<CoreViewModel> SortOptionAtoZAction(IList<CoreViewModel> allModels, bool descending)
    {
      Dictionary<MediaContentModel, CoreViewModel> coreViewModelDictionary = GetCoreViewModelDictionary(allModels);

      // Episodes, and bookmarks or featured items that carry a show name or subtitle, sort by the
      // localized combination of series and title. Items of the same series therefore sort
      // together instead of by bare episode title.
      Func<MediaContentModel, string> keySelector = (MediaContentModel key) =>
      {
        string sortableString;
        if (key is EpisodeModel)
        {
          var episodeModel = (key as EpisodeModel);
          sortableString = Localization.Format(
                             "EpisodeExtendedTitle",
                             episodeModel.SeriesName,
                             episodeModel.Title);
        }
        else if (key is AlnebexBookmarkModel)
        {
          var watchlistModel = (key as AlnebexBookmarkModel);

          if (string.IsNullOrEmpty(watchlistModel.ShowName))
          {
            sortableString = watchlistModel.Title;
          }
          else
          {
            sortableString = Localization.Format(
                              "EpisodeExtendedTitle",
                              watchlistModel.ShowName,
                              watchlistModel.Title);
          }
        }
        else if (key is AlnebexFeaturedModel)
        {
          var featuredModel = (key as AlnebexFeaturedModel);
          if (string.IsNullOrEmpty(featuredModel.Subtitle))
          {
            sortableString = featuredModel.Title;
          }
          else
          {
            sortableString = Localization.Format(
                              "EpisodeExtendedTitle",
                              featuredModel.Subtitle,
                              featuredModel.Title);
          }
        }
        else if (key is AlnebexShowModel)
        {
          // Show titles that start with "the " in any letter case lose that leading word: "The
          // Office" becomes " Office" after Substring(3), then "Office" after Trim.
          sortableString = key.Title;
          //Except "the"
          if (sortableString.ToLower().StartsWith("the "))
          {
            //Need to remove that, us the second word
            string secondWord = sortableString.Substring(3).Trim();

            //But safeguard against that
            if (secondWord.Length > 0)
            {
              // If the title is only "The " the remainder is empty, so the full title is kept
              // rather than sorting on an empty string.
              sortableString = secondWord;
            }
          }
        }
        else
        {
          sortableString = key.Title;
        }

        return sortableString;
      };

      IOrderedEnumerable<MediaContentModel> orderedModels;
      //cause it to be sorted descending order
      if (descending)
      {
        // OrderBy and OrderByDescending use the default string comparer, which follows the current
        // culture.
        orderedModels = coreViewModelDictionary.Keys.OrderByDescending(key => keySelector(key));
      }
      else
      {
        orderedModels = coreViewModelDictionary.Keys.OrderBy(key => keySelector(key));
      }

      return orderedModels.Select(mediaContentModel => coreViewModelDictionary[mediaContentModel]).ToList();
    }

    /// <summary>
    /// Gets dictionary mapping of VideoModel -> VideoViewModel from a list of CoreViewModel
    /// </summary>
    /// <param name="allViewModels"></param>
    /// <returns></returns>
    private Dictionary<MediaContentModel, CoreViewModel> GetCoreViewModelDictionary(IList<CoreViewModel> allViewModels)
    {
      // The loops add view models grouped by type, in their original order within each type. Add
      // throws if two view models share an equal media model or if a model is null, so every model
      // must be distinct and set.
      var contentToCoreViewDict = new Dictionary<MediaContentModel, CoreViewModel>();

      var videoViewModels = allViewModels.OfType<VideoItemViewModel>().ToList();

      foreach (var vmm in videoViewModels)
      {
        contentToCoreViewDict.Add(vmm.VideoModel, vmm);
      }

      var watchlistViewModels = allViewModels.OfType<BookmarkItemViewModel>().ToList();
      foreach (var vmm in watchlistViewModels)
      {
        contentToCoreViewDict.Add(vmm.BookmarkModel, vmm);
      }

      var featuredViewModels = allViewModels.OfType<FeaturedItemViewModel>().ToList();
      foreach (var vmm in featuredViewModels)
      {
        contentToCoreViewDict.Add(vmm.FeaturedModel, vmm);
      }

      var showViewModels = allViewModels.OfType<ShowItemViewModel>().ToList();
      foreach (var vmm in showViewModels)
      {
        contentToCoreViewDict.Add(vmm.ShowModel, vmm);
      }

      return contentToCoreViewDict;
    }


  }
}
