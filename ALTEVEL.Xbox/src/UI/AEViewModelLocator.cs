/*
 * Exposes each of the app's view models as a property so that XAML can bind to them by name. Every
 * getter asks the IoC container for its type at the moment of the read. Whether the same instance
 * comes back each time depends on how that type was registered with the container, which this
 * class does not do. Every type listed here must therefore be registered before a bound page reads
 * the property.
 */
using ZalsaTia.UI.Information;
using ZalsaTia.UI.OptionSelector;
using ZalsaTia.UI.SignInAssociate;
using ZalsaTia.UI.MoreOverflow;
using ZalsaTia.UI.ErrorPrompt;
using ALTEVEL.Xbox.UI.VodLandingPage;
using ZalsaTia.UI.ProgramOverview;
using ZalsaTia.UI.ShowPivot;
using ZalsaTia.UI.ShowOverview;
using ZalsaTia.UI.ShowEpisodes;
using ZalsaTia.UI.ProgramPivot;
using ZalsaTia.UI.Search;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;

namespace ALTEVEL.Xbox.UI
{
    public class AEViewModelLocator
    {
        /// <summary>
        /// The getters hold no state, so adding a view model means adding one property of this form
        /// and registering its type with the container.
        /// </summary>
        public ProgramOverviewViewModel ProgramOverviewViewModel { get { return IoC.Get<ProgramOverviewViewModel>(); } }
        public ShowPivotViewModel ShowPivotViewModel { get { return IoC.Get<ShowPivotViewModel>(); } }
        public ShowOverviewViewModel ShowOverviewViewModel { get { return IoC.Get<ShowOverviewViewModel>(); } }
        public ShowEpisodesViewModel ShowEpisodesViewModel { get { return IoC.Get<ShowEpisodesViewModel>(); } }
        public VodLandingPageViewModel VodLandingPageViewModel { get { return IoC.Get<VodLandingPageViewModel>(); } }
        public MoreOverflowViewModel MoreOverflowViewModel { get { return IoC.Get<MoreOverflowViewModel>(); } }
        public ProgramPivotViewModel ProgramPivotViewModel { get { return IoC.Get<ProgramPivotViewModel>(); } }
        /// <summary>
        /// Written with its full namespace because no using directive above imports it.
        /// </summary>
        public Microsoft.Xbox.Samples.Video.UI.SignIn.SignInViewModel SignInViewModel { get { return IoC.Get<Microsoft.Xbox.Samples.Video.UI.SignIn.SignInViewModel>(); } }
        public ErrorPromptViewModel ErrorPromptViewModel { get { return IoC.Get<ErrorPromptViewModel>(); } }
        /// <summary>
        /// Resolved from the VodSettings namespace relative to ALTEVEL.Xbox.UI.
        /// </summary>
        public VodSettings.VodSettingsViewModel VodSettingsViewModel { get { return IoC.Get<VodSettings.VodSettingsViewModel>(); } }
        /// <summary>
        /// Fully qualified for the same reason; the AEFeatured and AEShow view models further down
        /// are reached through namespaces relative to ALTEVEL.Xbox.UI instead.
        /// </summary>
        public ALTEVEL.Xbox.UI.AESearch.AESearchViewModel AESearchViewModel { get { return IoC.Get<ALTEVEL.Xbox.UI.AESearch.AESearchViewModel>(); } }
        public AssociateUserViewModel AssociateUserViewModel { get { return IoC.Get<AssociateUserViewModel>(); } }
        public AssociateSucceededViewModel AssociateSucceededViewModel { get { return IoC.Get<AssociateSucceededViewModel>(); } }
        public AssociateUnauthorizedViewModel AssociateUnauthorizedViewModel { get { return IoC.Get<AssociateUnauthorizedViewModel>(); } }
        public OptionSelectorViewModel OptionSelectorViewModel { get { return IoC.Get<OptionSelectorViewModel>(); } }
        public SearchViewModel SearchViewModel { get { return IoC.Get<SearchViewModel>(); } }
        public AEFeatured.AEFeaturedViewModel AEFeaturedViewModel { get { return IoC.Get<AEFeatured.AEFeaturedViewModel>(); } }
        public AEShow.AEShowViewModel AEShowViewModel { get { return IoC.Get<AEShow.AEShowViewModel>(); } }
        /// <summary>
        /// These three ZalsaTia view models are likewise written with full namespaces, since their
        /// namespaces are not among the using directives.
        /// </summary>
        public ZalsaTia.UI.ConfirmPrompt.ConfirmPromptViewModel ConfirmPromptViewModel { get { return IoC.Get<ZalsaTia.UI.ConfirmPrompt.ConfirmPromptViewModel>(); } }
        public ZalsaTia.UI.ContentCompleteHolder.ContentCompleteHolderViewModel ContentCompleteHolderViewModel { get { return IoC.Get<ZalsaTia.UI.ContentCompleteHolder.ContentCompleteHolderViewModel>(); } }
        public ZalsaTia.UI.ShowClips.ShowClipsViewModel ShowClipsViewModel { get { return IoC.Get<ZalsaTia.UI.ShowClips.ShowClipsViewModel>(); } }
        public InformationViewModel InformationViewModel { get { return IoC.Get<InformationViewModel>(); } }
    }
}
