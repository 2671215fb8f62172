/*
 * Show list page for a network. Setting the data starts a request for a preview of 9 shows. The
 * result is filtered by parental controls, turned into item view models, and a "view all" caption
 * is set from the total size the provider reports. LongListData hands the long list page a loader
 * that requests the shows again with a count of 0, filtered the same way.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaRel;
using ZalsaTia.Models;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.UI;
using ZalsaTia.UI.SharedItemViews;

namespace ALTEVEL.Xbox.UI.AEShow
{
    public class AEShowViewModel : AECoreViewModel
    {
        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        /// <summary>
        /// Auto-property, so OnDataSet raises its change notification by hand after assigning it.
        /// </summary>
        public LongListPageData LongListData { get; set; }

        IList<CoreViewModel> programItemViewModels;

        public IList<CoreViewModel> ProgramItemViewModels
        {
            get { return programItemViewModels; }
            set
            {
                programItemViewModels = value;
                RaisePropertyChanged("ProgramItemViewModels");
            }
        }

        string viewAllBtnCaption;

        public string ViewAllBtnCaption
        {
            get { return viewAllBtnCaption; }
            private set
            {
                viewAllBtnCaption = value;
                RaisePropertyChanged("ViewAllBtnCaption");
            }
        }

        override public void OnDataSet()
        {
            base.OnDataSet();
            // Always called with true, so the request starts every time the data is set; the false
            // branch does nothing.
            LoadData(true);

            LongListData = new LongListPageData
            {
                LoadAllDataProvider = LoadShowItems,
                SortOptions = new List<LabelValueItem>()
                {
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionDefault"), ESortType.Default),
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionAtoZ"), ESortType.AtoZ),
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionZtoA"), ESortType.ZtoA)
                },
                MoreOverflowTitle = Localization.GetByLocalizationKey("aeshows")
            };
            RaisePropertyChanged("LongListData");
        }

        private void LoadData(bool loadAlways)
        {
            if (loadAlways)
            {
                IsLoading = true;
                // The 9 limits the preview; the full list loader passes 0 instead.
                MediaDataProvider.GetShowsForNetwork("A & E", 9, OnGetShowsCompleted, null);
            }
        }

        protected void OnGetShowsCompleted(MediaModelCollection result)
        {
            // Filtering runs in the provider's callback, before BeginInvoke. Only the updates to
            // bound properties happen inside the invoked action.
            var unfilteredResults = result.MediaModels;
            var filteredResults = ParentalControlService.FilterRestricted(unfilteredResults);
            BeginInvoke(() =>
            {
                IsLoading = false;
                ProgramItemViewModels = filteredResults.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                // The caption uses result.MaxSize, not the number of items shown. For example, 9
                // preview items with a MaxSize of 40 produce a caption built from 40, even if
                // parental filtering left fewer than 9 items.
                ViewAllBtnCaption = Localization.Format("ViewAllNum", result.MaxSize);
            });
        }

        public void LoadShowItems(System.Action<List<MediaContentModel>> onSuccessCallback)
        {
            System.Action<MediaModelCollection> onSuccess = (MediaModelCollection mediaList) =>
            {
                // The full list is filtered by parental controls, like the preview list.
                onSuccessCallback.Invoke(ParentalControlService.FilterRestricted(mediaList.MediaModels).ToList());
            };

            // Passes 0 where the preview passes 9, with the same network name and a null last
            // argument.
            MediaDataProvider.GetShowsForNetwork("A & E", 0, onSuccess, null);
        }
    }
}
