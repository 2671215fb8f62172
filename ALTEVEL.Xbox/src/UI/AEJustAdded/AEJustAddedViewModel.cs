namespace ALTEVEL.Xbox.UI.AEJustAdded
{
    using System.Collections.Generic;
    using System.Linq;
    using SeldaRel;
    using ZalsaTia.Models;
    using ZalsaTia.Services.Interfaces;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.UI;

    /// <summary>
    /// View model for the just added videos section
    /// </summary>
    public class AEJustAddedViewModel : AECoreViewModel
    {
        /// <summary>
        /// Back storage for long list data.
        /// </summary>
        private LongListPageData longListData;

        /// <summary>
        /// Back storage for item view models.
        /// </summary>
        private IList<CoreViewModel> programItemViewModels;

        /// <summary>
        /// Back storage for view all button caption.
        /// </summary>
        private string viewAllBtnCaption;

        /// <summary>
        /// Gets or sets the MediaDataProvider
        /// </summary>
        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        /// <summary>
        /// Called when the view model is set to a view.
        /// </summary>
        public override void OnDataSet()
        {
            base.OnDataSet();

            // true is passed so that every time the view model is set to a view, a fresh request
            // for just-added videos is sent.
            this.LoadData(true);
        }

        /// <summary>
        ///  Requests data for the view model and saves it to a property.
        /// </summary>
        /// <param name="loadAlways">true to load always media</param>
        protected virtual void LoadData(bool loadAlways)
        {
            // don't want to send multiple requests for data
            if (loadAlways)
            {
                // IsLoading is raised before the request and cleared when it completes.
                this.IsLoading = true;

                // number of Carousel items to get from server
                int numOfVideos = 10;
                // 10 limits the carousel to the first ten items, while LoadAllItems passes 0 for
                // the full list.
                this.MediaDataProvider.GetJustAddedVideos(numOfVideos, this.OnGetVideosCompleted, null);
            }
        }

        /// <summary>
        /// Get just added Videos provider
        /// </summary>
        /// <param name="collection">MediaModelCollection</param>
        private void OnGetVideosCompleted(MediaModelCollection collection)
        {
            // The provider's callback is marshalled to the UI thread before bound properties are
            // set.
            this.BeginInvoke(() =>
            {
                this.IsLoading = false;

                // A null or zero-size collection leaves the previous items, list data and caption
                // unchanged, so the section never clears when a result is empty.
                if (collection != null && collection.MaxSize > 0)
                {
                    // set the view models
                    var viewModels = collection.MediaModels.Select(ZalsaTia.UI.SharedItemViews.SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                    viewModels.ForEach(f =>
                    {
                        // Every carousel item is forced into the title-and-show-name state;
                        // ProcessItemViewModels below applies the same state on the overflow page.
                        f.CurrentVisualStateName = ZalsaTia.UI.SharedItemViews.Video.VideoItemViewModel.TitleAndShowNameState;
                    });
                    // Sort and filter options are built only here, after a non-empty result, so
                    // the overflow page has no data until the first successful load.
                    this.ProgramItemViewModels = viewModels;

                    // set the long list data
                    this.LongListData = new LongListPageData()
                    {
                        SortOptions = new List<LabelValueItem>()
                        {
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionMostRecent"), ESortType.MostRecent),
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionExpirationDate"), ESortType.ExpiresFirst)
                        },
                        FilterOptions = new List<LabelValueItem>()
                        {
                            new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionAll"), EFilterType.All),
                            new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionEpisodeOnly"), EFilterType.Episodes),
                            new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionClipsOnly"), EFilterType.Clips)
                        },
                        LoadAllDataProvider = this.LoadAllItems,
                        MoreOverflowTitle = Localization.GetByLocalizationKey("justadded"),
                        ProcessItemViewModels = vm => vm.CurrentVisualStateName = ZalsaTia.UI.SharedItemViews.Video.VideoItemViewModel.TitleAndShowNameState
                    };

                    // Set the view all button caption
                    this.ViewAllBtnCaption = Localization.Format("ViewAllNum", collection.MaxSize);
                }
            });
        }

        /// <summary>
        /// Gets or sets the data to display in the overflow page
        /// </summary>
        public LongListPageData LongListData
        {
            get
            {
                return this.longListData;
            }

            set
            {
                this.longListData = value;
                this.RaisePropertyChanged("LongListData");
            }
        }

        /// <summary>
        /// Gets or sets a view model collecion of all the program Item view items.
        /// </summary>
        public IList<CoreViewModel> ProgramItemViewModels
        {
            get
            {
                return this.programItemViewModels;
            }

            set
            {
                this.programItemViewModels = value;
                this.RaisePropertyChanged("ProgramItemViewModels");
            }
        }

        /// <summary>
        /// Gets or sets a value for view all button caption.
        /// </summary>
        public string ViewAllBtnCaption
        {
            get
            {
                return this.viewAllBtnCaption;
            }

            private set
            {
                this.viewAllBtnCaption = value;
                this.RaisePropertyChanged("ViewAllBtnCaption");
            }
        }

        /// <summary>
        /// Loads all Media items
        /// </summary>
        /// <param name="onSuccessCallback">Success callback to execute when data load completes</param>
        public void LoadAllItems(System.Action<List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>> onSuccessCallback)
        {
            System.Action<ZalsaTia.Models.MediaModelCollection> onSuccess = (mediaList) =>
            {
                // mediaList is used without a null check, so a null collection from the provider
                // would throw here.
                onSuccessCallback(mediaList.MediaModels);
            };
            
            // A count of 0 is passed, unlike the carousel's 10, for the overflow page's full list;
            // no failure callback is given.
            this.MediaDataProvider.GetJustAddedVideos(0, onSuccess, null);
        }
    }
}
