/*
 * Drives the running App's pages the way a user would. Tests send Messenger messages, press named
 * controls with the gamepad A button, and run commands on view models. The visible page is read
 * from the Frame named ContentFrame in the root visual. The test thread runs the Dispatcher
 * itself, with RunUntil, RunPending or Run for a fixed time, so nothing happens on screen unless a
 * helper runs it. Shared state is restored before a test ends: it returns to the landing page,
 * unregisters its Messenger handlers in finally, and undoes watchlist and sign-in changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AdobePassClientless;
using ALTEVEL.Xbox.UI.AESearch;
using ALTEVEL.Xbox.UI.VodLandingPage;
using ALTEVEL.Xbox.UI.VodSettings;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using ZalsaTia.Models;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xna.Framework.GamerServices;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalsaTia.Models.Video;
using ZalsaTia.UI.ContentCompleteHolder;
using ZalsaTia.UI.ErrorPrompt;
using ZalsaTia.UI.Information;
using ZalsaTia.UI.ProgramOverview;
using ZalsaTia.UI.ProgramPivot;
using ZalsaTia.UI.Search;
using ZalsaTia.UI.SharedItemViews.Show;
using ZalsaTia.UI.SharedItemViews.Video;
using ZalsaTia.UI.ShowPivot;
using ZalsaTia.UI.SignInAssociate;

namespace Tests.UI
{
    using Pages = Microsoft.Xbox.Samples.Video.Services.Messages.Pages;

    /// <summary>
    /// The page jobs through the App's registrations and its navigation service; each test starts
    /// and ends on the landing pivot.
    /// </summary>
    [Collection("App")]
    public class PagesTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit create the App before these tests run. It is not stored,
        /// because pages are reached through Application.Current and IoC.
        /// </summary>
        public PagesTests(AppFixture app)
        {
        }

        private static Frame Frame
        {
            // Looked up on every read, so it is always the frame of the current root visual.
            get { return (Frame)((FrameworkElement)Application.Current.RootVisual).FindName("ContentFrame"); }
        }

        private static VodLandingPageView Landing
        {
            // Waits until the landing view is shown before returning it, so any test that reads it
            // also checks that the app is on the landing page.
            get { Until(() => Frame.Content is VodLandingPageView); return (VodLandingPageView)Frame.Content; }
        }

        private static void Until(Func<bool> done)
        {
            // The result of RunUntil is asserted, so a condition not met within 20 seconds fails
            // the test.
            Assert.True(Dispatcher.Current.RunUntil(done, TimeSpan.FromSeconds(20)));
        }

        private static CoreView Settings
        {
            // VodSettings is a named element inside the landing view, so reading Settings also
            // waits for the landing page.
            get { return (CoreView)Landing.FindName("VodSettings"); }
        }

        /// <summary>Sends the message from a pool thread and runs the UI until a new T is shown.</summary>
        private static T Show<T>(Action send) where T : CoreView
        {
            // The old content is kept so the wait needs a different object. A navigation between
            // two pages of the same type, such as one episode page to the next, is then not taken
            // as already done.
            object before = Frame.Content;
            Task.Run(send).Wait();
            Until(() => Frame.Content != before && Frame.Content is T);
            // Work queued while the new page loaded runs before the caller inspects its view
            // model.
            Dispatcher.Current.RunPending();
            return (T)Frame.Content;
        }

        private static T Open<T>(Uri page, object data) where T : CoreView
        {
            return Show<T>(() => Messenger.Default.Send(new NavigateToMessage(page, data)));
        }

        private static void Home()
        {
            // Ends a test on the landing page so the next one starts there.
            Show<VodLandingPageView>(() => Messenger.Default.Send(new NavigateToMessage(Pages.VodLandingPage)));
        }

        private static void Press(FrameworkElement page, string name)
        {
            var button = (Control)page.FindName(name);
            // The control is focused before the A press is raised on it, and then the queued UI
            // work runs. A navigation the press starts may still need an Until.
            button.Focus();
            button.RaiseGamePadButtonDown(GamePadButton.A);
            Dispatcher.Current.RunPending();
        }

        private static ProgramOverviewViewModel Overview(ProgramPivotView page)
        {
            var overview = (ProgramOverviewViewModel)((CoreView)page.FindName("ProgramOverviewView")).ViewModel;
            // Waits for loading to finish so Program and the commands are ready before the caller
            // uses them.
            Until(() => !overview.IsLoading);
            return overview;
        }

        [Fact]
        public void SearchFindsShowsEpisodesAndClipsAndTheQueryJoinsTheHistoryWhichClearEmpties()
        {
            // Empty search data opens the search page with no query.
            var search = (SearchViewModel)Open<SearchView>(Pages.SearchPage, new SearchData("")).ViewModel;
            search.SearchQuery = "ha";
            // A two-letter query must leave the list empty. Nothing can be awaited for an absent
            // result, so the dispatcher just runs for 2.5 seconds.
            Dispatcher.Current.Run(TimeSpan.FromSeconds(2.5));
            Assert.Empty(search.SearchList.Items);

            search.SearchQuery = "toolbox";
            // "toolbox" matches exactly one clip; "grandma" must find at least one show and one
            // episode.
            Until(() => search.SearchList.Items.Count == 1 && search.SearchList.Items[0] is ClipItemViewModel);
            search.SearchQuery = "grandma";
            Until(() => search.SearchList.Items.OfType<ShowItemViewModel>().Any());
            Assert.Contains(search.SearchList.Items.Cast<object>(), i => i is EpisodeItemViewModel);

            // Episodes Only: the page shown again searches once, so its first page lists each hit once.
            var filtered = Tests.Pages.TabsTests.Choose((SearchView)Frame.Content, "FilterButton", "OptionThreeButton").GetPagedList();
            Until(() => filtered.Items.Count > 0);
            var episodes = filtered.Items.Cast<EpisodeItemViewModel>().Select(e => e.Title).ToList();
            // A list equal to its own Distinct has no title twice, which is how a doubled search
            // would show.
            Assert.Equal(episodes.Distinct(), episodes);

            Show<VodLandingPageView>(() => Messenger.Default.Send(new NavigateBackMessage()));
            var tab = (AESearchViewModel)((CoreView)Landing.FindName("SearchView")).ViewModel;
            // Back on the landing page, the search tab's history must now hold the last query.
            Until(() => tab.AESearchItemViewModels != null && tab.AESearchItemViewModels.Any(i => i.SearchQuery == "grandma"));
            ((ClearSearchHistoryItemViewModel)tab.AESearchItemViewModels[0]).ClearSearchHistoryCommand.Execute(null);
            Until(() => tab.AESearchItemViewModels == null);
        }

        [Fact]
        public void EpisodePageAddsAndRemovesItFromTheWatchlistAndStepsToTheNextEpisode()
        {
            var overview = Overview(Open<ProgramPivotView>(Pages.ProgramPivotPage, AppFixture.Episode("tp-1101")));
            Assert.Equal("Pilot", overview.Program.Title);
            // tp-1101 is "Pilot" in the test feed, and it starts out unwatched.
            Assert.Equal("NotWatchedState", overview.CurrentVisualStateName);

            overview.AddToWatchlistCommand.Execute(null);
            Assert.Equal("Remove from Watchlist", overview.AddToWatchlistButtonLabel);
            // The command toggles: the second run restores the watchlist, so later tests see it
            // unchanged.
            overview.AddToWatchlistCommand.Execute(null);
            Assert.Equal("Add to Watchlist", overview.AddToWatchlistButtonLabel);

            // Show works from one ProgramPivotView to another, because it waits for the content
            // object to change.
            var next = Show<ProgramPivotView>(() => overview.NextEpisodeCommand.Execute(null));
            Assert.Equal("Low Tide", Overview(next).Program.Title);
            Home();
        }

        [Fact]
        public void PlayBeforeTheEpisodeListHasComeOpensThePlayerWithTheEpisode()
        {
            AlnebexMediaContentCollectionModel played = null;
            // Both handlers catch the collection that play sends, whether it navigates straight to
            // the player or goes back first.
            Messenger.Default.Register<NavigateToMessage>(this, m => played = (AlnebexMediaContentCollectionModel)m.Data);
            Messenger.Default.Register<NavigateBackThenToMessage>(this, m => played = (AlnebexMediaContentCollectionModel)m.Data);
            try
            {
                // Setting the data asks for the season's episodes; play is pressed before they come,
                // on the episode page and on the content-complete page (of another season).
                var overview = IoC.Get<ProgramOverviewViewModel>();
                overview.Data = AppFixture.Episode("tp-4201");
                overview.PlayVideoCommand.Execute(null);
                // Play sends its message while it runs, so played is filled here, and it holds
                // just the one episode.
                Assert.Equal(new[] { "Stone and Timber" }, played.MediaContentModels.Select(m => m.Title));
                var complete = IoC.Get<ContentCompleteHolderViewModel>();
                complete.Data = AppFixture.Episode("tp-4101");
                complete.PlayVideoCommand.Execute(null);
                Assert.Equal(new[] { "Palisade" }, played.MediaContentModels.Select(m => m.Title));

                // Its next episode, known once the list comes, starts no countdown on the dropped timer.
                Until(() => complete.NextProgram != null);
                Dispatcher.Current.Run(TimeSpan.FromSeconds(1));
                Assert.False(Frame.Content is ErrorPromptView);
            }
            finally
            {
                // Removes both handlers, so later tests' navigation messages are not caught in
                // played.
                Messenger.Default.Unregister(this);
            }

            Home();
        }

        [Fact]
        public void ShareFromTheEpisodePageRecordsAPost()
        {
            // Posts is shared by the whole run, so posts are counted by their rise from this
            // starting number.
            int posts = SocialNetworkLinkPost.Posts.Count;
            var page = Open<ProgramPivotView>(Pages.ProgramPivotPage, AppFixture.Episode("tp-1101"));
            Overview(page);
            // "Broadcast" is the share control inside the overview, not on the pivot itself.
            Press((FrameworkElement)page.FindName("ProgramOverviewView"), "Broadcast");
            Until(() => SocialNetworkLinkPost.Posts.Count == posts + 1);
            // The episode title may appear in either the title or the caption, so the two are
            // joined before the check.
            Assert.Contains("Pilot", SocialNetworkLinkPost.Posts.Last().Title + SocialNetworkLinkPost.Posts.Last().Caption);
            Home();

            // An episode whose feed item has no description is posted with an empty one.
            var video = new SeldaRel.Models.VideoData();
            // The JSON has no description field. The model is built from it directly rather than
            // read from the feed.
            video.ReadFromJsonToken(JObject.Parse("{ title: 'Untold', thePlatformId: 'tp-1101', seriesName: 'Harbor Watch', mrssLengthType: 'Episode', season: 1, episode: 1 }"));
            page = Open<ProgramPivotView>(Pages.ProgramPivotPage, new AlnebexVideoModel(video));
            Overview(page);
            Press((FrameworkElement)page.FindName("ProgramOverviewView"), "Broadcast");
            Until(() => SocialNetworkLinkPost.Posts.Count == posts + 2);
            // A missing description must be posted as an empty string, not null.
            Assert.Equal("", SocialNetworkLinkPost.Posts.Last().Description);
            Home();
        }

        [Fact]
        public void SettingsOpensTheFourTexts()
        {
            var settings = Settings;
            // Each entry splits on ":" into the button name and the text that the page's first
            // paragraph must start with.
            foreach (var text in new[] { "AboutBtn:About", "FaqBtn:Frequently", "TermsBtn:Terms", "PrivacyBtn:Privacy" }.Select(t => t.Split(':')))
            {
                object before = Frame.Content;
                Press(settings, text[0]);
                // All four texts use LargeInformationView, so the check needs a content object
                // other than the one shown before the press.
                Until(() => Frame.Content is LargeInformationView && Frame.Content != before);
                var info = (LargeInformationViewModel)((CoreView)Frame.Content).ViewModel;
                // The texts arrive after the page shows, so the test waits for them before reading
                // the first.
                Until(() => info.InformationTexts != null);
                Assert.StartsWith(text[1], info.InformationTexts[0]);
                Show<VodLandingPageView>(() => Messenger.Default.Send(new NavigateBackMessage()));
            }
        }

        [Fact]
        public void SettingsSignInShowsACodeNotAuthorizedWhenTheProviderRefusesTheAccountThenSignsInAndSignsOut()
        {
            Assert.Equal("Sign In", SettingsSignInLabel());
            var code = SettingsSignIn();
            // Signed out, the page first shows a registration code, whose instructions must name
            // the registration URL and not speak of an expired code.
            Until(() => code.CurrentVisualStateName == "RegCodeState" && !string.IsNullOrEmpty(code.RegistrationCode));
            Assert.DoesNotContain("expired", code.RegCodeInstructionMessage);
            Assert.Contains(code.RegistrationUrl, code.RegCodeInstructionMessage);
            Show<VodLandingPageView>(() => Messenger.Default.Send(new NavigateBackMessage()));

            // The page opened again checks at once, and the provider now answers: not authorized.
            AccessEnabler.Instance.SignInForTest("ProviderA");
            try
            {
                code = SettingsSignIn();
                Until(() => code.CurrentVisualStateName == "RegCodeUserNotAuthState");
                Assert.Equal("Your TV Provider account does not include this network.", code.NotAuthLabelText);
                // AssociateActiveUser sets NotAuthorized on the owner's record when the status is
                // NotAuthorized. The repository's current user is the last one recorded, so it
                // carries the flag.
                Assert.True(IoC.Get<IAuthenticatedUserRepository>().AuthenticatedUser.NotAuthorized);

                // With the networks the episodes need, the check succeeds; Home goes to the landing
                // page, whose Settings then offers to sign out, and the confirmed sign-out ends it.
                AccessEnabler.Instance.SignInForTest("ProviderA", "AE", "HIS", "A & E");
                // The networks have changed, so a new check now authorizes and leads to the
                // success page.
                code.GenerateCodeCommand.Execute(null);
                Until(() => Frame.Content is AssociateSucceededView);
                Press((FrameworkElement)Frame.Content, "HomeButton");
                Assert.Equal("Sign Out", SettingsSignInLabel());
                // Signed in, the same button asks for confirmation before signing out.
                Press(Settings, "SignInBtn");
                Until(() => Frame.Content is ZalsaTia.UI.ConfirmPrompt.ConfirmPromptView);
                var confirm = (ZalsaTia.UI.ConfirmPrompt.ConfirmPromptViewModel)((CoreView)Frame.Content).ViewModel;
                Assert.Equal("Do you want to sign out of your TV provider?", confirm.ConfirmationMessage);
                confirm.ContinueCommand.Execute(null);
                Until(() => Frame.Content is VodLandingPageView);
                Assert.Equal("Sign In", SettingsSignInLabel());
            }
            finally
            {
                AppFixture.Call<bool>((ok, err) => AccessEnabler.Instance.Logout(() => ok(true), err));
                // Signs out of the provider, then associates again with an empty network and
                // rating. The answer is then unauthorized, so the owner's record gets an empty app
                // token, which resends UserAuthenticatedMessage whenever the stored token differs.
                // This leaves later tests signed out.
                AppFixture.Call<AuthorizationResults>((ok, err) => IoC.Get<IAuthenticationService>().AssociateActiveUser(string.Empty, string.Empty, ok));
            }

            // Waits for the landing page after the reset.
            Assert.NotNull(Landing);
        }

        private static AssociateUserViewModel SettingsSignIn()
        {
            Press(Settings, "SignInBtn");
            Until(() => Frame.Content is AssociateUserView);
            return (AssociateUserViewModel)((CoreView)Frame.Content).ViewModel;
        }

        private static string SettingsSignInLabel()
        {
            return ((VodSettingsViewModel)Settings.ViewModel).SignInLabel;
        }

        [Fact]
        public void DeepLinksOpenTheShowTheEpisodeTheMovieAndForAnUnknownIdTheErrorWhoseHomeButtonGoesHome()
        {
            Assert.NotNull(Landing);
            // The link carries the show name with its space, as it is.
            Assert.Equal("Harbor Watch", ((ShowPivotViewModel)DeepLink<ShowPivotView>("aetvplus://show/Harbor Watch").ViewModel).ShowModel.Title);
            Home();
            // A tpid link opens the episode page; tp-9001 is a movie and opens the same page type.
            Assert.Equal("Pilot", Overview(DeepLink<ProgramPivotView>("aetvplus://feature/select/tpid/tp-1101")).Program.Title);
            Home();
            Assert.Equal("The Lighthouse Keeper", Overview(DeepLink<ProgramPivotView>("aetvplus://feature/select/tpid/tp-9001")).Program.Title);
            Home();
            // An unknown show name must open the error prompt rather than a show page.
            var error = DeepLink<ErrorPromptView>("aetvplus://show/Nope");
            Press(error, "GoHomeButton");
            Assert.NotNull(Landing);
        }

        private static T DeepLink<T>(string link) where T : CoreView
        {
            object before = Frame.Content;
            var service = IoC.Get<IDeepLinkLaunchService>();
            // The target is set on the test thread, and navigation runs from a pool thread, the
            // same pattern Show uses for messages.
            service.SetDeepLinkTargetParameters(link);
            Task.Run(() => service.NavigateToDeepLinkTarget()).Wait();
            Until(() => Frame.Content != before && Frame.Content is T);
            return (T)Frame.Content;
        }

        [Fact]
        public void ContentCompleteCountsDownAndPlaysTheNextEpisode()
        {
            NavigateBackThenToMessage played = null;
            Messenger.Default.Register<NavigateBackThenToMessage>(this, m => played = m);
            try
            {
                var page = (ContentCompleteHolderViewModel)Open<ContentCompleteHolderView>(Pages.ContentCompletePage, AppFixture.Episode("tp-1101")).ViewModel;
                // The notice text, trailing space included, must read exactly like this at nine
                // seconds left.
                Until(() => page.CountDownNotice == "Next episode in 9 seconds... ");
                // When the countdown ends, the page must send NavigateBackThenToMessage on its
                // own.
                Until(() => played != null);
                // Pages builds a new Uri on each read, so this compares by Uri value equality, not
                // by reference.
                Assert.Equal(Pages.PlayerPage, played.PageUri);
                // The player is started on "Low Tide", the episode after tp-1101.
                Assert.Equal("Low Tide", ((AlnebexMediaContentCollectionModel)played.Data).CurrentMediaContentModel.Title);
            }
            finally
            {
                // Only this message type was registered here, so only its handler is removed.
                Messenger.Default.Unregister<NavigateBackThenToMessage>(this);
            }

            Home();
        }
    }
}
