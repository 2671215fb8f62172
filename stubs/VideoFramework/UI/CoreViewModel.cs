// Stand-in for the video framework's CoreViewModel (Microsoft.Xbox.Samples.Video.UI): the base of the app's view models, with the page data, the loading flag, the visual state its view follows and the page's back action and legend.
using System;
using GalaSoft.MvvmLight;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace Microsoft.Xbox.Samples.Video.UI
{
    /// <summary>
    /// The base of every view model. Setting Data (the navigation data, or null for a view that
    /// gets none) calls OnDataSet; the navigation service calls OnNavigatedTo and OnNavigatedFrom
    /// on the page's view model, and DisposeModel when the page is left for good.
    /// </summary>
    public class CoreViewModel : ViewModelBase
    {
        private object data;
        private bool isLoading;
        private string currentVisualStateName;

        public CoreViewModel()
        {
            BackActionValue = BackAction.BackForward;
        }

        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
                OnDataSet();
            }
        }

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }

            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// The visual state the view goes to (VisualStateManager.GoToState) when this changes.
        /// </summary>
        public string CurrentVisualStateName
        {
            get
            {
                return currentVisualStateName;
            }

            set
            {
                currentVisualStateName = value;
                RaisePropertyChanged("CurrentVisualStateName");
            }
        }

        public virtual BackAction BackActionValue { get; protected set; }

        /// <summary>
        /// What B runs when BackActionValue is Custom.
        /// </summary>
        public virtual Action CustomBackAction { get; set; }

        public virtual NavigationItemType LegendType
        {
            get { return NavigationItemType.None; }
        }

        [Inject]
        public IVuiViewService VuiViewService { get; set; }

        public virtual void OnDataSet()
        {
        }

        public virtual void OnNavigatedTo()
        {
        }

        public virtual void OnNavigatedFrom()
        {
        }

        public virtual void DisposeModel()
        {
        }

        /// <summary>
        /// Runs the action on the UI thread, after what is queued there now.
        /// </summary>
        protected void BeginInvoke(Action action)
        {
            DispatcherHelper.BeginInvoke(action);
        }

        /// <summary>
        /// Runs the action on the UI thread once what is queued now, and what that queues, has run.
        /// </summary>
        protected void BeginInvokeAtEndOfQueue(Action action)
        {
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(action);
        }
    }
}
