/*
 * View model for a show's episode list. When data is set, it turns the MediaModelCollection into
 * item view models, switches to a no-free-episodes visual state when a free-only collection is
 * empty, takes the show name from the first episode if none is set, and builds LongListPageData.
 * The callbacks in that data page episodes and load season filters through the injected media data
 * provider, using ShowName and FreeEpisodesOnly. Both must therefore be in place before the long
 * list invokes them.
 */
using ZalsaTia.Models;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.UI.SharedItemViews;
using ZalsaTia.UI.SharedItemViews.Video;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.UI;
using SeldaRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalsaTia.UI.ShowEpisodes
{
    public class ShowEpisodesViewModel : AlnebexCoreViewModel
    {
        string showName = string.Empty;
        const string noFreeEpisodesState = "NoFreeEpisodesState";

        /// <summary>
        /// Filled by the DI container through the Inject attribute; both long-list callbacks call
        /// through it.
        /// </summary>
        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        public LongListPageData LongListData { get; set; }

        public bool FreeEpisodesOnly { get; private set; }

        public override void OnDataSet()
        {
            var dataModels = base.Data as MediaModelCollection;

            // Data of another type, or a collection without models, leaves every property
            // unchanged.
            if (dataModels == null || dataModels.MediaModels == null)
                return;

            FreeEpisodesOnly = dataModels.FreeContentOnly;

            EpisodeItemViewModels = dataModels.MediaModels.Select(model => model.GetContentItemViewModel()).ToList();

            // This state is set only for a free-only collection with no items.
            if (FreeEpisodesOnly && EpisodeItemViewModels.Count < 1)
            {
                this.CurrentVisualStateName = noFreeEpisodesState;
            }

            var episodeViewModel = EpisodeItemViewModels.FirstOrDefault() as EpisodeItemViewModel;
            // With no items, or a first item that is not an EpisodeItemViewModel, the method stops
            // here, so the caption and LongListData are not built.
            if (episodeViewModel == null) return;

            // An already set name wins over the first episode's series name.
            if (string.IsNullOrEmpty(ShowName))
                ShowName = episodeViewModel.VideoModel.SeriesName;

            // Uses the collection's MaxSize, the total available, not the number of models loaded;
            // for example, 40 fills the "ViewAllNum" pattern with 40.
            ViewAllBtnCaption = Localization.Format("ViewAllNum", dataModels.MaxSize);

            // Rebuilt on every data set and announced below so bound long-list views pick up the
            // new instance.
            LongListData = new LongListPageData
            {
                FilterOptionProvider = new FilterAndSortOptionProvider(_LoadFilterOptions),
                DefaultSortIndex = 2,
                LoadPagedDataProvider = new LoadPagedDataProvider(_LoadPagedEpisodeItems),
                MoreOverflowTitle = ShowName,

                ProcessItemViewModels = vm1 =>
                    {
                        //Set item to display episode title and episode number
                        vm1.CurrentVisualStateName = "TitleAndSeasonEpisodeNoState";
                    }
            };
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

        List<CoreViewModel> episodeItemViewModels;
        public List<CoreViewModel> EpisodeItemViewModels
        {
            get
            {
                return episodeItemViewModels;
            }
            set
            {
                episodeItemViewModels = value;
                this.RaisePropertyChanged(() => EpisodeItemViewModels);
            }
        }

        /// <summary>
        /// Passes FreeEpisodesOnly so later pages keep to the same free or full set as the first
        /// page.
        /// </summary>
        void _LoadPagedEpisodeItems(int startIndex, int size, LoadOptions options, Action<MediaModelCollection> onSuccessCallback)
        {
            this.MediaDataProvider.GetPagedEpisodesByShowName(startIndex, size, this.FreeEpisodesOnly, options, this.ShowName, onSuccessCallback);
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

        /// <summary>
        /// Produces "All" first, then one Season option per season from the provider; for example,
        /// seasons "0", "1", "2" give All, Season 1, Season 2.
        /// </summary>
        void _LoadFilterOptions(Action<List<LabelValueItem>> onSuccessCallback)
        {
            Action<IList<string>> onDisplayingSeasonsLoaded = (seasons) =>
                {
                    List<LabelValueItem> options = new List<LabelValueItem>
                    {
                        new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionAll"), EFilterType.All)
                    };

                    foreach (var season in seasons)
                    {
                        // A season that is "0" after trimming is skipped; the untrimmed text is
                        // passed on for the others.
                        if (season.Trim() != "0")
                        {
                            options.Add(new LabelValueItem(Localization.Format("FilterOptionSeason", season), EFilterType.Season, season));
                        }
                    }

                    onSuccessCallback(options);
                };

            MediaDataProvider.GetEpisodeSeasonsByShowName(this.ShowName, onDisplayingSeasonsLoaded);
        }
    }
}
