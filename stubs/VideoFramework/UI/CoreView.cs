// Stand-in for the video framework's CoreView (Microsoft.Xbox.Samples.Video.UI): the base of the app's pages and views, bound to a view model that gets the view's Data and whose visual state the view follows.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Samples.Video.UI
{
    /// <summary>
    /// A page (or a view inside one) over a view model. Setting ViewModel calls SetViewModel, which
    /// follows the view model's CurrentVisualStateName and calls SetDataContext (DataContext = the
    /// view model). The view's Data is handed to the view model (ViewModel.Data, so OnDataSet runs)
    /// when it is set, or when the view is loaded if it never was (a view inside a page gets null).
    /// </summary>
    public class CoreView : Page
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(CoreViewModel), typeof(CoreView), new PropertyMetadata(OnViewModelChanged));

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data", typeof(object), typeof(CoreView), new PropertyMetadata(OnDataChanged));

        private bool dataHandedOver;

        public CoreView()
        {
            this.Loaded += (sender, e) =>
            {
                if (!this.dataHandedOver)
                {
                    this.HandOverData();
                }
            };
        }

        public virtual CoreViewModel ViewModel
        {
            get { return (CoreViewModel)this.GetValue(ViewModelProperty); }
            set { this.SetValue(ViewModelProperty, value); }
        }

        public object Data
        {
            get { return this.GetValue(DataProperty); }
            set { this.SetValue(DataProperty, value); }
        }

        protected virtual void SetViewModel()
        {
            CoreViewModel viewModel = this.ViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += this.OnViewModelPropertyChanged;
                this.GoToCurrentState(viewModel);
            }

            this.SetDataContext();
        }

        protected virtual void SetDataContext()
        {
            this.DataContext = this.ViewModel;
        }

        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (CoreView)d;
            var oldViewModel = e.OldValue as CoreViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.PropertyChanged -= view.OnViewModelPropertyChanged;
            }

            view.SetViewModel();
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CoreView)d).HandOverData();
        }

        private void HandOverData()
        {
            this.dataHandedOver = true;
            CoreViewModel viewModel = this.ViewModel;
            if (viewModel != null)
            {
                viewModel.Data = this.Data;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentVisualStateName")
            {
                this.GoToCurrentState((CoreViewModel)sender);
            }
        }

        private void GoToCurrentState(CoreViewModel viewModel)
        {
            string state = viewModel.CurrentVisualStateName;
            if (!string.IsNullOrEmpty(state))
            {
                if (this.Dispatcher.CheckAccess())
                {
                    VisualStateManager.GoToState(this, state, true);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(() => VisualStateManager.GoToState(this, viewModel.CurrentVisualStateName, true));
                }
            }
        }
    }
}
