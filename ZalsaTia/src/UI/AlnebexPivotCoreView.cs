/*
 * Base for pivot pages that remembers which pivot item was selected, storing the index under
 * FocusKey in an IAlnebexPivotFocusManager taken from IoC. On Loaded it marks the view model as
 * loading and restores the index, unless the subclass reports dynamic items, in which case the
 * subclass must call RestoreFocus once it has added them. On Unloaded it unsubscribes, then saves
 * the selected index, or removes the saved entry if a NavigateBackMessage arrived, so going back
 * forgets the position while navigating away keeps it. Subclasses supply the Pivot and the dynamic
 * flag.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using System.Windows;

namespace ZalsaTia.UI
{
    public abstract class AlnebexPivotCoreView : AlnebexCoreView
    {
        /// <summary>
        /// Set by OnNavigateBackMessage and read on unload to choose between removing and saving
        /// the stored index.
        /// </summary>
        bool isNavigatingBack;

        public AlnebexPivotCoreView()
        {
            this.Loaded += AlnebexPivotCoreView_Loaded;
            this.Unloaded += AlnebexPivotCoreView_Unloaded;

            // The true argument makes MVVM Light also deliver messages derived from
            // NavigateBackMessage.
            Messenger.Default.Register<NavigateBackMessage>(this, true, OnNavigateBackMessage);
        }

        /// <summary>
        /// The key is the hash code, as a string, of the view model's Data, or of the view model
        /// itself when Data is null; it is null when no view model resolves.
        /// </summary>
        public virtual object FocusKey
        {
            get
            {
                if (ViewModel != null)
                {
                    if (ViewModel.Data != null)
                    {
                        return ViewModel.Data.GetHashCode().ToString();
                    }

                    return ViewModel.GetHashCode().ToString();
                }

                return null;
            }
        }

        void AlnebexPivotCoreView_Loaded(object sender, EventArgs e)
        {
            // Cleared again at the end of RestoreFocus, after two queued UI dispatches.
            this.ViewModel.IsLoading = true;

            if (!this.ArePivotItemsDynamic)//if pivot items are dynamic restore focus is called in the event handler that populates the pivot items
            {
                this.RestoreFocus();
            }
        }

        protected void RestoreFocus()
        {
            var pivotFocusManager = IoC.Get<IAlnebexPivotFocusManager>();
            int focusIndex = 0;

            // A null key is never passed to the focus manager; without a saved entry, the pivot's
            // current selection is kept.
            if (this.FocusKey != null && pivotFocusManager.KeyExists(this.FocusKey))
            {
                focusIndex = pivotFocusManager.RetrieveFocusIndex(this.FocusKey);
            }
            else
            {
                focusIndex = this.PivotControl.SelectedIndex;
            }

            // Deferred to the end of the UI queue so the pivot items exist first; an out-of-range
            // index falls back to 0, so a saved index of 3 with two items, or a SelectedIndex of
            // -1, selects the first item.
            Microsoft.Xbox.Samples.Video.Common.Helpers.DispatcherHelper.BeginInvokeAtEndOfUiQueue(() =>
                {
                    if (focusIndex < 0 || focusIndex >= this.PivotControl.Items.Count)
                    {
                        focusIndex = 0;
                    }

                    if (this.PivotControl.SelectedIndex != focusIndex)
                    {
                        this.PivotControl.SelectedIndex = focusIndex;
                    }

                    // When the header is not focused, the selected item's content must be a
                    // AlnebexCoreView or the call throws.
                    if (!this.SetFocusOnPivotHeader())
                    {
                        (((PivotItem)this.PivotControl.SelectedItem).Content as AlnebexCoreView).SetInitialFocus();
                    }
                    else
                    {
                        this.PivotControl.Focus();
                    }

                    // Queued again so IsLoading goes false only after the selection and focus
                    // changes above have been processed.
                    Microsoft.Xbox.Samples.Video.Common.Helpers.DispatcherHelper.BeginInvokeAtEndOfUiQueue(() => { this.ViewModel.IsLoading = false; });
                });
        }

        /// <summary>
        /// Default keeps focus on the selected item's content; subclasses return true to focus the
        /// pivot header instead.
        /// </summary>
        public virtual bool SetFocusOnPivotHeader()
        {
            return false;
        }

        /// <summary>
        /// Finds the first Control in the item's visual tree and moves gamepad focus to it, unless
        /// focus already lies inside it.
        /// </summary>
        private void SetFocusOnFirstChild(PivotItem pivotItem)
        {
            var firstChild = Microsoft.Xbox.Samples.Video.Common.Helpers.VisualTreeQueryHelper.FindFirstChild<Control>(pivotItem);

            if (!Microsoft.Xbox.Samples.Video.Common.Helpers.FocusHelper.ContainsFocus(firstChild))
            {
                Microsoft.Xbox.Samples.Video.Controls.GamePad.GamePadFocusManager.FocusOn(firstChild);
            }
        }

        void OnNavigateBackMessage(NavigateBackMessage msg)
        {
            this.isNavigatingBack = true;
        }

        private void AlnebexPivotCoreView_Unloaded(object sender, EventArgs e)
        {
            Messenger.Default.Unregister<NavigateBackMessage>(this, OnNavigateBackMessage);
            // With the handlers removed, this instance will not restore focus or save its index
            // again if it is loaded a second time.
            this.Loaded -= AlnebexPivotCoreView_Loaded;
            this.Unloaded -= AlnebexPivotCoreView_Unloaded;

            var pivotFocusManager = IoC.Get<IAlnebexPivotFocusManager>();

            if (this.isNavigatingBack)
            {
                pivotFocusManager.RemoveFocusIndex(this.FocusKey);
            }
            else
            {
                pivotFocusManager.SaveFocusIndex(this.FocusKey, this.PivotControl.SelectedIndex);
            }
        }

        /// <summary>
        /// Builds a tab whose header text comes from the localization key, with the view as its
        /// content, the app-wide "PivotItemStyle" template when that resource is a ControlTemplate,
        /// left alignment and a 15-unit top margin.
        /// </summary>
        public static PivotItem CreatePivotItem(string pivotHeaderKey, object view)
        {
            PivotItem pivotItem = new PivotItem();
            pivotItem.SetValue(Microsoft.Xbox.Samples.Video.Common.Resources.Localization.KeyProperty, pivotHeaderKey);
            pivotItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            pivotItem.Content = view;

            var pivotItemStyleTemplate = Application.Current.Resources["PivotItemStyle"] as ControlTemplate;
            if (pivotItemStyleTemplate != null)
            {
                pivotItem.Template = pivotItemStyleTemplate;
            }

            pivotItem.Margin = new Thickness(0, 15, 0, 0);
            return pivotItem;
        }

        public abstract Pivot PivotControl { get; }
        public abstract bool ArePivotItemsDynamic { get; }
    }
}
