/*
 * Code-behind for a view whose input keeps a view-model timer alive: thumbstick moves, button
 * presses and controls gaining focus each call the view model's ResetTimer, and unloading calls
 * its SmashTimer. On load it focuses the bookmark button when the view model does not allow social
 * network access.
 */
namespace ZalsaTia.UI.ContentCompleteHolder
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Xbox.Controls;

    public partial class ContentCompleteHolderView : AlnebexCoreView
    {
        public ContentCompleteHolderView()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // The as-cast result is dereferenced directly, so ViewModel must be a
            // ContentCompleteHolderViewModel by the time Loaded fires.
            if (!(ViewModel as ZalsaTia.UI.ContentCompleteHolder.ContentCompleteHolderViewModel).AllowSocialNetworkAccess)
            {
                BookmarkButton.Focus();
            }
        }

        private ContentCompleteHolderViewModel ContentCompleteHolderViewModel
        {
            get { return this.ViewModel as ContentCompleteHolderViewModel; }
        }

        protected override void SetDataContext()
        {
            base.SetDataContext();
        }

        private void ContentComplete_GamePadThumbStickMoved(object sender, GamePadThumbStickMovedEventArgs e)
        {
            ResetTimer();
        }

        private void ContentComplete_GamePadButtonUpDown(object sender, GamePadButtonEventArgs e)
        {
            ResetTimer();
        }

        void ContentComplete_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ContentCompleteHolderViewModel.SmashTimer();
        }

        void Control_GotFocus(object sender, RoutedEventArgs e)
        {
            ResetTimer();
        }

        void ResetTimer()
        {
            this.ContentCompleteHolderViewModel.ResetTimer();
        }
    }
}
