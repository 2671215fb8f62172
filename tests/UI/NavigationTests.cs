/*
 * Drives the App's start through its root visual and the dispatcher. Each test first waits for the
 * ContentFrame to show the landing page. It then checks the pivot tabs, localized strings, gamepad
 * back handling, or what a sign-out of the application owner followed by App.Start does to the
 * owner's user model and watchlist. Tests that add a bookmark remove it, and NavigateToMessage
 * handlers are unregistered after use.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ALTEVEL.Xbox.UI.AEWatchlist;
using ALTEVEL.Xbox.UI.VodLandingPage;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Controls.MasterPage;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.UI;
using Xunit;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Services.Models.User;
using ZalsaTia.UI.SharedItemViews;
using Localization = Microsoft.Xbox.Samples.Video.Common.Resources.Localization;

namespace Tests.UI
{
    /// <summary>
    /// The start, through the App as the host starts it.
    /// </summary>
    [Collection("App")]
    public class NavigationTests
    {
        private readonly AppFixture app;

        public NavigationTests(AppFixture app)
        {
            this.app = app;
        }

        private static Frame Frame
        {
            // Looked up by name on every read, so it always reflects the current root visual's
            // ContentFrame.
            get { return (Frame)((FrameworkElement)Application.Current.RootVisual).FindName("ContentFrame"); }
        }

        [Fact]
        public void StartOpensTheLandingPivotWithItsTabsAndTheGamertag()
        {
            var topBar = (AppLandingTopMasterPageBar)((FrameworkElement)Application.Current.RootVisual).FindName("TopBar");
            // Waits up to 20 seconds for both the landing page and the owner's gamertag, since
            // start-up fills them in only as the dispatcher runs.
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is VodLandingPageView && topBar.GamerTag0 == "Player1", TimeSpan.FromSeconds(20)));
            var landing = (VodLandingPageView)Frame.Content;
            Assert.Equal(new[] { "Search", "Featured", "Shows", "JustAdded", "Watchlist", "Settings" }, landing.PivotControl.Items.Cast<PivotItem>().Select(i => i.Name));
            Assert.Equal("Watchlist", Localization.GetByLocalizationKey("watchlist"));
            Assert.Equal("Sign in", Localization.GetByLocalizationKey("SignInTitle"));

            // Its BackAction is Disable: B leaves nothing.
            Frame.RaiseGamePadButtonDown(GamePadButton.B);
            // Runs the queued work, so any navigation caused by B would already have happened
            // before the check.
            Dispatcher.Current.RunPending();
            Assert.Same(landing, Frame.Content);
        }

        [Fact]
        public void StartAfterTheOwnerSignedOutOpensTheLandingPivotOnceTheStoredWatchlistHasLoaded()
        {
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is VodLandingPageView, TimeSpan.FromSeconds(20)));
            var repository = IoC.Get<IAlnebexBookmarkDataRepository>();
            var episode = AppFixture.Episode("tp-1101");
            repository.AddBookmark(episode);
            var owner = IoC.Get<ISignedInGamersProvider>().ApplicationOwnerUser;
            // Waits until title storage holds exactly this one bookmark, so the reload after
            // sign-out has something to read.
            Assert.True(SpinWait.SpinUntil(() => AppFixture.StoredUserModel().ProgramBookmarks.Count == 1, TimeSpan.FromSeconds(20)));

            // The user data is dropped with the profile and read back from title storage by the start,
            // before it opens the first page.
            int? storedAtFirstPage = null;
            Messenger.Default.Register<NavigateToMessage>(this, m =>
            {
                AlnebexUserModel model = ((IUserModelDataRepository)repository).ApplicationOwnerUserModel;
                // The ?? keeps only the count seen at the first navigation, and a missing model
                // counts as 0. A value of 1 shows the model was read back before the first page
                // opened.
                storedAtFirstPage = storedAtFirstPage ?? (model == null ? 0 : model.ProgramBookmarks.Count);
            });
            Messenger.Default.Send(new XboxLiveUserSignedOutMessage(owner.Gamertag));
            app.App.Start();
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is VodLandingPageView, TimeSpan.FromSeconds(20)));
            Messenger.Default.Unregister<NavigateToMessage>(this);
            Assert.Equal(1, storedAtFirstPage);
            // Lets the watchlist finish loading before its state and items are read.
            Dispatcher.Current.RunPending();
            var watchlist = (AEWatchlistViewModel)((CoreView)((FrameworkElement)Frame.Content).FindName("AEWatchlist")).ViewModel;
            Assert.Equal("WatchlistState", watchlist.CurrentVisualStateName);
            Assert.Equal(new[] { "Pilot" }, watchlist.ProgramItemViewModels.Cast<AlnebexItemViewModel>().Select(i => i.Title));
            // Removing the bookmark leaves storage as the test found it.
            repository.RemoveBookmark(episode);
        }

        [Fact]
        public void AWatchlistAddAfterTheOwnerSignedOutIsDroppedAndTheStartLoadsTheOwnerAgain()
        {
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is VodLandingPageView, TimeSpan.FromSeconds(20)));
            var repository = IoC.Get<IAlnebexBookmarkDataRepository>();
            var episode = AppFixture.Episode("tp-1102");
            var owner = IoC.Get<ISignedInGamersProvider>().ApplicationOwnerUser;

            Messenger.Default.Send(new XboxLiveUserSignedOutMessage(owner.Gamertag));
            // Record.Exception catches any throw, so the test can require that the add is dropped
            // quietly rather than failing.
            var error = Record.Exception(() => repository.AddBookmark(episode));
            bool bookmarked = repository.IsBookmarked(episode);
            bool reopened = false;
            // The flag is only set by navigation after this point, so the wait cannot pass on the
            // landing page still shown from before the sign-out.
            Messenger.Default.Register<NavigateToMessage>(this, m => reopened = true);
            app.App.Start();
            Assert.True(Dispatcher.Current.RunUntil(() => reopened && Frame.Content is VodLandingPageView, TimeSpan.FromSeconds(20)));
            Messenger.Default.Unregister<NavigateToMessage>(this);

            Assert.Null(error);
            Assert.False(bookmarked);
            // After the start, the owner's user model is present again.
            Assert.NotNull(((IUserModelDataRepository)repository).ApplicationOwnerUserModel);
        }
    }
}
