/*
 * Loads a show's data for a pivot page. When data is set, it takes the show model, sets the page
 * background from the show's image and starts three paged feed requests: regular episodes, free
 * episodes and clips. Each completion callback stores its collection and increments a shared
 * counter, and DataRetrieved is raised once that counter reaches three, whatever order the results
 * arrive in. Back exits the app when it was started by deep link.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZalsaTia.Controls.Grid;
using ZalsaTia.Models;
using ZalsaTia.Models.Show;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace ZalsaTia.UI.ShowPivot
{
    public class ShowPivotViewModel : AlnebexCoreViewModel
    {
        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }
        [Inject]
        public IParentalControlService ParentalControlService { get; set; }
        [Inject]
        public IDeepLinkLaunchService LaunchService { get; set; }

        public MediaModelCollection EpisodeMediaModelCollection { get; private set; }

        public MediaModelCollection FreeEpisodeMediaModelCollection { get; private set; }

        public MediaModelCollection ClipsMediaModelCollection { get; private set; }

        public event EventHandler DataRetrieved;

        private AlnebexShowModel showModel;

        public override void OnDataSet()
        {
            ShowModel = Data as AlnebexShowModel;
            base.OnDataSet();
            // Without a show model, nothing is requested and IsLoading keeps its previous value.
            if (ShowModel == null)
            {
                return;
            }
            IsLoading = true;
            SetupBackgroundImage();
            // Each request asks for a first page of 10 items; the two episode calls differ only in
            // their boolean flag and their completion callback.
            MediaDataProvider.GetPagedEpisodesForShow(0, 10, false, null, ShowModel.EpisodeFeedUrl, OnGetEpisodesCompleted);
            MediaDataProvider.GetPagedEpisodesForShow(0, 10, true, null, ShowModel.EpisodeFeedUrl, OnGetFreeEpisodesCompleted);
            MediaDataProvider.GetPagedClipsForShow(0, 10, null, ShowModel.ClipFeedUrl, OnGetClipsCompleted);
        }

        private void SetupBackgroundImage()
        {
            Uri uri = ShowModel.BackgroundImage;
            // A show without a background image leaves the current PageBackground unchanged.
            if (uri != null)
            {
                PageBackground = new ImageBrush() { ImageSource = new BitmapImage(uri) };
            }
        }

        /// <summary>
        /// Counts how many of the three requests started in OnDataSet have completed; Interlocked
        /// prevents an increment from being lost when callbacks run at the same time.
        /// </summary>
        private volatile int numCallsComplete;

        public void OnGetEpisodesCompleted(MediaModelCollection result)
        {
            EpisodeMediaModelCollection = result;
            System.Threading.Interlocked.Increment(ref numCallsComplete);
            BroadcastDataRetrieved();
        }

        public void OnGetFreeEpisodesCompleted(MediaModelCollection result)
        {
            FreeEpisodeMediaModelCollection = result;
            System.Threading.Interlocked.Increment(ref numCallsComplete);
            BroadcastDataRetrieved();
        }

        public void OnGetClipsCompleted(MediaModelCollection result)
        {
            ClipsMediaModelCollection = result;
            System.Threading.Interlocked.Increment(ref numCallsComplete);
            BroadcastDataRetrieved();
        }

        private void BroadcastDataRetrieved()
        {
            // Raises the event only at a count of exactly three; for example, after episodes and
            // clips have arrived the count is 2 and nothing is raised. The event arguments are
            // null.
            if (numCallsComplete == 3 && DataRetrieved != null)
            {
                DataRetrieved(this, null);
            }
        }

        public AlnebexShowModel ShowModel
        {
            get
            {
                return this.showModel;
            }

            set
            {
                this.showModel = value;
                this.RaisePropertyChanged("ShowModel");
            }
        }

        public override BackAction BackActionValue
        {
            get
            {
                // When the app was started by deep link, Back exits the application; otherwise it
                // returns to the previous page.
                if (LaunchService.IsApplicationLaunchedDeepLinked)
                    return BackAction.ExitApplication;
                return BackAction.NavigateBack;
            }
        }

        private Brush pageBackground;
        public Brush PageBackground
        {
            get
            {
                return pageBackground;
            }

            set
            {
                pageBackground = value;
                RaisePropertyChanged("PageBackground");
            }
        }
    }
}
