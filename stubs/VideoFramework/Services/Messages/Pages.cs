// Stand-in for the video framework's Pages (Microsoft.Xbox.Samples.Video.Services.Messages): the addresses of the pages the app navigates to, each the pack URI of its view.
using System;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// The app's pages, as "/Assembly;component/Path/View.xaml" addresses. A new Uri on each read.
    /// </summary>
    public static class Pages
    {
        public static Uri VodLandingPage { get { return Page("AEXbox", "UI/VodLandingPage/VodLandingPageView.xaml"); } }

        public static Uri SignInPage { get { return Page("Microsoft.Xbox.Sample.UI", "UI/SignIn/SignInView.xaml"); } }

        public static Uri PlayerPage { get { return Page("Alnebex.Video.PlayerUI.Player", "PlayerView.xaml"); } }

        public static Uri ContentCompletePage { get { return Page("ZalsaTia", "UI/ContentCompleteHolder/ContentCompleteHolderView.xaml"); } }

        public static Uri MoreOverflowPage { get { return Page("ZalsaTia", "UI/MoreOverflow/MoreOverflowView.xaml"); } }

        public static Uri SearchPage { get { return Page("ZalsaTia", "UI/Search/SearchView.xaml"); } }

        public static Uri ConfirmPromptPage { get { return Page("ZalsaTia", "UI/ConfirmPrompt/ConfirmPromptView.xaml"); } }

        public static Uri InformationPage { get { return Page("ZalsaTia", "UI/Information/InformationView.xaml"); } }

        public static Uri LargeInformationPage { get { return Page("ZalsaTia", "UI/Information/LargeInformationView.xaml"); } }

        public static Uri AssociateUserPage { get { return Page("ZalsaTia", "UI/SignInAssociate/AssociateUserView.xaml"); } }

        public static Uri AssociateSucceededPage { get { return Page("ZalsaTia", "UI/SignInAssociate/AssociateSucceededView.xaml"); } }

        public static Uri SeriesPivotPage { get { return Page("ZalsaTia", "UI/ShowPivot/ShowPivotView.xaml"); } }

        public static Uri ProgramPivotPage { get { return Page("ZalsaTia", "UI/ProgramPivot/ProgramPivotView.xaml"); } }

        public static Uri OptionSelectorPage { get { return Page("ZalsaTia", "UI/OptionSelector/OptionSelectorView.xaml"); } }

        private static Uri Page(string assembly, string path)
        {
            return new Uri("/" + assembly + ";component/" + path, UriKind.Relative);
        }
    }
}
