/*
 * Pivot page for a show whose tabs are built only after its ShowPivotViewModel raises
 * DataRetrieved. The handler runs on the dispatcher and always adds an about tab. It adds full and
 * unlocked episode tabs when the episode collection has a positive MaxSize, and a clips tab when
 * clips do. Because ArePivotItemsDynamic is true, it then calls RestoreFocus itself. The saved
 * pivot position is keyed by the show's Id, and an empty unlocked-episodes tab sends focus to the
 * pivot header instead of tab content.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Controls.Vui;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Authentication;

namespace ZalsaTia.UI.ShowPivot
{
    public partial class ShowPivotView : AlnebexPivotCoreView
    {
        public ShowPivotView()
        {
            InitializeComponent();
        }

        protected override void SetViewModel()
        {
            var viewModel = ViewModel as ShowPivotViewModel;

            if (viewModel != null)
            {
                // Subscribes whenever a view model is set; the handler is removed in
                // ShowPivotView_Unloaded.
                viewModel.DataRetrieved += viewModel_DataRetrieved;
            }

            base.SetViewModel();
        }

        private void viewModel_DataRetrieved(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(() =>
                {
                    // The view model is read again when the queued work runs, and nothing is built
                    // if it is no longer a ShowPivotViewModel.
                    var viewModel = ViewModel as ShowPivotViewModel;

                    if (viewModel == null)
                    {
                        return;
                    }

                    ObservableCollection<PivotItem> pivotItems = new ObservableCollection<PivotItem>();
                    // The pivot follows the collection as the tabs are added, so the unlocked tab
                    // exists when it is selected below.
                    this.PivotControl.ItemsSource = pivotItems;
                    pivotItems.Add(CreatePivotItem("about", new ZalsaTia.UI.ShowOverview.ShowOverviewView { Data = viewModel.ShowModel}));
                    
                    if (viewModel.EpisodeMediaModelCollection != null && viewModel.EpisodeMediaModelCollection.MaxSize > 0)
                    {
                        pivotItems.Add(CreatePivotItem("fullepisodes", new ZalsaTia.UI.ShowEpisodes.ShowEpisodesView { Data = viewModel.EpisodeMediaModelCollection }));
                        pivotItems.Add(CreatePivotItem("unlockedEpisodes", new ZalsaTia.UI.ShowEpisodes.ShowEpisodesView { Data = viewModel.FreeEpisodeMediaModelCollection }));

                        // Index 2 is the unlocked tab, after about and full episodes. It is
                        // preselected only when no position is saved for this show and the user
                        // has no AppToken, and RestoreFocus then keeps it because it falls back to
                        // SelectedIndex.
                        if ((!Microsoft.Xbox.Samples.Video.Common.InversionOfControl.IoC.Get<Services.Interfaces.IAlnebexPivotFocusManager>().KeyExists(this.FocusKey)) && string.IsNullOrEmpty(Microsoft.Xbox.Samples.Video.Common.InversionOfControl.IoC.Get<IAuthenticatedUserRepository>().AuthenticatedUser.AppToken))
                        {
                            this.PivotControl.SelectedIndex = 2;
                        }
                    }

                    if (viewModel.ClipsMediaModelCollection != null && viewModel.ClipsMediaModelCollection.MaxSize > 0)
                    {
                        pivotItems.Add(CreatePivotItem("Clips", new ZalsaTia.UI.ShowClips.ShowClipsView { Data = viewModel.ClipsMediaModelCollection }));
                    }

                    RestoreFocus();
                    // Turned on only after the tabs and focus are in place.
                    VuiManager.SetIsPivotVuiEnabled(pivot, true);
                });
        }

        public override bool SetFocusOnPivotHeader()
        {
            var freeEpisodeCollection = (ViewModel as ShowPivotViewModel).FreeEpisodeMediaModelCollection;
            // True only on the unlocked tab once the free collection has loaded with zero models,
            // so focus cannot go into empty content.
            return this.PivotControl.SelectedIndex == 2 && freeEpisodeCollection != null && freeEpisodeCollection.MediaModels != null && freeEpisodeCollection.MediaModels.Count == 0;
        }

        public override object FocusKey
        {
            get
            {
                string _sharedKey;
                var _viewModel = ViewModel as ShowPivotViewModel;
                if (_viewModel != null && _viewModel.ShowModel != null)
                {
                    // Keying by show Id lets a later page for the same show find the saved tab.
                    _sharedKey = _viewModel.ShowModel.Id;
                }
                else
                {
                    _sharedKey = base.FocusKey.ToString();
                }
                return _sharedKey;
            }
        }

        public override bool ArePivotItemsDynamic
        {
            get 
            {
                return true;
            }
        }

        public override Pivot PivotControl
        {
            get 
            { 
                return this.pivot; 
            }
        }

        private void ShowPivotView_Unloaded(object sender, RoutedEventArgs e)
        {
            var viewModel = ViewModel as ShowPivotViewModel;

            if (viewModel != null)
            {
                viewModel.DataRetrieved -= viewModel_DataRetrieved;
            }
        }


    }
}
