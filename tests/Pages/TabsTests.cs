/*
 * Drives the running app's UI on the dispatcher to check the landing page's tabs, the "view all"
 * list that a tab's more tile opens with its filter and sort selectors, a show's episode tabs,
 * search paging, the featured rotator's gamepad input and the parental blocking of tiles. Every
 * step waits on the content frame through Until, which pumps the dispatcher until a condition
 * holds or fails the test after 20 seconds. Pages are reached either by sending navigation
 * messages or by pressing named buttons found by walking the visual tree. The tests share one app,
 * so each begins and ends on the landing page through Landing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ALTEVEL.Xbox.UI.AEFeatured;
using ALTEVEL.Xbox.UI.AEJustAdded;
using ALTEVEL.Xbox.UI.AEShow;
using ALTEVEL.Xbox.UI.AEWatchlist;
using ALTEVEL.Xbox.UI.VodLandingPage;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.UI;
using SeldaRel;
using Xunit;
using ZalsaTia.Controls.Parental;
using ZalsaTia.Models;
using ZalsaTia.UI.MoreOverflow;
using ZalsaTia.UI.Search;
using ZalsaTia.UI.ShowEpisodes;
using ZalsaTia.UI.ShowPivot;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.UI.SharedItemViews;
using ZalsaTia.UI.SharedItemViews.Featured;
using ZalsaTia.UI.SharedItemViews.Video;

namespace Tests.Pages
{
    /// <summary>
    /// The landing pivot's tabs, "view all" with its option selector, the show's episode tabs and
    /// the parental state of tiles, through the App and the navigation service.
    /// </summary>
    [Collection("App")]
    public class TabsTests
    {
        public TabsTests(AppFixture app)
        {
        }

        /// <summary>
        /// The frame that hosts the current page, looked up by name on the root visual on every
        /// read so it follows whatever page is shown.
        /// </summary>
        private static Frame Frame
        {
            get { return (Frame)((FrameworkElement)Application.Current.RootVisual).FindName("ContentFrame"); }
        }

        /// <summary>
        /// Fails the test when done is still false after 20 seconds of pumping; once done holds,
        /// the pending dispatcher work is run as well, so handlers queued by the step that made
        /// done true have run before the caller reads the UI.
        /// </summary>
        private static void Until(Func<bool> done)
        {
            Assert.True(Dispatcher.Current.RunUntil(done, TimeSpan.FromSeconds(20)));
            Dispatcher.Current.RunPending();
        }

        /// <summary>
        /// Walks the visual tree depth first and lazily, yielding a parent before its descendants;
        /// a match is still searched inside, so nested matches are returned too.
        /// </summary>
        private static IEnumerable<T> All<T>(DependencyObject root) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (T found in All<T>(child))
                {
                    yield return found;
                }
            }
        }

        /// <summary>
        /// First throws when no button with that name is in the visual tree yet, so callers wait
        /// for the page to be shown before pressing.
        /// </summary>
        private static void Press(DependencyObject root, string name)
        {
            All<Button>(root).First(b => b.Name == name).RaiseGamePadButtonDown(GamePadButton.A);
        }

        /// <summary>
        /// Single throws when the pivot holds no view of type T or more than one.
        /// </summary>
        private static T Tab<T>(VodLandingPageView landing) where T : CoreView
        {
            return landing.PivotControl.Items.Cast<PivotItem>().Select(i => i.Content).OfType<T>().Single();
        }

        /// <summary>
        /// Picks the option on the list page's filter or sort selector; the page (view all or search)
        /// is shown again and returned once it has loaded.
        /// </summary>
        internal static T Choose<T>(T page, string button, string option) where T : CoreView
        {
            Press(page, button);
            // Opening the selector navigates the frame to the option selector page; waiting until
            // the named option has content means the press lands on an option that has been filled
            // in.
            Until(() => Frame.Content is ZalsaTia.UI.OptionSelector.OptionSelectorView && ((ContentControl)((FrameworkElement)Frame.Content).FindName(option)).Content != null);
            Press((DependencyObject)Frame.Content, option);
            // Choosing the option navigates back to a list page of type T, which is read from the
            // frame rather than taken from the page argument.
            Until(() => Frame.Content is T);
            // The list is shown again before it reloads with the chosen option.
            Dispatcher.Current.Run(TimeSpan.FromSeconds(1));
            // This wait must follow the one-second run: before the reload starts IsLoading can
            // still be false, and the old list would pass.
            Until(() => !((MoreOverflowViewModel)((T)Frame.Content).ViewModel).IsLoading);
            return (T)Frame.Content;
        }

        /// <summary>The tab's more tile, once its grid has items, opens "view all" with count items.</summary>
        private static MoreOverflowView ViewAll(CoreView tab, int count)
        {
            // The more button is pressed only once some tile grid in the tab has items to show.
            Until(() => All<ZalsaTia.Controls.Grid.BaseTileGrid>(tab).Any(g => g.ItemsSource != null && g.ItemsSource.Count > 0));
            Press(tab, "btnMore");
            // The page counts as ready only when it shows items and its PagedListMaxSize equals
            // count, so count both waits for and checks the size the tab handed over; a wrong
            // count fails after 20 seconds.
            Until(() => Frame.Content is MoreOverflowView && ((MoreOverflowView)Frame.Content).GetPagedList().Items.Count > 0
                && ((MoreOverflowViewModel)((MoreOverflowView)Frame.Content).ViewModel).PagedListMaxSize == count);
            return (MoreOverflowView)Frame.Content;
        }

        /// <summary>
        /// The cast throws on items that are not video items; featured lists hold other item types,
        /// so their test reads FeaturedItemViewModel directly.
        /// </summary>
        private static List<VideoItemViewModel> Items(MoreOverflowView more)
        {
            return more.GetPagedList().Items.Cast<VideoItemViewModel>().ToList();
        }

        private static VodLandingPageView Landing()
        {
            // Another test may have left the app on another page: the landing page is opened anew.
            Until(() => Frame.Content is CoreView);
            // The navigation message is sent only when another page is shown; a landing page
            // already in view is kept.
            if (!(Frame.Content is VodLandingPageView))
            {
                Messenger.Default.Send(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.VodLandingPage));
            }

            Until(() => Frame.Content is VodLandingPageView);
            return (VodLandingPageView)Frame.Content;
        }

        [Fact]
        public void TabsListTheirItemsAndViewAllPagesThemWithASortAndAFilter()
        {
            var landing = Landing();
            var featured = (AEFeaturedViewModel)Tab<AEFeaturedView>(landing).ViewModel;
            var shows = (AEShowViewModel)Tab<AEShowView>(landing).ViewModel;
            var justAdded = Tab<AEJustAddedView>(landing);
            var watchlist = (AEWatchlistViewModel)Tab<AEWatchlistView>(landing).ViewModel;
            // Each tab ends its loading once its list has come.
            Until(() => featured.RestFeaturedItems != null && shows.ProgramItemViewModels != null
                && ((AEJustAddedViewModel)justAdded.ViewModel).ProgramItemViewModels != null && watchlist.CurrentVisualStateName != null
                && !shows.IsLoading && !justAdded.ViewModel.IsLoading && !watchlist.IsLoading);
            // The Shows tab holds 9 shows and the Just Added tab 10 items, while Just Added's view
            // all holds 31, so a tab shows part of its LongListData.
            Assert.Equal(9, shows.ProgramItemViewModels.Count);
            Assert.NotEmpty(featured.RestFeaturedItems.Concat(featured.RotatorContent));
            Assert.Equal(10, ((AEJustAddedViewModel)justAdded.ViewModel).ProgramItemViewModels.Count);

            // The grid's more tile opens "view all" with the tab's LongListData.
            var more = Choose(ViewAll(justAdded, 31), "FilterButton", "OptionThreeButton");
            // The filter's third option selects clips, and every listed item must then be a clip.
            Assert.Equal(EFilterType.Clips, ((MoreOverflowViewModel)more.ViewModel).SelectedFilter.Value);
            Assert.True(Items(more).Count > 0 && Items(more).All(i => i is ClipItemViewModel));
            // The clip list is kept in its unsorted order so the sorted list can be compared with
            // it.
            var feed = Items(more).Select(i => i.VideoModel).ToList();
            more = Choose(more, "SortButton", "OptionTwoButton");
            var expiring = Items(more).Select(i => i.VideoModel.Title).ToList();
            // The sort's second option orders by expiration date; the NotEqual check makes sure
            // the sort really changed the order, so a feed already in that order cannot pass
            // unnoticed.
            Assert.Equal(feed.OrderBy(v => v.ExpirationDate).Select(v => v.Title), expiring);
            Assert.NotEqual(feed.Select(v => v.Title), expiring);
            Messenger.Default.Send(new NavigateBackMessage());

            // Shows and Featured hand their LongListData to the grid after the view has bound it.
            ViewAll(Tab<AEShowView>(Landing()), 9);
            Messenger.Default.Send(new NavigateBackMessage());
            // Featured's view all holds 6 items, and its filter's second option leaves exactly
            // these three titles in this order.
            more = Choose(ViewAll(Tab<AEFeaturedView>(Landing()), 6), "FilterButton", "OptionTwoButton");
            Assert.Equal(new[] { "Dust & Gold", "Iron Age Builders", "Harbor Watch" }, more.GetPagedList().Items.Cast<FeaturedItemViewModel>().Select(f => f.Title));

            // Going back from view all and waiting on Landing leaves the app on the landing page
            // for the next test.
            Messenger.Default.Send(new NavigateBackMessage());
            Landing();
        }

        /// <summary>View all left before its items arrive (a slow feed) drops them when they do.</summary>
        [Fact]
        public void ViewAllLeftBeforeItsItemsArriveDropsThem()
        {
            var justAdded = (AEJustAddedViewModel)Tab<AEJustAddedView>(Landing()).ViewModel;
            // Each provider only stores its callback instead of answering, so the view all page is
            // left while its request is still open and the callback is called after the page is
            // gone.
            Action<List<MediaContentModel>> all = null;
            Action<MediaModelCollection> page = null;
            Action<List<LabelValueItem>> filters = null;
            Leave(new LongListPageData { LoadAllDataProvider = ok => all = ok }, () => all != null);
            // The real just-added items are fetched through the tab's LoadAllItems and handed to
            // the stored callback only after the page has been left.
            all(AppFixture.Call<List<MediaContentModel>>((ok, err) => justAdded.LoadAllItems(ok)));

            // The second round covers paged loading and the filter options; only the paged request
            // is waited for before leaving.
            Leave(new LongListPageData { LoadPagedDataProvider = (start, size, options, ok) => page = ok, FilterOptionProvider = ok => filters = ok }, () => page != null);
            // A page of 4 just-added videos from the data provider is delivered to the page that
            // is gone, followed by a one-season filter list.
            page(AppFixture.Call<MediaModelCollection>((ok, err) => IoC.Get<IAlnebexMediaDataProvider>().GetJustAddedVideos(4, ok, err)));
            filters(new List<LabelValueItem> { new LabelValueItem("Season 1", EFilterType.Season) });
            // The test asserts nothing else: it passes when the late data and the work it queued
            // throw nothing and the landing page can still be reached.
            Dispatcher.Current.RunPending();
            Landing();
        }

        /// <summary>
        /// Opens view all with data, waits until requested reports that the page asked for its
        /// data, then goes back to the landing page.
        /// </summary>
        private static void Leave(LongListPageData data, Func<bool> requested)
        {
            Messenger.Default.Send(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.MoreOverflowPage, data));
            Until(() => Frame.Content is MoreOverflowView && requested());
            Messenger.Default.Send(new NavigateBackMessage());
            Until(() => Frame.Content is VodLandingPageView);
        }

        [Fact]
        public void WatchlistSaysWhenItIsEmptyAndItsViewAllListsEachBookmarkOnceNewestFirst()
        {
            var watchlist = Tab<AEWatchlistView>(Landing());
            // The test expects no bookmarks at its start, so the tab reaches its empty state.
            Until(() => watchlist.ViewModel.CurrentVisualStateName == "WatchlistEmptyState");
            Assert.Equal("Your watchlist is empty. Add shows and episodes to watch them later.", ((TextBlock)watchlist.FindName("WatchlistEmptyMsg")).Text);
            // View all is opened with the tab's own LongListData, so the empty list reaches that
            // page's empty state and its message.
            Messenger.Default.Send(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.MoreOverflowPage, ((AEWatchlistViewModel)watchlist.ViewModel).LongListData));
            Until(() => Frame.Content is MoreOverflowView && ((MoreOverflowView)Frame.Content).ViewModel.CurrentVisualStateName == "ResultEmptyState");
            Assert.Equal("There is nothing here yet.", ((TextBlock)((MoreOverflowView)Frame.Content).FindName("MissingResultsLabel")).Text);
            Messenger.Default.Send(new NavigateBackMessage());

            var repository = IoC.Get<IAlnebexBookmarkDataRepository>();
            // Nine episodes are bookmarked in this order; view all must list each once in the
            // reverse order, newest bookmark first.
            var episodes = new[] { "tp-1101", "tp-1102", "tp-1103", "tp-1201", "tp-1202", "tp-2101", "tp-2102", "tp-2103", "tp-2201" }
                .Select(AppFixture.Episode).ToList();
            episodes.ForEach(repository.AddBookmark);
            Landing();
            // The landing page is opened anew, so its Watchlist tab loads the nine bookmarks.
            Messenger.Default.Send(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.VodLandingPage));
            // Runs what the navigation queued before the tab is read.
            Dispatcher.Current.RunPending();

            // The view all page must hold the 9 bookmarks; one more second lets the list settle
            // before its order is compared.
            var more = ViewAll(Tab<AEWatchlistView>(Landing()), 9);
            Dispatcher.Current.Run(TimeSpan.FromSeconds(1));
            Assert.Equal(episodes.Select(e => e.Title).Reverse(), more.GetPagedList().Items.Cast<AlnebexItemViewModel>().Select(b => b.Title));

            // Removing the bookmarks leaves the watchlist empty again for later tests.
            episodes.ForEach(repository.RemoveBookmark);
            Messenger.Default.Send(new NavigateBackMessage());
            Landing();
        }

        [Fact]
        public void ShowPageListsEpisodesFreeEpisodesAndFiltersBySeason()
        {
            var shows = (AEShowViewModel)Tab<AEShowView>(Landing()).ViewModel;
            Until(() => shows.ProgramItemViewModels != null);
            // Single throws unless exactly one show carries that title; executing its command
            // opens the show page.
            shows.ProgramItemViewModels.Cast<AlnebexItemViewModel>().Single(s => s.Title == "Grandma's Garage").ItemCommand.Execute(null);
            // More than one pivot item means the episode tabs have been added.
            Until(() => Frame.Content is ShowPivotView && ((ShowPivotView)Frame.Content).PivotControl.Items.Count > 1);
            var views = ((ShowPivotView)Frame.Content).PivotControl.Items.Cast<PivotItem>().Select(i => i.Content).OfType<ShowEpisodesView>().ToList();
            var tabs = views.Select(v => (ShowEpisodesViewModel)v.ViewModel).ToList();
            Until(() => tabs.All(t => t.EpisodeItemViewModels != null && t.EpisodeItemViewModels.Count > 0));
            // The first tab lists every episode and the second only free ones: none of those is
            // behind the wall, and there are fewer of them.
            Assert.Equal(new[] { false, true }, tabs.Select(t => t.FreeEpisodesOnly));
            Assert.All(tabs[1].EpisodeItemViewModels.Cast<VideoItemViewModel>(), e => Assert.False(e.IsBehindWall));
            Assert.True(tabs[0].EpisodeItemViewModels.Count > tabs[1].EpisodeItemViewModels.Count);

            // The first tab's view all holds the show's 9 episodes.
            var more = ViewAll(views[0], 9);
            // The show's seasons, the filter's options, load after the list.
            Dispatcher.Current.Run(TimeSpan.FromSeconds(2));
            // The filter's fourth option is a season: its Tag holds the season number as a string,
            // and every listed episode must belong to that season.
            more = Choose(more, "FilterButton", "OptionFourButton");
            var season = ((MoreOverflowViewModel)more.ViewModel).SelectedFilter;
            Assert.Equal(EFilterType.Season, season.Value);
            Assert.All(Items(more), e => Assert.Equal(int.Parse((string)season.Tag), e.VideoModel.SeasonNumber));

            // Two steps back pass view all and the show page together, returning to the landing
            // page.
            Messenger.Default.Send(new NavigateBackMessage { Steps = 2 });
            Landing();
        }

        /// <summary>The list, two items in view, is scrolled to its last item until it loads no more.</summary>
        private static List<string> ScrollToEnd(ZalsaTia.UI.PagedListView page)
        {
            // With two items in view, scrolling to the last item reaches the list's end and lets
            // the page request more; the loop ends when a scroll adds nothing, e.g. 10 items, then
            // 16, then 16 again stops. Starting count at -1 makes the first pass always run, and
            // Items[count - 1] needs at least one item, so callers wait for items first.
            var list = page.GetPagedList();
            list.ViewSize = 2;
            for (int count = -1; count != list.Items.Count; )
            {
                count = list.Items.Count;
                list.ScrollIntoView(list.Items[count - 1]);
                // The page request must end before the count is compared, or a page still loading
                // would end the loop early.
                Until(() => !((MoreOverflowViewModel)page.ViewModel).IsRequestDataInProgress);
            }

            return list.Items.Cast<AlnebexItemViewModel>().Select(i => i.Title).ToList();
        }

        [Fact]
        public void SearchListsEveryHitAndShowsThemAgainAfterAnItemWithoutRepeatingOne()
        {
            // "the" has 16 hits, the film among them.
            Landing();
            Messenger.Default.Send(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.SearchPage, new SearchData("the")));
            Until(() => Frame.Content is SearchView && ((SearchView)Frame.Content).GetPagedList().Items.Count > 0);
            var search = (SearchView)Frame.Content;
            var titles = ScrollToEnd(search);
            // Distinct counts each title once, so this checks that all 16 hits arrived; the
            // comparison after coming back checks the whole list again in order.
            Assert.Equal(16, titles.Distinct().Count());
            Assert.Contains("The Lighthouse Keeper", titles);

            // Opening the first hit navigates away from the search page.
            search.GetPagedList().Items.Cast<AlnebexItemViewModel>().First().ItemCommand.Execute(null);
            Until(() => !(Frame.Content is SearchView));
            Messenger.Default.Send(new NavigateBackMessage());
            // Coming back must show a new search view, which reloads and pages through the same
            // titles in the same order.
            Until(() => Frame.Content is SearchView && Frame.Content != search && ((SearchView)Frame.Content).GetPagedList().Items.Count > 0);
            Assert.Equal(titles, ScrollToEnd((SearchView)Frame.Content));

            Messenger.Default.Send(new NavigateBackMessage());
            Landing();
        }

        [Fact]
        public void FeaturedRotatorTakesTheLeftStickWithNoVoiceBar()
        {
            // Single throws unless the featured tab holds exactly one rotator.
            var rotator = All<ZalsaTia.Controls.Rotator.AlnebexItemsControlRotator>(Tab<AEFeaturedView>(Landing())).Single();
            Assert.Null(VuiBar.Current);
            Assert.True(rotator.Focus());

            // Pushes the left stick right and centers it again; with no voice bar shown, the test
            // passes when the rotator takes focus and the input throws nothing.
            rotator.RaiseGamePadThumbStickMoved(GamePadSide.Left, 0.8, 0);
            rotator.RaiseGamePadThumbStickMoved(GamePadSide.Left, 0, 0);
            Landing();
        }

        [Fact]
        public void ABlockedTileIsObscuredAndAsksForThePin()
        {
            var justAdded = Tab<AEJustAddedView>(Landing());
            var more = ViewAll(justAdded, 31);

            var images = All<AlnebexParentalControlledImage>(more).ToList();
            // One parental controlled image per tile: all 31 tiles of view all are realized in the
            // visual tree.
            Assert.Equal(31, images.Count);
            var blocked = images.Where(i => i.IsBlocked == true).ToList();
            Assert.NotEmpty(blocked);
            // Every blocked tile shows the blocked image instead of its thumbnail.
            Assert.All(blocked, i => Assert.Equal(AlnebexParentalControlledImage.BlockedImageUri, ((System.Windows.Media.Imaging.BitmapImage)i.ThumbnailSource).UriSource.OriginalString));
            var blockedItem = Items(more).First(i => i.IsBlocked);
            // The parental service answers PromptForPin for a blocked item, matching what the tile
            // shows.
            Assert.Equal(ContentRatingFilterType.PromptForPin, IoC.Get<IParentalControlService>().CheckContentAccessibility(blockedItem.VideoModel));
            // At least one unblocked tile keeps its own thumbnail, so blocking is per tile.
            Assert.Contains(images, i => i.IsBlocked == false && ((System.Windows.Media.Imaging.BitmapImage)i.ThumbnailSource).UriSource.OriginalString != AlnebexParentalControlledImage.BlockedImageUri);

            Messenger.Default.Send(new NavigateBackMessage());
            Landing();
        }
    }
}
