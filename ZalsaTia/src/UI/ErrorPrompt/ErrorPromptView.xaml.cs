/*
 * Code-behind that moves focus to the button that fits the view model's current visual state. It
 * listens to the view model only between Loaded and Unloaded. Focus is set from the UI queue
 * rather than inside the property-change handler.
 */
namespace ZalsaTia.UI.ErrorPrompt
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    using Microsoft.Xbox.Samples.Video.Common.Helpers;

    public partial class ErrorPromptView
    {
        public ErrorPromptView()
        {
            this.InitializeComponent();
            // Subscribing on Loaded and unsubscribing on Unloaded keeps the view model from
            // holding the handler of a view that is gone, so the two must stay paired.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnLoaded;
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            this.ViewModel.PropertyChanged += OnVisualStateChanged;
        }

        private void OnUnLoaded(object sender, EventArgs e)
        {
            this.ViewModel.PropertyChanged -= OnVisualStateChanged;
        }

        private void OnVisualStateChanged(object sender, PropertyChangedEventArgs e)
        {
            const string propertyName = "CurrentVisualStateName";
            if (e.PropertyName != propertyName)
            {
                return;
            }

            // The state name is read again when the queued callback runs, so it uses the latest
            // state. Any other state leaves focus where it is.
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(
                () =>
                {
                    switch (this.ViewModel.CurrentVisualStateName)
                    {
                        case ErrorPromptViewModel.ExitButtonOnlyStateName:
                            this.ExitButton.Focus();
                            break;
                        case ErrorPromptViewModel.ExitOrGoHomeStateName:
                            this.GoHomeButton.Focus();
                            break; 
                        case ErrorPromptViewModel.RetryOrExitStateName:
                            this.RetryButton.Focus();
                            break;
                        default:
                            break;
                    }
                });
        }
    }
}
