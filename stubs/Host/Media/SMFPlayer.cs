// Stand-in for the Silverlight Media Framework's player, Microsoft.SilverlightMediaFramework.Core.SMFPlayer (with CustomEventArgs<T>): opens its playlist's item by requesting the item's MediaSource (an HLS playlist) and its caption files (marker resources) from the stand-in server, then plays it on a dispatcher timer in real time (position, timeline markers, midroll ads, end). Nothing is decoded or drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Browser;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Microsoft.SilverlightMediaFramework.Plugins;
using Microsoft.SilverlightMediaFramework.Plugins.Advertising.VPAID;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising;
using Microsoft.SilverlightMediaFramework.Utilities.Metadata;
using Microsoft.Web.Media.SmoothStreaming;
using Microsoft.Xbox.Controls;

namespace Microsoft.SilverlightMediaFramework.Core
{
    public class CustomEventArgs<T> : EventArgs
    {
        public CustomEventArgs(T value)
        {
            this.Value = value;
        }

        public T Value { get; private set; }
    }

    /// <summary>
    /// The media player. Everything happens on the UI dispatcher (Dispatcher.Current): the host must
    /// run it for the player to open and play.
    /// <list type="number">
    /// <item>Setting Playlist (or adding the first item to it) opens its first item: on the first
    /// open MediaPluginRegistered and the plugin's PluginLoaded are raised; PlayState goes to Opening
    /// and the item's MediaSource is requested over HTTP.</item>
    /// <item>The answer is an HLS playlist (#EXTM3U, #EXTINF:&lt;seconds&gt;,...); its segments'
    /// lengths add up to the media's length. Then: Chapters and TimelineMarkers are taken from the
    /// item (TimelineMarkersChanged), the media element's MediaOpened and the player's MediaOpened
    /// are raised, the position is set to the item's StartPosition (the element's SeekCompleted),
    /// and playback starts (PlayStateChanged: Playing). A failed request or an answer that is not an
    /// HLS playlist raises MediaFailed instead.</item>
    /// <item>While playing, a DispatcherTimer advances PlaybackPosition in real time (every 250 ms):
    /// each tick raises TimelineMarkerReached for every marker whose Begin it passed, then
    /// TimelineChanged; at the end it goes to Stopped and raises MediaEnded.</item>
    /// <item>Ads: only when GlobalConfigMetadata has "Microsoft.Advertising.ApplicationID" and the item's
    /// CustomMetadata has "Microsoft.Advertising.FreeWheelUrl". The ad URL is requested when the item
    /// opens; the answer's first &lt;Duration&gt; is the ad's length, and one ad plays at each midroll
    /// slot of the request (tpos=seconds) as playback reaches it: IsAdvertising, AdLoaded, the
    /// transport's Position/EndPosition count through the ad, then AdSucceeded, AdStopped.</item>
    /// </list>
    /// Play, Pause, Stop, and setting PlaybackPosition (a seek: markers jumped over raise
    /// TimelineMarkerSkipped, then SeekCompleted and TimelineChanged) work as on the console. The B
    /// button raises Back; a transport bar button raises MediaCommand with its command.
    /// </summary>
    public class SMFPlayer : Control, IDisposable
    {
        public enum RetryStateEnum
        {
            None,
            Retrying,
        }

        public static readonly DependencyProperty PlaylistProperty = DependencyProperty.Register(
            "Playlist", typeof(ObservableCollection<PlaylistItem>), typeof(SMFPlayer), new PropertyMetadata(OnPlaylistChanged));

        private const string AdApplicationIdKey = "Microsoft.Advertising.ApplicationID";
        private const string FreeWheelUrlKey = "Microsoft.Advertising.FreeWheelUrl";
        private static readonly TimeSpan TickInterval = TimeSpan.FromMilliseconds(250);

        private readonly DispatcherTimer timer = new DispatcherTimer();
        private readonly Stopwatch sinceTick = new Stopwatch();
        private readonly SmoothStreamingPlugin plugin = new SmoothStreamingPlugin();
        private readonly List<TimeSpan> adSlots = new List<TimeSpan>();
        private ObservableCollection<PlaylistItem> watchedPlaylist;
        private PlaylistItem currentItem;
        private int generation;
        private bool opened;
        private bool disposed;
        private TimeSpan position;
        private TimeSpan duration;
        private TimeSpan? adLength;
        private bool inAd;
        private TimeSpan adPosition;

        public SMFPlayer()
        {
            this.Chapters = new ObservableCollection<Chapter>();
            this.TimelineMarkers = new ObservableCollection<TimelineMediaMarker>();
            this.AvailableCaptionStreams = new ObservableCollection<StreamMetadata>();
            this.GlobalConfigMetadata = new MetadataCollection();
            this.RetryState = RetryStateEnum.None;
            this.AdFailurePolicy = FailurePolicyEnum.Continue;

            // The player's template: the media transport (and its bar) are its children, so they are
            // loaded with it.
            this.MediaTransport = new MediaTransport();
            this.ReplaceChild(null, this.MediaTransport);
            if (this.MediaTransport.TransportBar != null && this.MediaTransport.TransportBar.Parent == null)
            {
                this.MediaTransport.ReplaceChild(null, this.MediaTransport.TransportBar);
            }

            foreach (TransportBarButton button in this.MediaTransport.TransportBarButtons)
            {
                button.Click += this.OnTransportBarButtonClick;
            }

            this.MediaTransport.TransportBarButtons.CollectionChanged += this.OnTransportBarButtonsChanged;

            this.timer.Interval = TickInterval;
            this.timer.Tick += this.OnTick;
        }

        public event EventHandler<MediaCommandEventArgs> MediaCommand;

        public event EventHandler<CustomEventArgs<IMediaPlugin>> MediaPluginRegistered;

        public event EventHandler MediaOpened;

        public event EventHandler MediaEnded;

        public event EventHandler<CustomEventArgs<Exception>> MediaFailed;

        public event EventHandler<CustomEventArgs<MediaPluginState>> PlayStateChanged;

        /// <summary>
        /// The user asked to leave the player (B button).
        /// </summary>
        public event EventHandler Back;

        /// <summary>
        /// The position moved (each playback tick, and after a seek).
        /// </summary>
        public event EventHandler TimelineChanged;

        public event EventHandler TimelineMarkersChanged;

        public event EventHandler<TimelineMarkerReachedInfo> TimelineMarkerReached;

        public event EventHandler<CustomEventArgs<TimelineMediaMarker>> TimelineMarkerSkipped;

        public event EventHandler<ActiveCreativeEventArgs> AdLoaded;

        public event EventHandler<ActiveCreativeEventArgs> AdStopped;

        public event EventHandler<ActiveCreativeEventArgs> AdSucceeded;

        public event EventHandler<ActiveCreativeEventArgs> AdFailed;

        /// <summary>
        /// The items to play; the first one is opened and played when it is set.
        /// </summary>
        public ObservableCollection<PlaylistItem> Playlist
        {
            get { return (ObservableCollection<PlaylistItem>)this.GetValue(PlaylistProperty); }
            set { this.SetValue(PlaylistProperty, value); }
        }

        public MediaTransport MediaTransport { get; private set; }

        public MediaPluginState PlayState { get; private set; }

        /// <summary>
        /// The position in the content; setting it seeks (within the opened media, not during an ad).
        /// </summary>
        public TimeSpan PlaybackPosition
        {
            get { return this.position; }
            set { this.Seek(value); }
        }

        /// <summary>
        /// The chapters of the open item.
        /// </summary>
        public ObservableCollection<Chapter> Chapters { get; private set; }

        /// <summary>
        /// The timeline markers of the open item, each with a VisualElement.
        /// </summary>
        public ObservableCollection<TimelineMediaMarker> TimelineMarkers { get; private set; }

        /// <summary>
        /// The caption streams of the media (the stand-in streams have none in-band).
        /// </summary>
        public ObservableCollection<StreamMetadata> AvailableCaptionStreams { get; private set; }

        public StreamMetadata SelectedCaptionStream { get; set; }

        public bool IsMuted { get; set; }

        /// <summary>
        /// The user is dragging the seek bar: never here.
        /// </summary>
        public bool IsScrubbing { get; private set; }

        public bool IsAdvertising { get; private set; }

        public RetryStateEnum RetryState { get; private set; }

        public TimeSpan AdInitTimeout { get; set; }

        public TimeSpan AdStartTimeout { get; set; }

        public TimeSpan AdStopTimeout { get; set; }

        public FailurePolicyEnum AdFailurePolicy { get; set; }

        /// <summary>
        /// Settings for the plugins; "Microsoft.Advertising.ApplicationID" turns the ads on.
        /// </summary>
        public MetadataCollection GlobalConfigMetadata { get; private set; }

        /// <summary>
        /// Adds the player's voice commands to the voice bar: there is none (no Kinect is attached).
        /// </summary>
        public void AddDefaultVuiBarCommands()
        {
        }

        public void RemoveDefaultVuiBarCommands()
        {
        }

        /// <summary>
        /// Plays the open item (from the start after Stop or its end), or opens the playlist's
        /// first item when none is open.
        /// </summary>
        public void Play()
        {
            if (this.disposed)
            {
                return;
            }

            if (!this.opened)
            {
                if (this.PlayState != MediaPluginState.Opening)
                {
                    PlaylistItem item = this.currentItem ?? this.FirstItem();
                    if (item != null)
                    {
                        this.Open(item);
                    }
                }

                return;
            }

            if (this.PlayState == MediaPluginState.Playing)
            {
                return;
            }

            if (!this.inAd && this.position >= this.duration)
            {
                this.position = TimeSpan.Zero;
                this.MediaTransport.Position = TimeSpan.Zero;
            }

            this.SetPlayState(MediaPluginState.Playing);
            this.StartTimer();
        }

        public void Pause()
        {
            if (this.PlayState != MediaPluginState.Playing)
            {
                return;
            }

            this.timer.Stop();
            this.SetPlayState(MediaPluginState.Paused);
        }

        /// <summary>
        /// Stops playback (and an open in progress); the position goes back to the start.
        /// </summary>
        public void Stop()
        {
            this.generation++;
            this.timer.Stop();
            this.inAd = false;
            this.IsAdvertising = false;
            this.position = TimeSpan.Zero;
            this.MediaTransport.Position = TimeSpan.Zero;
            if (this.PlayState == MediaPluginState.Opening)
            {
                this.currentItem = null;
            }

            if (this.PlayState != MediaPluginState.Closed && this.PlayState != MediaPluginState.Stopped)
            {
                this.SetPlayState(MediaPluginState.Stopped);
            }
        }

        /// <summary>
        /// Closes the player: nothing more is played or raised.
        /// </summary>
        public void Dispose()
        {
            this.generation++;
            this.disposed = true;
            this.timer.Stop();
            this.inAd = false;
            this.IsAdvertising = false;
            this.opened = false;
            this.currentItem = null;
            this.WatchPlaylist(null);
            this.PlayState = MediaPluginState.Closed;
        }

        internal override void OnGamePadButtonDownCore(GamePadButtonEventArgs e)
        {
            base.OnGamePadButtonDownCore(e);
            if (e.Button == GamePadButton.B)
            {
                e.Handled = true;
                Raise(this.Back, EventArgs.Empty);
            }
        }

        // ------------------------------------------------------------ playlist

        private static void OnPlaylistChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var player = (SMFPlayer)d;
            player.WatchPlaylist((ObservableCollection<PlaylistItem>)e.NewValue);
            player.OpenFirstItem();
        }

        private void WatchPlaylist(ObservableCollection<PlaylistItem> playlist)
        {
            if (this.watchedPlaylist != null)
            {
                this.watchedPlaylist.CollectionChanged -= this.OnPlaylistItemsChanged;
            }

            this.watchedPlaylist = playlist;
            if (playlist != null)
            {
                playlist.CollectionChanged += this.OnPlaylistItemsChanged;
            }
        }

        private void OnPlaylistItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The dispatcher runs it: a list filled on another thread opens on the UI thread.
            Dispatcher.Current.BeginInvoke(new Action(() =>
            {
                if (this.currentItem == null || this.watchedPlaylist == null || !this.watchedPlaylist.Contains(this.currentItem))
                {
                    this.OpenFirstItem();
                }
            }));
        }

        private PlaylistItem FirstItem()
        {
            ObservableCollection<PlaylistItem> playlist = this.Playlist;
            return playlist != null && playlist.Count > 0 ? playlist[0] : null;
        }

        private void OpenFirstItem()
        {
            PlaylistItem item = this.FirstItem();
            if (item != null && !this.disposed)
            {
                this.Open(item);
            }
        }

        // ------------------------------------------------------------ opening

        private void Open(PlaylistItem item)
        {
            int open = ++this.generation;
            this.timer.Stop();
            this.currentItem = item;
            this.opened = false;
            this.inAd = false;
            this.IsAdvertising = false;
            this.adLength = null;
            this.adSlots.Clear();
            this.position = TimeSpan.Zero;
            this.duration = TimeSpan.Zero;

            if (!this.plugin.IsLoaded)
            {
                Raise(this.MediaPluginRegistered, new CustomEventArgs<IMediaPlugin>(this.plugin));
                this.plugin.Load();
            }

            this.SetPlayState(MediaPluginState.Opening);
            this.Get(
                item.MediaSource,
                this.plugin.Element.CookieContainer,
                text => { if (open == this.generation) this.LoadCaptions(item, 0, () => this.Opened(item, text)); },
                error => { if (open == this.generation) this.Failed(error); });
        }

        /// <summary>
        /// Requests the item's marker resources (DFXP captions) one after the other and lists each
        /// one's language (its tt xml:lang) in AvailableCaptionStreams, then goes on; a resource that
        /// fails to load is left out.
        /// </summary>
        private void LoadCaptions(PlaylistItem item, int index, Action then)
        {
            if (index == 0)
            {
                this.AvailableCaptionStreams.Clear();
                this.SelectedCaptionStream = null;
            }

            List<MarkerResource> resources = item.MarkerResources;
            if (resources == null || index >= resources.Count)
            {
                then();
                return;
            }

            int open = this.generation;
            Action next = () => { if (open == this.generation) this.LoadCaptions(item, index + 1, then); };
            this.Get(
                resources[index].Source,
                null,
                text =>
                {
                    try
                    {
                        XAttribute lang = XDocument.Parse(text).Root.Attribute(XNamespace.Xml + "lang");
                        this.AvailableCaptionStreams.Add(new StreamMetadata { Language = lang == null ? null : lang.Value });
                    }
                    catch (System.Xml.XmlException)
                    {
                    }

                    next();
                },
                error => next());
        }

        private void Opened(PlaylistItem item, string playlist)
        {
            TimeSpan length;
            try
            {
                length = HlsLength(playlist);
            }
            catch (InvalidDataException e)
            {
                this.Failed(e);
                return;
            }

            this.opened = true;
            this.duration = length;

            this.Chapters.Clear();
            foreach (Chapter chapter in item.Chapters ?? new List<Chapter>())
            {
                this.Chapters.Add(chapter);
            }

            this.TimelineMarkers.Clear();
            foreach (TimelineMediaMarker marker in item.TimelineMarkers ?? new List<TimelineMediaMarker>())
            {
                if (marker.VisualElement == null)
                {
                    marker.VisualElement = new Rectangle();
                }

                this.TimelineMarkers.Add(marker);
            }

            Raise(this.TimelineMarkersChanged, EventArgs.Empty);

            TimeSpan start = item.StartPosition ?? TimeSpan.Zero;
            this.position = start < TimeSpan.Zero ? TimeSpan.Zero : start > length ? length : start;
            this.MediaTransport.EndPosition = length;
            this.MediaTransport.Position = this.position;
            this.RequestAds(item);

            int open = this.generation;
            this.plugin.Element.RaiseMediaOpened();
            Raise(this.MediaOpened, EventArgs.Empty);
            if (open != this.generation)
            {
                return; // a handler stopped or replaced the media
            }

            if (this.position > TimeSpan.Zero)
            {
                this.plugin.Element.RaiseSeekCompleted();
            }

            this.Play();
        }

        private void Failed(Exception error)
        {
            this.opened = false;
            this.timer.Stop();
            this.SetPlayState(MediaPluginState.Closed);
            Raise(this.MediaFailed, new CustomEventArgs<Exception>(error));
        }

        /// <summary>
        /// The length of an HLS media playlist: the sum of its #EXTINF durations.
        /// </summary>
        private static TimeSpan HlsLength(string playlist)
        {
            string[] lines = (playlist ?? string.Empty).Split('\n').Select(l => l.Trim()).ToArray();
            if (lines.Length == 0 || lines[0] != "#EXTM3U")
            {
                throw new InvalidDataException("The media is not an HLS playlist.");
            }

            double seconds = 0;
            foreach (string line in lines.Where(l => l.StartsWith("#EXTINF:", StringComparison.Ordinal)))
            {
                string value = line.Substring("#EXTINF:".Length);
                int comma = value.IndexOf(',');
                seconds += double.Parse(comma < 0 ? value : value.Substring(0, comma), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            return TimeSpan.FromSeconds(seconds);
        }

        // ------------------------------------------------------------ playing

        private void StartTimer()
        {
            this.sinceTick.Restart();
            this.timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            TimeSpan elapsed = this.sinceTick.Elapsed;
            this.sinceTick.Restart();
            if (this.inAd)
            {
                this.adPosition += elapsed;
                if (this.adPosition >= this.adLength.Value)
                {
                    this.EndAd();
                }
                else
                {
                    this.MediaTransport.Position = this.adPosition;
                }

                return;
            }

            TimeSpan from = this.position;
            TimeSpan to = from + elapsed > this.duration ? this.duration : from + elapsed;
            while (this.adSlots.Count > 0 && this.adSlots[0] <= from)
            {
                this.adSlots.RemoveAt(0); // passed before the ad server answered
            }

            bool adDue = this.adLength.HasValue && this.adSlots.Count > 0 && this.adSlots[0] > from && this.adSlots[0] <= to;
            if (adDue)
            {
                to = this.adSlots[0];
                this.adSlots.RemoveAt(0);
            }

            this.position = to;
            this.MediaTransport.Position = to;
            int playing = this.generation;
            foreach (TimelineMediaMarker marker in this.TimelineMarkers.Where(m => m.Begin > from && m.Begin <= to).ToList())
            {
                Raise(this.TimelineMarkerReached, new TimelineMarkerReachedInfo(marker));
            }

            Raise(this.TimelineChanged, EventArgs.Empty);
            if (playing != this.generation || this.PlayState != MediaPluginState.Playing)
            {
                return;
            }

            if (adDue)
            {
                this.StartAd();
            }
            else if (to >= this.duration)
            {
                this.timer.Stop();
                this.SetPlayState(MediaPluginState.Stopped);
                Raise(this.MediaEnded, EventArgs.Empty);
            }
        }

        private void Seek(TimeSpan value)
        {
            if (!this.opened || this.inAd)
            {
                return;
            }

            TimeSpan from = this.position;
            TimeSpan to = value < TimeSpan.Zero ? TimeSpan.Zero : value > this.duration ? this.duration : value;
            this.adSlots.RemoveAll(s => s > from && s <= to);
            this.position = to;
            this.MediaTransport.Position = to;
            foreach (TimelineMediaMarker marker in this.TimelineMarkers.Where(m => m.Begin > from && m.Begin <= to).ToList())
            {
                Raise(this.TimelineMarkerSkipped, new CustomEventArgs<TimelineMediaMarker>(marker));
            }

            this.plugin.Element.RaiseSeekCompleted();
            Raise(this.TimelineChanged, EventArgs.Empty);
        }

        private void SetPlayState(MediaPluginState state)
        {
            if (this.PlayState == state)
            {
                return;
            }

            this.PlayState = state;
            Raise(this.PlayStateChanged, new CustomEventArgs<MediaPluginState>(state));
        }

        // ------------------------------------------------------------ ads

        /// <summary>
        /// With ads on: the midroll slots of the ad request, and (once the ad server answers) the ad's
        /// length. Slots at or before the start position are not played.
        /// </summary>
        private void RequestAds(PlaylistItem item)
        {
            string url = item.CustomMetadata == null ? null : item.CustomMetadata.Find(FreeWheelUrlKey) as string;
            Uri adRequest;
            if (this.GlobalConfigMetadata.Find(AdApplicationIdKey) == null || string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out adRequest))
            {
                return;
            }

            foreach (Match m in Regex.Matches(url, @"slau=midroll&cpsq=\d+&tpos=(\d+(?:\.\d+)?)"))
            {
                TimeSpan slot = TimeSpan.FromSeconds(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
                if (slot > this.position && slot < this.duration)
                {
                    this.adSlots.Add(slot);
                }
            }

            this.adSlots.Sort();
            if (this.adSlots.Count == 0)
            {
                return;
            }

            int open = this.generation;
            this.Get(
                adRequest,
                null,
                text =>
                {
                    Match d = Regex.Match(text, @"<Duration>\s*(\d+):(\d+):(\d+(?:\.\d+)?)\s*</Duration>");
                    if (open == this.generation && d.Success)
                    {
                        this.adLength = new TimeSpan(int.Parse(d.Groups[1].Value), int.Parse(d.Groups[2].Value), 0)
                            + TimeSpan.FromSeconds(double.Parse(d.Groups[3].Value, CultureInfo.InvariantCulture));
                    }
                },
                error => { });
        }

        private void StartAd()
        {
            this.inAd = true;
            this.adPosition = TimeSpan.Zero;
            this.IsAdvertising = true;
            this.MediaTransport.Position = TimeSpan.Zero;
            this.MediaTransport.EndPosition = this.adLength.Value;
            Raise(this.AdLoaded, new ActiveCreativeEventArgs(this.adLength.Value));
        }

        private void EndAd()
        {
            var args = new ActiveCreativeEventArgs(this.adLength.Value);
            this.inAd = false;
            this.MediaTransport.Position = this.position;
            this.MediaTransport.EndPosition = this.duration;
            int playing = this.generation;
            Raise(this.AdSucceeded, args);
            Raise(this.AdStopped, args);
            if (playing == this.generation)
            {
                this.IsAdvertising = false;
            }
        }

        // ------------------------------------------------------------ transport bar

        private void OnTransportBarButtonsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (TransportBarButton button in (e.OldItems ?? new object[0]).OfType<TransportBarButton>())
            {
                button.Click -= this.OnTransportBarButtonClick;
            }

            foreach (TransportBarButton button in (e.NewItems ?? new object[0]).OfType<TransportBarButton>())
            {
                button.Click += this.OnTransportBarButtonClick;
            }
        }

        private void OnTransportBarButtonClick(object sender, RoutedEventArgs e)
        {
            Microsoft.Xbox.Controls.MediaCommand command = ((TransportBarButton)sender).TargetMediaCommand;
            if (command == Microsoft.Xbox.Controls.MediaCommand.None)
            {
                return;
            }

            Raise(this.MediaCommand, new MediaCommandEventArgs(command));
            switch (command)
            {
                case Microsoft.Xbox.Controls.MediaCommand.Play:
                    this.Play();
                    break;
                case Microsoft.Xbox.Controls.MediaCommand.Pause:
                    this.Pause();
                    break;
                case Microsoft.Xbox.Controls.MediaCommand.Stop:
                    this.Stop();
                    break;
            }
        }

        // ------------------------------------------------------------ helpers

        /// <summary>
        /// GETs the address on the client HTTP stack, off the UI thread; the answer (or the error)
        /// comes back on the UI dispatcher.
        /// </summary>
        private void Get(Uri address, CookieContainer cookies, Action<string> done, Action<Exception> failed)
        {
            Action<Delegate, object> onUi = (d, arg) => Dispatcher.Current.BeginInvoke(d, arg);
            if (address == null)
            {
                onUi(failed, new ArgumentNullException("MediaSource"));
                return;
            }

            try
            {
                var request = (HttpWebRequest)WebRequestCreator.ClientHttp.Create(address);
                request.Method = "GET";
                if (cookies != null)
                {
                    request.CookieContainer = cookies;
                }

                request.BeginGetResponse(
                    result =>
                    {
                        try
                        {
                            using (var response = (HttpWebResponse)request.EndGetResponse(result))
                            using (var reader = new StreamReader(response.GetResponseStream()))
                            {
                                onUi(done, reader.ReadToEnd());
                            }
                        }
                        catch (Exception error)
                        {
                            onUi(failed, error);
                        }
                    },
                    null);
            }
            catch (Exception error)
            {
                onUi(failed, error);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void Raise(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// The adaptive streaming plugin: its visual element is the SmoothStreamingMediaElement.
        /// </summary>
        private sealed class SmoothStreamingPlugin : IAdaptiveMediaPlugin
        {
            public SmoothStreamingPlugin()
            {
                this.Element = new SmoothStreamingMediaElement();
            }

            public event Action<IPlugin> PluginLoaded;

            public bool IsLoaded { get; private set; }

            public SmoothStreamingMediaElement Element { get; private set; }

            public FrameworkElement VisualElement
            {
                get { return this.Element; }
            }

            public void Load()
            {
                this.IsLoaded = true;
                Action<IPlugin> handler = this.PluginLoaded;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }
    }
}
