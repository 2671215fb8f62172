/*
 * Plays episodes through the app's player page and checks what playback requests and records:
 * saved progress, the signed stream address, captions, chapters and ad positions, completion,
 * provider sign-in and parental pass-code prompts. Each test opens the landing page first and the
 * player page over it, then pumps the UI dispatcher with RunUntil until the player reports Playing
 * or the expected page or message appears. Messages are sent from a pool thread while the test
 * thread waits, and the dispatcher is pumped afterwards. The fixture's server logs every request
 * into a queue that the tests search for the stream and caption addresses.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AdobePassClientless;
using Alnebex.Video.PlayerUI.Player;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.SilverlightMediaFramework.Core;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using AppPages = Microsoft.Xbox.Samples.Video.Services.Messages.Pages;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using ZalsaTia.Models;
using ZalsaTia.Models.Video;

namespace Tests
{
    /// <summary>
    /// The play job: the player page opened as the episode page opens it, playing from the stand-in
    /// feed server on the UI dispatcher.
    /// </summary>
    [Collection("App")]
    public class PlayerTests
    {
        readonly AppFixture app;
        /// <summary>
        /// A concurrent queue, so the server's log callback may add to it from any thread.
        /// </summary>
        readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

        public PlayerTests(AppFixture app)
        {
            this.app = app;
            // Each test's instance replaces the server's Log, so the queue holds only requests
            // made since that instance was built.
            app.Server.Log = requests.Enqueue;
        }

        static Frame Frame
        {
            get { return (Frame)((FrameworkElement)Application.Current.RootVisual).FindName("ContentFrame"); }
        }

        static SMFPlayer Player
        {
            // FindName gives null when the current page has no element named Player.
            get { return (SMFPlayer)((FrameworkElement)Frame.Content).FindName("Player"); }
        }

        static void Send<T>(T message)
        {
            // The message is sent on a pool thread and the caller blocks until the send returns.
            Task.Run(() => Messenger.Default.Send(message)).Wait();
        }

        /// <summary>
        /// Opens the player page over the landing page, so that leaving it goes back there; the
        /// episode's list is the episode alone unless one is given.
        /// </summary>
        static void Open(AlnebexVideoModel episode, params MediaContentModel[] list)
        {
            Send(new NavigateToMessage(AppPages.VodLandingPage));
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ALTEVEL.Xbox.UI.VodLandingPage.VodLandingPageView, TimeSpan.FromSeconds(20)));
            // The player page gets the episode as the current item and, unless a list is given, a
            // list of the episode alone.
            Send(new NavigateToMessage(AppPages.PlayerPage, new AlnebexMediaContentCollectionModel { CurrentMediaContentModel = episode, MediaContentModels = new System.Collections.Generic.List<MediaContentModel>(list.Length > 0 ? list : new MediaContentModel[] { episode }) }));
        }

        static PlaylistItem PlayUntilPlaying(AlnebexVideoModel episode, params MediaContentModel[] list)
        {
            Open(episode, list);
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is PlayerView && Player.PlayState == MediaPluginState.Playing, TimeSpan.FromSeconds(20)));
            // The first playlist item carries the start position, stream address, chapters and
            // markers the tests check.
            return Player.Playlist[0];
        }

        static void Leave()
        {
            Send(new NavigateBackMessage());
            // Waits until the frame shows any page other than the player.
            Assert.True(Dispatcher.Current.RunUntil(() => !(Frame.Content is PlayerView), TimeSpan.FromSeconds(20)));
        }

        /// <summary>
        /// Runs the UI dispatcher until a matching message is sent.
        /// </summary>
        static void Await<T>(Func<T, bool> match, Action start) where T : MessageBase
        {
            // The handler is registered before start runs, so a message sent during start is not
            // missed; TrySetResult keeps the first match and ignores later ones.
            var sent = new TaskCompletionSource<T>();
            var receiver = new object();
            Messenger.Default.Register<T>(receiver, m => { if (match(m)) sent.TrySetResult(m); });
            start();
            Assert.True(Dispatcher.Current.RunUntil(() => sent.Task.IsCompleted, TimeSpan.FromSeconds(30)));
            // The receiver is unregistered only after the match, so messages keep being checked
            // during the whole wait.
            Messenger.Default.Unregister<T>(receiver);
        }

        [Fact]
        public void FreeEpisodePlaysFromItsSavedProgressWithChaptersAdsAndCaptionsAndSavesProgressOnLeaving()
        {
            var progress = IoC.Get<IPlaybackProgressDataRepository>();
            var episode = AppFixture.Episode("tp-1101");
            // Saved progress of 5 seconds must become the playlist item's start position.
            progress.SetProgress(episode, TimeSpan.FromSeconds(5));

            var item = PlayUntilPlaying(episode);

            Assert.Equal(TimeSpan.FromSeconds(5), item.StartPosition);
            // The stream address must carry a signature in its query.
            Assert.Contains("sig=", item.MediaSource.Query);
            Assert.Contains(requests, r => r.Contains("/media/tp-1101.m3u8") && r.Contains("format=SMIL"));
            Assert.Contains(requests, r => r.Contains("/cc/tp-1101.dfxp"));
            // Chapters start at 6 and 11 seconds; with the opening part that makes three chapters,
            // each with a begin and an end marker.
            Assert.Equal(new[] { 6.0, 11.0 }, item.Chapters.Select(c => c.Begin.TotalSeconds));
            Assert.Equal(new[] { "Chapter 1.begin", "Chapter 1.end", "Chapter 2.begin", "Chapter 2.end", "Chapter 3.begin", "Chapter 3.end" }, item.TimelineMarkers.Select(m => m.Id));
            // The ad address carries the episode id and one tpos entry for each chapter start.
            string adUrl = (string)item.CustomMetadata.First(m => m.Key == "Microsoft.Advertising.FreeWheelUrl").Value;
            Assert.Contains("caid=tp-1101", adUrl);
            Assert.Contains("tpos=6", adUrl);
            Assert.Contains("tpos=11", adUrl);

            // The ad at 6 s, past the preroll window, is placed in the chapter that began there.
            string adPod = null;
            // Registered with this test as receiver and unregistered once the ad start has been
            // seen.
            Messenger.Default.Register<ZalsaTia.Services.Messages.AnalyticsAdStartedMessage>(this, m => adPod = m.ChapterId);
            Assert.True(Dispatcher.Current.RunUntil(() => adPod != null, TimeSpan.FromSeconds(10)));
            Messenger.Default.Unregister<ZalsaTia.Services.Messages.AnalyticsAdStartedMessage>(this);
            Assert.Equal("Chapter 1", adPod);
            Leave();
            // Leaving the player saves progress past the 5 seconds it started from.
            Assert.True(progress.GetProgress(episode) > TimeSpan.FromSeconds(5));
        }

        [Fact]
        public void PlayingToTheEndRecordsTheEpisodeCompletedAndGoesToContentComplete()
        {
            var progress = IoC.Get<IPlaybackProgressDataRepository>();
            var episode = AppFixture.Episode("tp-1102");
            // Starting 2 seconds before the end lets playback reach the end quickly.
            progress.SetProgress(episode, episode.Duration - TimeSpan.FromSeconds(2));

            // Registering before playing catches the move to the content complete page that the
            // end of playback sends.
            Await<NavigateBackThenToMessage>(m => m.PageUri == AppPages.ContentCompletePage, () => PlayUntilPlaying(episode));
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ZalsaTia.UI.ContentCompleteHolder.ContentCompleteHolderView, TimeSpan.FromSeconds(20)));

            // Progress back at zero records the episode as completed.
            Assert.Equal(TimeSpan.Zero, progress.GetProgress(episode));

            // Content complete took the player's place: going back from it reaches the landing page.
            Send(new NavigateBackMessage());
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ALTEVEL.Xbox.UI.VodLandingPage.VodLandingPageView, TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void EpisodeBehindTheWallNeedsTheProviderSignInAndItsNetworkThenPlaysWithItsToken()
        {
            var episode = AppFixture.Episode("tp-1202");

            // Opening an episode behind the wall while signed out sends the app to the
            // registration page instead of playing.
            Await<NavigateToMessage>(m => m.PageUri == AppPages.AssociateUserPage, () => Open(episode));

            // The registration page checks the sign-in as it opens; it is left before signing in.
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ZalsaTia.UI.SignInAssociate.AssociateUserView, TimeSpan.FromSeconds(20)));
            Dispatcher.Current.Run(TimeSpan.FromSeconds(1));
            Send(new NavigateToMessage(AppPages.VodLandingPage));
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ALTEVEL.Xbox.UI.VodLandingPage.VodLandingPageView, TimeSpan.FromSeconds(20)));

            // Signed in with a provider whose package lacks the episode's network: not authorized.
            AccessEnabler.Instance.SignInForTest("ProviderA", "HIS");
            try
            {
                // Associating the active user again makes the app read the new sign-in before the
                // episode is opened.
                AppFixture.Call<AuthorizationResults>((ok, err) => IoC.Get<IAuthenticationService>().AssociateActiveUser(string.Empty, string.Empty, ok));
                // Without the episode's network the player is replaced by the information page.
                Await<NavigateBackThenToMessage>(m => m.PageUri == AppPages.InformationPage, () => Open(episode));

                // This package adds the episode's network, so the episode plays.
                AccessEnabler.Instance.SignInForTest("ProviderA", "AE", "HIS", "A & E");
                AppFixture.Call<AuthorizationResults>((ok, err) => IoC.Get<IAuthenticationService>().AssociateActiveUser(string.Empty, string.Empty, ok));
                var item = PlayUntilPlaying(episode);
                // Authorized playback puts the provider's token in the stream address.
                Assert.Contains("auth=", item.MediaSource.OriginalString);
                Leave();
            }
            finally
            {
                // Logging out and associating again leaves later tests signed out, whether or not
                // the assertions above passed.
                AppFixture.Call<bool>((ok, err) => AccessEnabler.Instance.Logout(() => ok(true), err));
                AppFixture.Call<AuthorizationResults>((ok, err) => IoC.Get<IAuthenticationService>().AssociateActiveUser(string.Empty, string.Empty, ok));
            }
        }

        [Fact]
        public void VideoTileWithDirectPlaybackPlaysTheVideo()
        {
            // The tile's view model is built for the episode, and direct playback makes its
            // command play the video rather than open its page.
            var tile = (ZalsaTia.UI.SharedItemViews.AlnebexItemViewModel)ZalsaTia.UI.SharedItemViews.SharedItemViewModelHelper.GetContentItemViewModel(AppFixture.Episode("tp-2101"));
            tile.IsDirectPlaybackEnabled = true;
            Send(new NavigateToMessage(AppPages.VodLandingPage));
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ALTEVEL.Xbox.UI.VodLandingPage.VodLandingPageView, TimeSpan.FromSeconds(20)));

            // The command runs on a pool thread like the messages sent by Send.
            Task.Run(() => tile.ItemCommand.Execute(null)).Wait();

            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is PlayerView && Player.PlayState == MediaPluginState.Playing, TimeSpan.FromSeconds(20)));
            Leave();
        }

        [Fact]
        public void StreamAddressWithoutAQueryPlaysWithItsSignatureInTheQuery()
        {
            // The episode's feed is fetched from the fixture's server and its HLS address stripped
            // of its query, so the app must add the signature to an address that has none.
            var feed = AppFixture.Wait(new System.Net.Http.HttpClient().GetStringAsync(app.Server.BaseUrl + "title/episode/ae?title_id=tp-1201"));
            var json = Newtonsoft.Json.Linq.JObject.Parse(feed)["Items"][0];
            json["playURL_HLS"] = ((string)json["playURL_HLS"]).Split('?')[0];
            var video = new SeldaRel.Models.VideoData();
            video.ReadFromJsonToken(json);

            var item = PlayUntilPlaying(new AlnebexVideoModel(video));

            Assert.Contains("sig=", item.MediaSource.Query);
            Leave();
        }

        [Fact]
        public void RefusingThePassCodeForTheNextEpisodeKeepsTheOneThatPlays()
        {
            var playing = AppFixture.Episode("tp-3102");
            var rated = AppFixture.Episode("tp-3101");
            // The list holds the rated episode and the playing one, with the playing one current.
            PlayUntilPlaying(playing, rated, playing);
            var model = (PlayerViewModel)((PlayerView)Frame.Content).ViewModel;
            Assert.True(Dispatcher.Current.RunUntil(() => model.IsNextVideoEnabled, TimeSpan.FromSeconds(20)));
            // The prompt count is read first so that only a prompt shown by this step counts.
            int asked = NuiGuide.PasscodePromptsShown;

            model.PlayNextVideoCommand.Execute(null);
            Assert.True(Dispatcher.Current.RunUntil(() => NuiGuide.PasscodePromptsShown > asked, TimeSpan.FromSeconds(20)));
            // One more second lets the unanswered prompt be handled before the player is checked.
            Dispatcher.Current.Run(TimeSpan.FromSeconds(1));

            // After the refusal the same episode is still current and playing, and the next video
            // stays enabled.
            Assert.Equal("tp-3102", model.Program.Id);
            Assert.True(model.IsNextVideoEnabled);
            Assert.Equal(MediaPluginState.Playing, Player.PlayState);
            Leave();
        }

        [Fact]
        public void EpisodeOverTheRatingLimitAsksForThePassCodeFirst()
        {
            // Opening an episode over the rating limit shows the pass-code prompt; without a pass
            // code the app returns to the landing page.
            int asked = NuiGuide.PasscodePromptsShown;

            Open(AppFixture.Episode("tp-1103"));

            Assert.True(Dispatcher.Current.RunUntil(() => NuiGuide.PasscodePromptsShown > asked, TimeSpan.FromSeconds(20)));
            Assert.True(Dispatcher.Current.RunUntil(() => Frame.Content is ALTEVEL.Xbox.UI.VodLandingPage.VodLandingPageView, TimeSpan.FromSeconds(20)));
        }
    }
}
