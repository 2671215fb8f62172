/*
 * Exercises the app's registered services end to end: each test resolves a service from the IoC
 * container, drives its callback-style API through AppFixture.Call or a TaskCompletionSource, and
 * asserts on the models or results handed to the callbacks. All tests share the App collection
 * fixture, so bookmarks, search history, sign-in state and messenger registrations carry over
 * between them. For that reason, tests that register on Messenger.Default unregister afterwards,
 * and tests that change environment or sign-in state restore it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ALTEVEL.Xbox.Services;
using AdobePassClientless;
using com.omniture;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using SeldaRel;
using Xunit;
using ZalsaTia.Helpers;
using ZalsaTia.Models;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Services.Messages;
using ZalsaTia.Services.Models.User;

namespace Tests
{
    /// <summary>
    /// The services of 005 and 006 as the App registers and starts them, against the stand-in feed
    /// server and the console stand-ins.
    /// </summary>
    [Collection("App")]
    public class ServicesTests
    {
        readonly AppFixture app;
        /// <summary>
        /// Resolved once per test, because xUnit builds a new instance of the class for every test
        /// it runs.
        /// </summary>
        readonly IAlnebexMediaDataProvider catalog = IoC.Get<IAlnebexMediaDataProvider>();

        public ServicesTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Turns a success/error callback pair into a synchronous list: AppFixture.Call hands ok
        /// and err to the call and returns the MediaModelCollection passed to ok. Only MediaModels
        /// is kept, so a test that needs MaxSize uses AppFixture.Call directly.
        /// </summary>
        static List<MediaContentModel> Models(Action<Action<MediaModelCollection>, Action<Exception>> call)
        {
            return AppFixture.Call<MediaModelCollection>(call).MediaModels;
        }

        [Fact]
        public void CatalogGivesShowsEpisodesBySeasonFreeAndPagedAndAnEpisodesList()
        {
            var shows = Models((ok, err) => catalog.GetShowsForNetwork("A & E", 10, ok, err));
            // Season 1 filter with start 0 and size 2: the page holds the first two season-one
            // episodes, tp-1101 and tp-1102, while MaxSize reports all 3 in that season.
            var seasonOne = new LoadOptions { Filter = new LabelValueItem("Filter", EFilterType.Season, 1) };
            var page = AppFixture.Call<MediaModelCollection>((ok, err) => catalog.GetPagedEpisodesByShowName(0, 2, false, seasonOne, "Harbor Watch", ok, err));
            // Passing true as the third argument asks for free episodes only, which is why every
            // result must have IsBehindWall false.
            var free = Models((ok, err) => catalog.GetPagedEpisodesByShowName(0, 10, true, null, "Harbor Watch", ok, err));
            var episode = AppFixture.Episode("tp-1202");
            // Given tp-1202, the list holds the episodes of its season, tp-1201 and tp-1202.
            var sameSeason = Models((ok, err) => catalog.GetVideoListForProgram(episode, ok, err));

            Assert.Equal(9, shows.Count);
            Assert.All(shows, s => Assert.IsType<AlnebexShowModel>(s));
            Assert.Equal(3, page.MaxSize);
            // MediaModels is typed by the base MediaContentModel, so Cast is needed to read
            // PlatformId.
            Assert.Equal(new[] { "tp-1101", "tp-1102" }, page.MediaModels.Cast<AlnebexVideoModel>().Select(v => v.PlatformId));
            Assert.All(free.Cast<AlnebexVideoModel>(), v => Assert.False(v.IsBehindWall));
            Assert.Equal(new[] { "tp-1201", "tp-1202" }, sameSeason.Cast<AlnebexVideoModel>().Select(v => v.PlatformId));
        }

        /// <summary>
        /// The catalog with its show feeds at a path the feed server does not serve.
        /// </summary>
        class MissingShowFeeds : AEMediaDataProvider
        {
            /// <summary>
            /// Replace changes only the path segment, so host and query stay the same and only the
            /// served path differs.
            /// </summary>
            public override string GetEpisodeFeedUrl(string showName) { return base.GetEpisodeFeedUrl(showName).Replace("/title/", "/missing/"); }

            public override string GetClipFeedUrl(string showName) { return base.GetClipFeedUrl(showName).Replace("/title/", "/missing/"); }
        }

        /// <summary>
        /// The source completes true when the error callback fires and false on success.
        /// TrySetResult lets whichever callback comes first decide, and ignores any later one.
        /// </summary>
        static bool Fails(Action<Action<MediaModelCollection>, Action<Exception>> call)
        {
            var failed = new TaskCompletionSource<bool>();
            call(m => failed.TrySetResult(false), e => failed.TrySetResult(true));
            return AppFixture.Wait(failed.Task);
        }

        [Fact]
        public void CatalogFeedThatFailsReachesTheErrorCallback()
        {
            var missing = new MissingShowFeeds();
            // A direct feed URL under the unserved path, for the overloads that take a feed URL
            // rather than a show name.
            string nowhere = app.Server.BaseUrl + "missing/episode/ae?show_name=Harbor+Watch";

            // Each lookup through the overridden feed URLs must end in the error callback rather
            // than a success with an empty list.
            Assert.True(Fails((ok, err) => missing.GetVideoListForProgram(AppFixture.Episode("tp-1202"), ok, err)));
            Assert.True(Fails((ok, err) => missing.GetVideoListForProgram(AppFixture.Episode("tp-1191"), ok, err)));
            Assert.True(Fails((ok, err) => catalog.GetPagedEpisodesForShow(0, 2, false, null, nowhere, ok, err)));
            Assert.True(Fails((ok, err) => catalog.GetPagedClipsForShow(0, 2, null, nowhere, ok, err)));
        }

        [Fact]
        public void SearchAndDeepLinksGiveModels()
        {
            // EFilterType.All mixes kinds in one result: one show and seven episodes are expected.
            var found = Models((ok, err) => catalog.GetSearchItems("harbor watch", 0, 20, EFilterType.All, ok, err));
            var show = AppFixture.Call<MediaContentModel>((ok, err) => IoC.Get<IProgramDataProvider>().GetDeepLinkedProgram("Harbor Watch", "Show", ok, err));
            var unknown = new TaskCompletionSource<bool>();
            // This is the reverse of Fails: success gives true and error gives false. Waiting for
            // false therefore means the unknown id reached the error callback.
            IoC.Get<IProgramDataProvider>().GetDeepLinkedProgram("tp-0000", "Video", m => unknown.TrySetResult(true), e => unknown.TrySetResult(false));

            Assert.Single(found.OfType<AlnebexShowModel>());
            Assert.Equal(7, found.OfType<AlnebexVideoModel>().Count());
            Assert.Equal("Harbor Watch", show.Title);
            Assert.Equal("tp-1101", AppFixture.Episode("tp-1101").PlatformId);
            Assert.False(AppFixture.Wait(unknown.Task));
        }

        [Fact]
        public void BookmarksHistoryAndProgressAreKeptAndSavedToTitleStorage()
        {
            var bookmarks = IoC.Get<IAlnebexBookmarkDataRepository>();
            var progress = IoC.Get<IAlnebexPlaybackProgressRepository>();
            var episode = AppFixture.Episode("tp-2101");
            var other = AppFixture.Episode("tp-2102");

            // Sequence: both episodes are bookmarked, the other one is removed, then it is added
            // to history. As a result, only the episode stays bookmarked and only the other one is
            // in history.
            bookmarks.AddBookmark(episode);
            bookmarks.AddBookmark(other);
            bookmarks.RemoveBookmark(other);
            bookmarks.AddHistoryBookmark(other);
            // Half the duration in ticks, checked below as a percentage of 0.5 to two decimals.
            progress.SetProgress(episode, TimeSpan.FromTicks(episode.Duration.Ticks / 2));
            var listed = AppFixture.Call<List<MediaContentModel>>((ok, err) => bookmarks.GetBookmarkedContentForAppOwner(ok));
            var history = AppFixture.Call<List<MediaContentModel>>((ok, err) => bookmarks.GetHistoryBookmarkedContentForAppOwner(ok));

            Assert.True(bookmarks.IsBookmarked(episode));
            Assert.False(bookmarks.IsBookmarked(other));
            Assert.Equal(new[] { episode.Id }, listed.Select(b => b.Id));
            // A player left by another test may still add its episode to the history.
            Assert.Contains(history, b => b.Id == other.Id);
            Assert.DoesNotContain(history, b => b.Id == episode.Id);
            Assert.Equal(0.5, progress.GetProgressPercentage(episode), 2);
            // Marking the episode completed resets its stored progress to zero.
            progress.SetCompleted(episode);
            Assert.Equal(TimeSpan.Zero, progress.GetProgress(episode));

            // Signing in again loads the profile's saved model back from title storage.
            var owner = IoC.Get<ISignedInGamersProvider>().ApplicationOwnerUser;
            var loaded = new TaskCompletionSource<bool>();
            // Registered before the authenticated message is sent, so the load message cannot be
            // missed.
            Messenger.Default.Register<UserModelLoadedMessage>(this, m => loaded.TrySetResult(true));
            // Polls the stored copy for up to 20 seconds until it matches the in-memory state.
            // These are: episode bookmarked, other not bookmarked, and other in history.
            Assert.True(System.Threading.SpinWait.SpinUntil(() =>
            {
                AlnebexUserModel stored = AppFixture.StoredUserModel();
                return stored.ProgramBookmarks.Any(b => b.Id == episode.Id) && stored.ProgramBookmarks.All(b => b.Id != other.Id) && stored.HistoryBookmarks.Any(b => b.Id == other.Id);
            }, TimeSpan.FromSeconds(20)));
            // Re-announces the owner with the gamertag, player index and Xuid taken from the
            // provider, which makes the repository load the saved model again.
            Messenger.Default.Send(new UserAuthenticatedMessage { AppToken = "", GamerTag = owner.Gamertag, PlayerIndex = owner.PlayerIndex, XboxLiveId = owner.Xuid });
            AppFixture.Wait(loaded.Task);
            // Unregistering keeps later tests' loads from reaching this test's handler.
            Messenger.Default.Unregister<UserModelLoadedMessage>(this);
            var reloaded = IoC.Get<IUserModelDataRepository>().ApplicationOwnerUserModel;

            Assert.Contains(reloaded.ProgramBookmarks, b => b.Id == episode.Id);
            Assert.Contains(reloaded.HistoryBookmarks, b => b.Id == other.Id);
        }

        [Fact]
        public void SavingTheUserModelToTitleStorageAnswersWithTheSavedModel()
        {
            var owner = IoC.Get<ISignedInGamersProvider>().ApplicationOwnerUser;
            var model = IoC.Get<IUserModelDataRepository>().ApplicationOwnerUserModel;

            var saved = AppFixture.Call<AlnebexUserModel>((ok, err) => new AEUserModelService().SaveUserModel(owner, model, ok));

            // The callback must get back the very instance it was given, not a copy.
            Assert.Same(model, saved);
        }

        [Fact]
        public void APagedListSavedBackUnderItsKeyKeepsItsItems()
        {
            var pagedLists = IoC.Get<IPagedListDataService>();
            // A fresh object is used as the key, so it compares by reference and cannot collide
            // with lists kept by the app.
            var key = new object();
            var episode = AppFixture.Episode("tp-1101");
            pagedLists.SavePagedListData(key, new PagedListDataItem { pagedListDataItems = new List<MediaContentModel> { episode } });

            var data = pagedLists.RetrievePagedListData(key);
            // The list is changed and saved back under the same key; its items must survive that
            // round trip.
            data.indexSelected = 1;
            pagedLists.SavePagedListData(key, data);
            var kept = (List<MediaContentModel>)pagedLists.RetrievePagedListData(key).pagedListDataItems;
            // Removing the key leaves the service as the test found it.
            pagedLists.RemovePagedListData(key);

            Assert.Equal(new[] { episode }, kept);
        }

        [Fact]
        public void SearchHistoryIsAddedListedAndClearedWithItsMessage()
        {
            var searches = IoC.Get<IAlnebexSearchHistoryDataRepository>();
            var cleared = new TaskCompletionSource<bool>();
            Messenger.Default.Register<SearchHistoryClearedMessage>(this, m => cleared.TrySetResult(true));

            searches.AddSearchHistory("harbor");
            searches.AddSearchHistory("gold");
            // ToList takes a snapshot, so the later ClearSearchHistory cannot change the list
            // asserted on.
            var listed = AppFixture.Call<List<string>>((ok, err) => searches.GetSearchHistory(l => ok(l.ToList())));
            searches.ClearSearchHistory();
            var after = AppFixture.Call<List<string>>((ok, err) => searches.GetSearchHistory(ok));
            Messenger.Default.Unregister<SearchHistoryClearedMessage>(this);

            Assert.Contains("harbor", listed);
            Assert.Contains("gold", listed);
            // Clearing must also have sent SearchHistoryClearedMessage.
            Assert.True(AppFixture.Wait(cleared.Task));
            Assert.Empty(after);
        }

        [Fact]
        public void ParentalDecisionsFollowTheConsoleRatingLimit()
        {
            var parental = IoC.Get<IParentalControlService>();
            var withinLimit = AppFixture.Episode("tp-1101");   // TV-PG
            var overLimit = AppFixture.Episode("tp-1103");     // TV-14

            // By default, an over-limit rating asks for the PIN instead of blocking.
            Assert.Equal(ContentRatingFilterType.Allow, parental.CheckContentAccessibility(withinLimit));
            Assert.Equal(ContentRatingFilterType.PromptForPin, parental.CheckContentAccessibility(overLimit));
            // With the variable set to "false", the same over-limit episode is blocked and
            // FilterRestricted drops it.
            Environment.SetEnvironmentVariable("XBOX_PARENTAL_PASSCODE", "false");
            try
            {
                Assert.Equal(ContentRatingFilterType.Block, parental.CheckContentAccessibility(overLimit));
                Assert.DoesNotContain(overLimit, parental.FilterRestricted(new MediaContentModel[] { withinLimit, overLimit }));
            }
            finally
            {
                // Setting the variable to null deletes it, so later tests see the default decision
                // again.
                Environment.SetEnvironmentVariable("XBOX_PARENTAL_PASSCODE", null);
            }
        }

        [Fact]
        public void TvProviderSignInRefusesUntilTheAccountIsSignedInThenGrantsTokensUntilSignOut()
        {
            var provider = IoC.Get<IAuthenticationProvider>();
            var authorization = IoC.Get<IAuthenticationService>();
            // Wraps the association call, whose status tells whether the TV provider sign-in is
            // missing, refused or accepted.
            Func<AuthorizationResults> associate = () => AppFixture.Call<AuthorizationResults>((ok, err) => authorization.AssociateActiveUser(string.Empty, string.Empty, ok));
            // A success passes on only the token. A failure calls err with null, and in the
            // refused states the helper is expected to return null.
            Func<string> shortMediaToken = () => AppFixture.Call<string>((ok, err) => authorization.GetShortMediaToken("ae", "TV-PG", ContentRatingType.USA, false, (token, results) => ok(token), () => err(null)));

            // A registration code must be issued even before any provider sign-in.
            var registration = AppFixture.Call<RegistrationModel>((ok, err) => authorization.AssociateUserRegistration(ok));
            Assert.False(string.IsNullOrEmpty(registration.RegistrationCode));
            Assert.Equal(AuthorizationResultsStatus.NotAuthenticated, associate().Status);
            Assert.Null(shortMediaToken());

            // Signed in with a provider whose package holds none of the app's networks: refused.
            AccessEnabler.Instance.SignInForTest("ProviderA", "LIFETIME");
            try
            {
                Assert.Equal(AuthorizationResultsStatus.NotAuthorized, associate().Status);
                // Signing in again with a package that includes AE turns the refusal into Success
                // and lets a token be issued.
                AccessEnabler.Instance.SignInForTest("ProviderA", "AE", "HIS");
                Assert.Equal(AuthorizationResultsStatus.Success, associate().Status);
                Assert.False(string.IsNullOrEmpty(shortMediaToken()));
                // Signing out through the provider must stop tokens at once.
                AppFixture.Call<bool>((ok, err) => provider.SignOut(() => ok(true), err));
                Assert.Null(shortMediaToken());
            }
            finally
            {
                // Logging out and associating again returns the authorization service to the
                // signed-out state for later tests.
                AppFixture.Call<bool>((ok, err) => AccessEnabler.Instance.Logout(() => ok(true), err));
                associate();
            }
        }

        [Fact]
        public void SignedStreamUrlCarriesExpiryHmacAndKey()
        {
            var settings = IoC.Get<IServerSettings>();
            const string url = "http://127.0.0.1/media/tp-1101.m3u8";

            // Signature layout checked below: byte 0 is zero, bytes 1 to 4 hold a big-endian Unix
            // expiry, and bytes 5 to 24 hold the 20-byte HMAC-SHA1. That HMAC covers the first
            // five bytes followed by the UTF-8 URL. The remaining bytes are the UTF-8 secret key.
            byte[] signature = Convert.FromHexString(AlnebexVideoRequestHelper.GenerateSignSignature(url));

            // Big-endian assembly: bytes 00 00 01 00 in positions 1 to 4 give 256.
            long expires = (signature[1] << 24) | (signature[2] << 16) | (signature[3] << 8) | signature[4];
            Assert.Equal(0, signature[0]);
            // The expiry is about 600 seconds after now, with a few seconds of slack for the time
            // between signing and checking.
            Assert.InRange(expires - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 595, 601);
            var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(settings.VideoRequest_SecretValue));
            Assert.Equal(hmac.ComputeHash(signature.Take(5).Concat(Encoding.UTF8.GetBytes(url)).ToArray()), signature.Skip(5).Take(20));
            Assert.Equal(settings.VideoRequest_SecretKey, Encoding.UTF8.GetString(signature, 25, signature.Length - 25));
        }

        [Fact]
        public void AnalyticsMessageBecomesItsHit()
        {
            // Clearing first makes the last recorded hit the one caused by this message.
            AppMeasurement.ClearHits();

            // Messenger.Default.Send delivers synchronously, so the hit is recorded before the
            // next line reads it.
            Messenger.Default.Send(new AnalyticsSearchRequestMessage { Query = "gold" });

            var hit = AppMeasurement.Hits.Last();
            Assert.Equal("event7", hit.Events);
            Assert.Equal("gold", hit.ContextData["xbox.internalsearchterm"]);
        }
    }
}
