/*
 * Tests the feed calls of the shared AlnebexService against the feed server that the App fixture
 * runs, after the App has loaded its configuration and providers. Each call's success and error
 * callbacks go through AppFixture.Call, and the test asserts on the value it returns. Two tests
 * instead wire the callbacks to TaskCompletionSources or a counter, to see how often they fire.
 * Feed addresses come from IServerSettings in the IoC container, with filters added as query
 * parameters, so the counts and ids asserted are those of the server's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALTEVEL.Xbox.Services;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using SeldaRel;
using SeldaRel.Models;
using SeldaRel.Services;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The feeds, read by AlnebexService from the stand-in feed server once the App has loaded the
    /// configuration.
    /// </summary>
    [Collection("App")]
    public class AlnebexServiceTests
    {
        readonly AppFixture app;
        /// <summary>
        /// One instance for the whole collection, so data cached by one test can be seen by the
        /// next; the overlapping-request test clears it first.
        /// </summary>
        readonly AlnebexService service = AlnebexService.Instance;

        public AlnebexServiceTests(AppFixture app)
        {
            this.app = app;
        }

        string TitleFeed(string kind, string showName)
        {
            // Builds the feed address for one show: TitleFeedUrl, then the kind and "/ae", then
            // the URL-encoded show_name and deviceId. Encoding keeps a name with spaces or "&" as
            // one parameter. The query already has its "?", so callers append further filters
            // starting with "&".
            return IoC.Get<IServerSettings>().TitleFeedUrl + kind + "/ae?show_name=" + HttpUtility.UrlEncode(showName) + "&deviceId=xbox";
        }

        [Fact]
        public void StartLoadsTheConfigurationAndProvidersThenOpensTheLandingPage()
        {
            var settings = (AEServerSettings)IoC.Get<IServerSettings>();

            // The first navigation the App made after start must be to the configured landing
            // page.
            Assert.Equal(Microsoft.Xbox.Samples.Video.Settings.CurrentConfiguration.LandingPage, app.FirstNavigation.PageUri);
            // The title feed lives under the fixture server's base URL, so every feed call in
            // these tests reaches that server.
            Assert.Equal(app.Server.BaseUrl + "title/", settings.TitleFeedUrl);
            // Keys are sorted so the check does not depend on dictionary order.
            Assert.Equal(new[] { "ProviderA", "ProviderB", "ProviderC" }, settings.MvpdDataList.Keys.OrderBy(k => k));
            Assert.Equal(4, settings.PaginationSize);
        }

        [Fact]
        public void FeaturedShowsAndProvidersAreRead()
        {
            var featured = AppFixture.Call<IList<FeaturedData>>((ok, err) => service.GetFeaturedItems(ok, err));
            var shows = AppFixture.Call<IList<ShowData>>((ok, err) => service.GetShows(ok, err));
            var providers = AppFixture.Call<IList<MvpdData>>((ok, err) => service.GetMvpdList(ok, err));

            // Order matters here: link types are compared in feed order, and featured[1] is the
            // episode whose LinkRef follows.
            Assert.Equal(new[] { VideoType.Show, VideoType.Episode, VideoType.Show, VideoType.Episode, VideoType.Clip, VideoType.Show }, featured.Select(f => f.LinkType));
            Assert.Equal("TID-1201", featured[1].LinkRef);
            Assert.Equal(9, shows.Count(s => s.Network == "A & E"));
            Assert.Contains(shows, s => s.ShowID == "Dust & Gold");
            Assert.Equal(3, providers.Count);
        }

        [Fact]
        public void EpisodesOfAShowBySeasonFreeOnlyAndRange()
        {
            string episodes = TitleFeed("episode", "Harbor Watch");

            var all = AppFixture.Call<IList<VideoData>>((ok, err) => service.GetEpisodesForShow(episodes, ok, err));
            var seasonOne = AppFixture.Call<IList<VideoData>>((ok, err) => service.GetEpisodesForShow(episodes + "&filter_by=season&filter_value=1", ok, err));
            var free = AppFixture.Call<IList<VideoData>>((ok, err) => service.GetEpisodesForShow(episodes + "&is_behind_wall=false", ok, err));
            // range=2-3 picks the second and third episodes, so with five episodes it must equal
            // the items at indexes 1 and 2, which is all.Skip(1).Take(2).
            var range = AppFixture.Call<IList<VideoData>>((ok, err) => service.GetEpisodesForShow(episodes + "&range=2-3", ok, err));
            var total = AppFixture.Call<int>((ok, err) => service.GetTitleFeedTotalNumber(episodes + "&is_behind_wall=false", ok, err));
            var seasons = AppFixture.Call<IList<string>>((ok, err) => service.GetEpisodeSeasonsForShow(episodes + "&get_season", ok, err));
            var clips = AppFixture.Call<IList<VideoData>>((ok, err) => service.GetClipsForShow(TitleFeed("clip", "Harbor Watch"), ok, err));

            Assert.Equal(5, all.Count);
            Assert.All(all, v => Assert.Equal(VideoType.Episode, v.VideoType));
            Assert.Equal(new[] { 1, 2, 3 }, seasonOne.Select(v => v.EpisodeNumber));
            Assert.All(seasonOne, v => Assert.Equal(1, v.SeasonNumber));
            Assert.Equal(new[] { "tp-1101", "tp-1102", "tp-1201" }, free.Select(v => v.ThePlatformId));
            Assert.Equal(all.Skip(1).Take(2).Select(v => v.ThePlatformId), range.Select(v => v.ThePlatformId));
            // The total asked with is_behind_wall=false counts the same three free episodes that
            // the free list returns.
            Assert.Equal(3, total);
            Assert.Equal(new[] { "1", "2" }, seasons);
            Assert.All(clips, v => Assert.Equal(VideoType.Clip, v.VideoType));
        }

        [Fact]
        public void EpisodesAndTheirTotalAskedTogetherBothAnswer()
        {
            // A season's episodes and its total, as the show page and its paged view all ask them.
            string seasonTwo = TitleFeed("episode", "Harbor Watch") + "&filter_by=season&filter_value=2";
            var episodes = new TaskCompletionSource<IList<VideoData>>();
            var total = new TaskCompletionSource<int>();
            // Clearing the shared cache means neither answer below can come from what earlier
            // tests loaded.
            AlnebexService.ClearCachedData();

            // Both requests start before either is awaited, so they are in flight together.
            // TrySetResult and TrySetException keep a repeated callback from throwing.
            service.GetEpisodesForShow(seasonTwo, v => episodes.TrySetResult(v), e => episodes.TrySetException(e));
            service.GetTitleFeedTotalNumber(seasonTwo, n => total.TrySetResult(n), e => total.TrySetException(e));

            // Season two has two episodes, and the total asked at the same time must agree with
            // that.
            Assert.Equal(2, AppFixture.Wait(episodes.Task).Count);
            Assert.Equal(2, AppFixture.Wait(total.Task));
        }

        [Fact]
        public void SearchFindsShowsEpisodesAndClipsByFilter()
        {
            // The same query and paging arguments (0 and 20) each time; only the filter changes.
            Func<EFilterType, SearchDataList<SearchData>> search = filter =>
                AppFixture.Call<SearchDataList<SearchData>>((ok, err) => service.GetSearchItems("harbor watch", 0, 20, filter, ok, err));

            var all = search(EFilterType.All);
            var shows = search(EFilterType.Shows);
            var episodes = search(EFilterType.Episodes);
            var clips = search(EFilterType.Clips);

            // Under All, every hit fits in this page, so the listed count equals the reported
            // total.
            Assert.Equal(all.MaxSearchResults, all.SearchList.Count);
            Assert.Equal(new[] { VideoType.Show }, shows.SearchList.Select(s => s.VideoType));
            Assert.Equal(5, episodes.SearchList.Count);
            Assert.All(episodes.SearchList, s => Assert.Equal(VideoType.Episode, s.VideoType));
            Assert.Equal(2, clips.SearchList.Count);
            Assert.All(clips.SearchList, s => Assert.Equal(VideoType.Clip, s.VideoType));
            // The totals of the three filters must add up to the All total, so no hit is counted
            // under two kinds.
            Assert.Equal(all.MaxSearchResults, shows.MaxSearchResults + episodes.MaxSearchResults + clips.MaxSearchResults);
        }

        [Fact]
        public void TextFileIsReadWhole()
        {
            string terms = IoC.Get<IServerSettings>().TermsBody;

            string text = AppFixture.Call<string>((ok, err) => service.GetTextFileContent(terms, ok, err));

            // The text must equal data/terms.txt in the test output folder exactly, so nothing may
            // be cut or changed on the way.
            Assert.Equal(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "data", "terms.txt")), text);
        }

        [Fact]
        public void UnknownTitleReachesTheErrorCallbackOnce()
        {
            // TID-0000 names no title in the feed data.
            string url = IoC.Get<IServerSettings>().TitleFeedUrl + "episode/ae?title_id=TID-0000&deviceId=xbox";
            int errors = 0;

            service.GetVideoData(url, v => { }, e => Interlocked.Increment(ref errors));

            // A fixed sleep rather than waiting for the first error, so a second error callback
            // arriving within 1.5 seconds is also counted.
            Thread.Sleep(1500);
            Assert.Equal(1, errors);
        }
    }
}
