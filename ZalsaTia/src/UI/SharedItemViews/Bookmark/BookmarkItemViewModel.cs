using System;
using System.Windows.Input;
using SeldaRel;
using SeldaRel.Helpers;
using ZalsaTia.Helpers;
using ZalsaTia.Services;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.UI;
using GalaSoft.MvvmLight.Command;
using InjectAttribute = Microsoft.Xbox.Samples.Video.Common.DependencyInjection.InjectAttribute;
using ZalsaTia.Models;
using ZalsaTia.Models.Bookmark;

namespace ZalsaTia.UI.SharedItemViews.Bookmark
{
  /// <summary>
  /// Tile for one saved bookmark; equality is by media type and content id, so two tiles for the
  /// same item compare equal.
  /// </summary>
  public class BookmarkItemViewModel : AlnebexItemViewModel, IEquatable<BookmarkItemViewModel>
  {
    public const string ShowNameNotVisibleVisualState = "ShowNameNotVisibleVisualState";

    /// <summary>
    /// the bookmark model corresponding to this bookmark
    /// </summary>
    private AlnebexBookmarkModel _bookmarkModel;

    /// <summary>
    /// the service for getting Videos from the alnebex odata
    /// </summary>
    [Inject]
    public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

    [Inject]
    public IAlnebexBookmarkDataRepository WatchlistDataRepository { get; set; }

    [Inject]
    public IAlnebexParentalControlService ParentalControlService { get; set; }

    /// <summary>
    /// Bookmark model
    /// </summary>
    public AlnebexBookmarkModel BookmarkModel
    {
      get
      {
        return this._bookmarkModel;
      }
      set
      {
        // The setter dereferences value throughout, so assigning null throws;
        // ParentalControlService must already be injected before this runs.
        this._bookmarkModel = value;
        VuiKey = value.Title;
        Thumbnail = value.Thumbnail;
        Title = value.Title;
        // Anything other than Allow counts as blocked.
        this.IsBlocked = ParentalControlService.CheckContentAccessibility(value.ContentRatingType, value.ParentalRatingSystem, value.ParentalRating)
          != ContentRatingFilterType.Allow;
        ShowName = value.ShowName;
        // Only shows and episodes switch visual state; other types keep whatever state was set
        // before.
        if (value.MediaType == VideoType.Show || value.MediaType == VideoType.Episode)
        {
          CurrentVisualStateName = ShowNameNotVisibleVisualState;
        }
      }
    }

    public override void OnDataSet()
    {
      base.OnDataSet();
    }

    /// <summary>
    /// Gets command of this model, and the command will be invoked when the item is clicked.
    /// </summary>
    public override ICommand ItemCommand
    {
      get
      {
        // A fresh command is built on each get, so callers should not rely on getting the same
        // instance back.
        return new RelayCommand(() =>
        {
          // Shows are looked up by ContentId and open the series page, while every other type is
          // looked up by TitleId and opens the program page.
          if (this.BookmarkModel.MediaType == VideoType.Show)
          {
            MediaDataProvider.GetShowById(
                this.BookmarkModel.ContentId,
                (shows) =>
                {
                  // A null result, a MaxSize below 1, or an empty model list all count as the
                  // bookmark no longer being available, and the user is offered removal.
                  if (shows == null || shows.MaxSize < 1 || shows.MediaModels == null || shows.MediaModels.Count < 1)
                  {
                    this.BookmarkNotAccessibleHandler();
                  }
                  else
                  {
                    this.MessengerInstance.Send(new NavigateToMessage(
                            Microsoft.Xbox.Samples.Video.Services.Messages.Pages.SeriesPivotPage,
                            shows.MediaModels[0]));
                  }

                }, null);
          }
          else
          {
            MediaDataProvider.GetVideoByTitleId(
                this.BookmarkModel.TitleId,
                (videos) =>
                {
                  if (videos == null || videos.MaxSize < 1 || videos.MediaModels == null || videos.MediaModels.Count < 1)
                  {
                    this.BookmarkNotAccessibleHandler();
                  }
                  else
                  {
                    this.MessengerInstance.Send(new NavigateToMessage(
                            Microsoft.Xbox.Samples.Video.Services.Messages.Pages.ProgramPivotPage,
                            videos.MediaModels[0]));
                  }
                },
                (ex) =>
                {
                  bool isWatchListItemNotAccessible = false;
                  var webException = ex as System.Net.WebException;
                  // The response body is read only when it reports a positive length; otherwise
                  // the error falls through to the generic service error.
                  if (webException != null && webException.Response != null && webException.Response.ContentLength > 0)
                  {
                    var status = JsonHelper.GetJsonResponseValueByKey(
                        webException.Response,
                        "status");
                    // Only a "failed" status leads to the removal prompt; any other status, or a
                    // missing one, shows the service error instead.
                    if (status == "failed")//no asset for this program
                    {
                      isWatchListItemNotAccessible = true;
                      this.BookmarkNotAccessibleHandler();
                    }
                  }

                  // The flag makes sure the user sees either the removal prompt or the service
                  // error, never both.
                  if (!isWatchListItemNotAccessible)
                  {
                    ServiceHelper.ShowServiceError(string.Empty, ex);
                  };
                });
          }
        });
      }
    }

    /// <summary>
    /// Handler for watchlist item not accessible
    /// </summary>
    private void BookmarkNotAccessibleHandler()
    {
      // ActionAndBack runs the removal when the user confirms, so declining leaves the bookmark in
      // place.
      ConfirmationData dataModel = new ConfirmationData()
      {
        Title = Localization.GetByLocalizationKey("UserStorageItemNotAvailableTitle"),
        Message = Localization.GetByLocalizationKey("UserStorageItemNotAvailableMessage"),
        ConfirmOption = ConfirmOptions.ActionAndBack,
        ActionOnConfirm = () =>
        {
          this.WatchlistDataRepository.RemoveBookmark(this.BookmarkModel);
        }
      };
      this.MessengerInstance.Send(new NavigateToMessage(Pages.ConfirmPromptPage, dataModel));
    }

    /// <summary>
    /// Generic logic code to compare if two watchlist item view model is "the same".
    /// </summary>
    /// <param name="other">Another watchlist item view model to compare with.</param>
    /// <returns>True if both view models refer to the same media model. False otherwise.</returns>
    public bool Equals(BookmarkItemViewModel other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Two tiles whose BookmarkModel is null never compare equal, even with each other, unless
      // they are the same instance.
      return (BookmarkModel != null && other.BookmarkModel != null) && Equals(other.BookmarkModel.MediaType, BookmarkModel.MediaType) && Equals(other.BookmarkModel.ContentId, BookmarkModel.ContentId);
    }

    /// <summary>
    /// Inherited from the default equals comparer.
    /// </summary>
    /// <param name="obj">Another watchlist item view model to compare with.</param>
    /// <returns>A value that indicates whether the current object is equal to another object of the same type.</returns>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // The exact type is required, so a subclass instance is never equal to a
      // BookmarkItemViewModel.
      if (obj.GetType() != typeof(BookmarkItemViewModel))
      {
        return false;
      }

      return this.Equals((BookmarkItemViewModel)obj);
    }

    /// <summary>
    /// Hash code for this instance.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      unchecked
      {
        // The hash mixes MediaType and ContentId, the fields Equals compares.
        int hashCode = this.BookmarkModel != null ? this.BookmarkModel.MediaType.GetHashCode() : 0;
        hashCode = (hashCode * 397) ^ (this.BookmarkModel != null && this.BookmarkModel.ContentId != null ? this.BookmarkModel.ContentId.GetHashCode() : 0);
        return hashCode;
      }
    }

    //Operator for conditional statement "=="
    public static bool operator ==(BookmarkItemViewModel left, BookmarkItemViewModel right)
    {
      // This calls object.Equals(object, object), which handles null on either side and then
      // dispatches to the override.
      return Equals(left, right);
    }

    //Operator for conditional statement "!="
    public static bool operator !=(BookmarkItemViewModel left, BookmarkItemViewModel right)
    {
      return !Equals(left, right);
    }
  }
}
