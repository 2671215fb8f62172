/*
 * Code-behind for the landing page pivot. It exposes the named pivot, a static focus key and fixed
 * pivot items to the base view. It reports each pivot selection change as an
 * AnalyticsTopLevelPivotChangeMessage, which AEAnalyticsProvider forwards as a page track.
 */
namespace ALTEVEL.Xbox.UI.VodLandingPage
{
    using GalaSoft.MvvmLight.Messaging;
    using ZalsaTia.Services.Messages;
    using ZalsaTia.Services.Interfaces;
    using ZalsaTia.UI;
    using ZalsaTia.Services;
    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using System.Windows;
    using System.Windows.Controls;

    public partial class VodLandingPageView : AlnebexPivotCoreView
    {
        public VodLandingPageView()
        {
            this.InitializeComponent();
            this.pivot.SelectionChanged += pivot_SelectionChanged;
            this.Unloaded += VodLandingPageView_Unloaded;
        }

        private void VodLandingPageView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unhooks both handlers when the view unloads; they are attached only in the
            // constructor.
            this.pivot.SelectionChanged -= pivot_SelectionChanged;
            this.Unloaded -= this.VodLandingPageView_Unloaded;
        }

        void pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reports only the first added item's Name; an added item that is not a PivotItem
            // makes the cast yield null and the Name access throw.
            string pivotName = (e.AddedItems[0] as PivotItem).Name.ToString();
            Messenger.Default.Send<AnalyticsTopLevelPivotChangeMessage>(new AnalyticsTopLevelPivotChangeMessage() { PivotName = pivotName });
        }

        private static string focusKey = AlnebexPivotFocusManager.LANDING_PAGE_GUID;

        public override Pivot PivotControl
        {
            get { return this.pivot; }
        }

        public override object FocusKey
        {
            get { return focusKey; }
        }

        public override bool ArePivotItemsDynamic
        {
            get { return false; }
        }


        private void AlnebexPivotCoreView_Loaded(object sender, RoutedEventArgs e)
        {
            IoC.Get<IAlnebexPivotFocusManager>().Clear(true);
        }
    }
}
