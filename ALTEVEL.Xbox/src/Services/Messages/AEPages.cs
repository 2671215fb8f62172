/*
 * Supplies relative pack URIs for four XAML pages in the AEXbox assembly, for use as navigation
 * targets. Each getter creates a new Uri on every read.
 */
using System;

namespace ALTEVEL.Xbox.Services.Messages
{
    public class AEPages
    {
        public Uri ContentControlSettingsPage { get { return new Uri("/AEXbox;component/UI/FamilySettings/ContentControlSettingsView.xaml", UriKind.Relative); } }
        public Uri FamilySettingsPage { get { return new Uri("/AEXbox;component/UI/FamilySettings/FamilySettingsView.xaml", UriKind.Relative); } }
        public Uri VodLandingPage { get { return new Uri("/AEXbox;component/UI/VodLandingPage/VodLandingPageView.xaml", UriKind.Relative); } }
        public Uri AEPivotPage { get { return new Uri("/AEXbox;component/UI/LifetimePivot/LifetimePivotView.xaml", UriKind.Relative); } }

    }
}
