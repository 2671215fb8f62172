/*
 * Sends Omniture AppMeasurement analytics hits for video, ad, page, feature, search, share and
 * authentication events. One shared instance drives one static tracker. Each public Track method
 * takes a static lock, calls Reset to clear the previous hit, fills events and contextData, then
 * calls Track. Track sends only when the server settings enable analytics. Initialize must run
 * before the tracker is first touched, because account, namespace and server values are copied
 * into it only when it is created.
 */
using System;
using com.omniture;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Services;
using ZalsaTia.Helpers;
using ZalsaTia.Models;

namespace ZalsaTia.Services
{
    public class AlnebexOmnitureAnalyticsService
    {
        /// <summary>
        /// Eagerly created singleton; its settings and the static tracker are shared by every
        /// caller.
        /// </summary>
        private static AlnebexOmnitureAnalyticsService _instance = new AlnebexOmnitureAnalyticsService();
        public static AlnebexOmnitureAnalyticsService Instance { get { return _instance; } }

        /// <summary>
        /// If this is still null when Track runs, it is resolved from IoC there.
        /// </summary>
        [Inject]
        private IServerSettings ServerSettings { get; set; }

        /// <summary>
        /// Set by Initialize and read only by initTracker, at the moment the tracker is first
        /// created.
        /// </summary>
        private string OmnitureTrackEnvName { get; set; }
        private string OmnitureTrackServer { get; set; }
        private string OmnitureNamespace { get; set; }

        const string deviceName = "xbox";
        /// <summary>
        /// Static and created lazily, so it keeps whatever settings were current when it was
        /// created.
        /// </summary>
        private static com.omniture.AppMeasurement tracker;
        /// <summary>
        /// Serializes every public Track method so that the reset, setup and send of one hit never
        /// interleave with another.
        /// </summary>
        private static readonly object _lock = new object();

        private string GetVisitorId()
        {
            return ServiceHelper.GetCurrentXuidHashValue();
        }
        private AppMeasurement OmnitureTracker
        {
            get
            {
                // Creation takes no lock of its own; it is reached only from code running inside
                // the Track methods' lock.
                if (tracker == null)
                {
                    tracker = new AppMeasurement();
                    this.initTracker(tracker);
                }
                return tracker;
            }
        }

        // tvod scenario: for each item scanned
        public void TrackVideoView(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();
                OmnitureTracker.events = "event21";

                //videotype; Episode or ContentView or contentcomplete
                SetupOmnitureContextData(item);
                OmnitureTracker.contextData["xbox.videocalltype"] = "ContentView";
                Track();
            }
        }

        // tvod scenario, when the video is launched (start playing)
        public void TrackVideoStart(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();
                // Appending works because Reset left events null and string concatenation treats
                // null as empty, giving exactly "event21,event22".
                OmnitureTracker.events += "event21,event22";

                SetupOmnitureContextData(item);
                OmnitureTracker.contextData["xbox.videocalltype"] = "ContentView";
                Track();
            }
        }

        // tvod scenario: when the video finishes playing
        public void TrackVideoCompleted(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();

                // Assignment order within the lock does not matter here; nothing is sent until
                // Track runs.
                SetupOmnitureContextData(item);
                OmnitureTracker.contextData["xbox.videocalltype"] = "ContentComplete";
                OmnitureTracker.events = "event26";
                Track();
            }
        }

        // AVOD: episode start
        public void TrackEpisodeStart(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();
                OmnitureTracker.events = "event21,event22,event27";

                // event 21 refers to the content view event. Event 22 indicates the start of the content play. 
                // event 27 indicates the start of a full episode watch. 
                SetupOmnitureContextData(item);
                OmnitureTracker.contextData["xbox.videocalltype"] = "ContentView";
                Track();
            }
        }

        // AVOD: epsiode stop
        public void TrackEpisodeCompleted(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();

                SetupOmnitureContextData(item);
                OmnitureTracker.contextData["xbox.videocalltype"] = "EpisodeComplete";
                OmnitureTracker.events = "event28";
                Track();
            }
        }

        //Setup the data before you play just ads
        public void TrackAdStart(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();
                SetupOmnitureContextData(item);
                OmnitureTracker.events = "event30";
                OmnitureTracker.contextData["xbox.videocalltype"] = "Ad";
                Track();
            }
        }

        // If you want to track just the ads then call this when the ads complete
        public void TrackAdComplete(AnalyticsVideoItem item)
        {
            lock (_lock)
            {
                Reset();
                SetupOmnitureContextData(item);
                OmnitureTracker.events = "event31";
                OmnitureTracker.contextData["xbox.videocalltype"] = "Ad";
                Track();
            }
        }

        public void TrackPage(string pageName)
        {
            lock (_lock)
            {
                Reset();
                OmnitureTracker.pageName = pageName;
                // Page hits go through track() rather than trackLink, and carry no video context
                // or events.
                Track(false);
            }
        }

        public void TrackFeaturedPosition(string title)
        {
            lock (_lock)
            {
                Reset();
                // Only the feature title plus the brand and platform keys added in Track are sent.
                OmnitureTracker.contextData["xbox.featureposition"] = title;
                Track();
            }
        }

        public void TrackShare()
        {
            lock (_lock)
            {
                Reset();
                OmnitureTracker.events = "event2";
                Track();
            }
        }

        public void TrackSearch(string query)
        {
            lock (_lock)
            {
                Reset();
                OmnitureTracker.contextData["xbox.internalsearchterm"] = query;
                OmnitureTracker.events = "event7";
                Track();
            }
        }

        public void TrackAuthState(bool isAuth, string providerName)
        {
            lock (_lock)
            {
                Reset();
                // State is encoded as "1" or "0", and a null or empty provider is reported as
                // "None".
                string authenticationState = isAuth ? "1" : "0";
                string cableProvider = string.IsNullOrEmpty(providerName) ? "None" : providerName;

                OmnitureTracker.contextData["xbox.authenticationstate"] = authenticationState;
                OmnitureTracker.contextData["xbox.cableprovidername"] = cableProvider;
                Track();
            }
        }

        public void TrackAuthBegin(bool isAuth, string providerName, bool trackAuth)
        {
            lock (_lock)
            {
                Reset();

                string authenticationState = isAuth ? "1" : "0";
                string cableProvider = string.IsNullOrEmpty(providerName) ? "None" : providerName;

                OmnitureTracker.events = "event72";

                // trackAuth decides whether the state key is sent; the provider key is always
                // sent.
                if (trackAuth)
                    OmnitureTracker.contextData["xbox.authenticationstate"] = authenticationState;

                OmnitureTracker.contextData["xbox.cableprovidername"] = cableProvider;
                Track();
            }
        }

        public void TrackAuthSuccess(string providerName, bool trackProvider)
        {
            lock (_lock)
            {
                Reset();

                string cableProvider = string.IsNullOrEmpty(providerName) ? "None" : providerName;

                OmnitureTracker.events = "event73";
                OmnitureTracker.contextData["xbox.authenticationstate"] = "1";

                // Here the roles are reversed: state is always "1" and only the provider key is
                // optional.
                if (trackProvider)
                    OmnitureTracker.contextData["xbox.cableprovidername"] = cableProvider;

                Track();
            }
        }

        public void TrackAuthLogout()
        {
            lock (_lock)
            {
                Reset();

                OmnitureTracker.contextData["xbox.authenticationstate"] = "0";
                OmnitureTracker.contextData["xbox.cableprovidername"] = "None";

                Track();
            }
        }

        public void TrackAuthError()
        {
            lock (_lock)
            {
                Reset();

                OmnitureTracker.events = "event74";
                Track();
            }
        }

        /// <summary>
        /// Only stores the values and takes no lock; once the tracker exists, later calls do not
        /// change it.
        /// </summary>
        public void Initialize(string trackEnvName, string trackServer, string nameSpace)
        {
            OmnitureTrackEnvName = trackEnvName;
            OmnitureTrackServer = trackServer;
            OmnitureNamespace = nameSpace;
        }

        private void initTracker(AppMeasurement tracker)
        {
            tracker.account = OmnitureTrackEnvName;
            tracker.visitorNamespace = OmnitureNamespace;
            tracker.charSet = "UTF-8";
            tracker.ssl = true;
            tracker.trackingServer = OmnitureTrackServer;
            tracker.trackingServerSecure = OmnitureTrackServer;
        }

        /// <summary>
        /// Spaces are stripped from title and category only, so "Late Show" becomes "LateShow". A
        /// null title or category throws NullReferenceException before anything is sent. Other
        /// fields pass through as given.
        /// </summary>
        private void SetupOmnitureContextData(AnalyticsVideoItem item)
        {
            OmnitureTracker.contextData["xbox.videocliptitle"] = item.VideoClipTitle.Replace(" ", String.Empty);
            OmnitureTracker.contextData["xbox.videocategory"] = item.Category.Replace(" ", String.Empty);
            OmnitureTracker.contextData["xbox.videolf"] = item.VideoFormType;
            OmnitureTracker.contextData["xbox.videoseason"] = item.Season;
            OmnitureTracker.contextData["xbox.videotv"] = item.MediaType;
            OmnitureTracker.contextData["xbox.videochapter"] = item.Chapter;
            OmnitureTracker.contextData["xbox.videoepisode"] = item.EpisodeNumber;
            OmnitureTracker.contextData["xbox.videosubcategory"] = item.BrandedSubCategory;
            OmnitureTracker.contextData["xbox.videofastfollow"] = item.FastFollowName;
            OmnitureTracker.contextData["xbox.videoautoplay"] = item.AutoPlay;
            OmnitureTracker.contextData["xbox.videoduration"] = item.Duration;
            OmnitureTracker.contextData["xbox.videofullscreen"] = item.FullScreen;
            OmnitureTracker.contextData["xbox.videoadvertiser"] = item.AdvertiserName;
            OmnitureTracker.contextData["xbox.videoadduration"] = item.AdDuration;
            OmnitureTracker.contextData["xbox.videoadtitle"] = item.AdTitle;
            OmnitureTracker.contextData["xbox.videorequiresauthentication"] = item.IsBehindWall;
            OmnitureTracker.contextData["xbox.pplid"] = item.PPLID;
        }

        private void Track(bool trackLink = true)
        {
            // Resolving here covers the case where injection left the property unset.
            if (ServerSettings == null)
            {
                ServerSettings = IoC.Get<IServerSettings>();
            }

            if (ServerSettings.IsAnalyticsEnabled)
            {
                // Brand and platform are written after the caller's own keys on every sent hit,
                // overwriting any same-named entries.
                OmnitureTracker.contextData["xbox.brand"] = ServerSettings.AnalyticsBrand;
                OmnitureTracker.contextData["xbox.platform"] = "Xbox";

                if (trackLink)
                {
                    // Link hits pass an empty URL, the "o" link type and the name "Xbox".
                    OmnitureTracker.trackLink("", "o", "Xbox");
                }
                else
                {
                    OmnitureTracker.track();
                }
            }
        }

        /// <summary>
        /// Clears the per-hit fields and all context data on the shared tracker so that keys from
        /// one hit do not leak into the next; account and server settings are left untouched.
        /// </summary>
        private void Reset()
        {
            OmnitureTracker.events = null;
            OmnitureTracker.pageName = null;
            OmnitureTracker.channel = null;

            OmnitureTracker.contextData.Clear();
        }
    }
}
