/*
 * Builds the clip tab for one show. OnDataSet turns the first page of clips into item view models,
 * takes the show name from the first clip, and sets up LongListPageData. That data's filter and
 * paging delegates call back into the media data provider, and both pass ShowName along, so
 * ShowName must be filled before the long list asks for seasons or pages.
 */
using ZalsaTia.Models;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.UI.SharedItemViews;
using ZalsaTia.UI.SharedItemViews.Video;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.UI;
using SeldaRel;
using System;
using System.Collections.Generic;
using System.Linq;
using MediaContentModel = Microsoft.Xbox.Samples.Video.Models.MediaContentModel;

namespace ZalsaTia.UI.ShowClips
{
    /// <summary>
    /// Clip list for one show, paged and filtered by season like the episode list.
    /// </summary>
    public class ShowClipsViewModel : AlnebexCoreViewModel
    {
        /// <summary>
        /// Starts empty so that OnDataSet fills it from the first clip's series name, unless a
        /// caller has already set it.
        /// </summary>
        string showName = string.Empty;

        /// <summary>
        /// Filled by dependency injection; both loader methods call it without a null check.
        /// </summary>
        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        public LongListPageData LongListData { get; set; }

        public override void OnDataSet()
        {
            base.OnDataSet();

            var dataModels = base.Data as MediaModelCollection;

            // Null data or a null list returns early and leaves any earlier item view models,
            // caption and LongListData unchanged.
            if (dataModels == null || dataModels.MediaModels == null)
                return;

            this.ClipItemViewModels = dataModels.MediaModels.Select(model => model.GetContentItemViewModel()).ToList();

            // Without a first ClipItemViewModel the caption and paging data stay unset.
            var clipViewModel = this.ClipItemViewModels.FirstOrDefault() as ClipItemViewModel;
            if (clipViewModel == null) return;

            // The count check is always true here, since a first item was found.
            if (string.IsNullOrEmpty(ShowName) && this.ClipItemViewModels.Count > 0)
                ShowName = clipViewModel.VideoModel.SeriesName;

            // The caption uses the collection's MaxSize rather than the number of items loaded on
            // this page.
            ViewAllBtnCaption = Localization.Format("ViewAllNum", dataModels.MaxSize);

            // MoreOverflowTitle copies ShowName at this moment, so setting ShowName later does not
            // change it.
            LongListData = new LongListPageData
            {
                FilterOptionProvider = new FilterAndSortOptionProvider(_LoadFilterOptions),
                DefaultSortIndex = 2,
                LoadPagedDataProvider = new LoadPagedDataProvider(_LoadPagedClipItems),
                MoreOverflowTitle = ShowName,

                ProcessItemViewModels = vm1 =>
                {
                    //Set item to display episode title and episode number
                    vm1.CurrentVisualStateName = "TitleAndSeasonEpisodeNoState";
                }
            };
            // LongListData is a plain auto-property, so its change notification has to be raised
            // by hand here.
            this.RaisePropertyChanged(() => LongListData);
        }

        public string ShowName
        {
            get { return showName; }
            set
            {
                showName = value;
                this.RaisePropertyChanged(() => ShowName);
            }
        }

        List<CoreViewModel> clipItemViewModels;
        public List<CoreViewModel> ClipItemViewModels
        {
            get
            {
                return clipItemViewModels;
            }
            set
            {
                clipItemViewModels = value;
                this.RaisePropertyChanged(() => ClipItemViewModels);
            }
        }

        /// <summary>
        /// startIndex, size and options go to the provider unchanged, and the results are handed
        /// straight to the long list's callback.
        /// </summary>
        void _LoadPagedClipItems(int startIndex, int size, LoadOptions options, Action<MediaModelCollection> onSuccessCallback)
        {
            // Unlike episodes, clip paging has no free-only filter.
            this.MediaDataProvider.GetPagedClipsByShowName(startIndex, size, options, this.ShowName, onSuccessCallback);
        }

        string viewAllBtnCaption;
        public string ViewAllBtnCaption
        {
            get { return viewAllBtnCaption; }
            private set
            {
                viewAllBtnCaption = value;
                this.RaisePropertyChanged(() => ViewAllBtnCaption);
            }
        }

        void _LoadFilterOptions(Action<List<LabelValueItem>> onSuccessCallback)
        {
            // The provider calls this once it has the season list, and it then passes the finished
            // options to the long list.
            Action<IList<string>> onDisplayingSeasonsLoaded = (seasons) =>
            {
                List<LabelValueItem> options = new List<LabelValueItem>
                {
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionAll"), EFilterType.All)
                };

                foreach (var season in seasons)
                {
                    // Season "0" is left out; "All" stays first even when the list is empty.
                    if (season.Trim() != "0")
                    {
                        // For example, seasons "1", " 0 " and "3" give All, Season 1 and Season 3:
                        // " 0 " trims to "0" and is dropped. The untrimmed string is kept as the
                        // filter value.
                        options.Add(new LabelValueItem(Localization.Format("FilterOptionSeason", season), EFilterType.Season, season));
                    }
                }
                
                onSuccessCallback(options);
            };

            MediaDataProvider.GetClipSeasonsByShowName(this.ShowName, onDisplayingSeasonsLoaded);
        }
    }
}
