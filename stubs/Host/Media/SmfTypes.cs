// Stand-in for the Silverlight Media Framework's playlist, chapter, marker, plugin, caption-stream, advertising and metadata types (Microsoft.SilverlightMediaFramework.Core.Media, .Plugins, .Plugins.Primitives, .Plugins.Primitives.Advertising, .Plugins.Advertising.VPAID, .Utilities.Metadata): plain data the player stand-in (SMFPlayer) reads.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
using Microsoft.SilverlightMediaFramework.Utilities.Metadata;
using Microsoft.Xbox.Media;

namespace Microsoft.SilverlightMediaFramework.Core.Media
{
    /// <summary>
    /// One piece of media for the player: where it is and how to play it.
    /// </summary>
    public class PlaylistItem
    {
        public PlaylistItem()
        {
            this.MarkerResources = new List<MarkerResource>();
            this.Chapters = new List<Chapter>();
            this.TimelineMarkers = new List<TimelineMediaMarker>();
        }

        public DeliveryMethods DeliveryMethod { get; set; }

        /// <summary>
        /// The stream: the player requests it (an HLS playlist) to open the item.
        /// </summary>
        public Uri MediaSource { get; set; }

        public string MediaAssetId { get; set; }

        /// <summary>
        /// Where playback starts (the resume point); null starts at the beginning.
        /// </summary>
        public TimeSpan? StartPosition { get; set; }

        public LicenseAcquirer LicenseAcquirer { get; set; }

        /// <summary>
        /// Item settings for the plugins, such as the ad request URL ("Microsoft.Advertising.FreeWheelUrl").
        /// </summary>
        public MetadataCollection CustomMetadata { get; set; }

        /// <summary>
        /// Caption files of the item (not fetched by the stand-in).
        /// </summary>
        public List<MarkerResource> MarkerResources { get; set; }

        public List<Chapter> Chapters { get; set; }

        /// <summary>
        /// Markers the player reports (TimelineMarkerReached) as playback passes their Begin.
        /// </summary>
        public List<TimelineMediaMarker> TimelineMarkers { get; set; }
    }

    /// <summary>
    /// A file of markers for an item (a caption file).
    /// </summary>
    public class MarkerResource
    {
        public Uri Source { get; set; }
    }

    /// <summary>
    /// A chapter point of an item.
    /// </summary>
    public class Chapter
    {
        public TimeSpan Begin { get; set; }
    }

    /// <summary>
    /// A marker on the timeline. The player gives each marker it shows a VisualElement (its tick on
    /// the seek bar).
    /// </summary>
    public class TimelineMediaMarker
    {
        public TimeSpan Begin { get; set; }

        public TimeSpan End { get; set; }

        public string Id { get; set; }

        public FrameworkElement VisualElement { get; set; }
    }
}

namespace Microsoft.SilverlightMediaFramework.Plugins
{
    /// <summary>
    /// A player plugin; PluginLoaded is raised once it is loaded.
    /// </summary>
    public interface IPlugin
    {
        event Action<IPlugin> PluginLoaded;

        bool IsLoaded { get; }
    }

    /// <summary>
    /// A plugin that plays media through its visual element.
    /// </summary>
    public interface IMediaPlugin : IPlugin
    {
        FrameworkElement VisualElement { get; }
    }

    /// <summary>
    /// The adaptive (smooth) streaming media plugin; its VisualElement is a SmoothStreamingMediaElement.
    /// </summary>
    public interface IAdaptiveMediaPlugin : IMediaPlugin
    {
    }
}

namespace Microsoft.SilverlightMediaFramework.Plugins.Primitives
{
    public enum MediaPluginState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        ForwardRewind,
    }

    public enum DeliveryMethods
    {
        NotSpecified,
        ProgressiveDownload,
        Streaming,
        AdaptiveStreaming,
    }

    /// <summary>
    /// A stream of the media, such as a caption stream.
    /// </summary>
    public class StreamMetadata
    {
        public string Language { get; set; }
    }

    /// <summary>
    /// The marker playback just reached.
    /// </summary>
    public class TimelineMarkerReachedInfo : EventArgs
    {
        public TimelineMarkerReachedInfo(TimelineMediaMarker marker)
        {
            this.Marker = marker;
        }

        public TimelineMediaMarker Marker { get; private set; }
    }
}

namespace Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising
{
    /// <summary>
    /// The arguments of the ad events (AdLoaded, AdStopped, AdSucceeded, AdFailed).
    /// </summary>
    public class ActiveCreativeEventArgs : EventArgs
    {
        public ActiveCreativeEventArgs(TimeSpan duration)
        {
            this.Duration = duration;
        }

        /// <summary>
        /// The length of the ad.
        /// </summary>
        public TimeSpan Duration { get; private set; }
    }
}

namespace Microsoft.SilverlightMediaFramework.Plugins.Advertising.VPAID
{
    /// <summary>
    /// What the player does when an ad fails: stop, or go on with the content.
    /// </summary>
    public enum FailurePolicyEnum
    {
        Abort,
        Continue,
    }
}

namespace Microsoft.SilverlightMediaFramework.Utilities.Metadata
{
    public class MetadataItem
    {
        public string Key { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Settings as key/value items.
    /// </summary>
    public class MetadataCollection : ObservableCollection<MetadataItem>
    {
        public void Add(string key, object value)
        {
            this.Add(new MetadataItem { Key = key, Value = value });
        }

        /// <summary>
        /// The value of the first item with the key, or null.
        /// </summary>
        internal object Find(string key)
        {
            MetadataItem item = this.FirstOrDefault(i => i.Key == key);
            return item == null ? null : item.Value;
        }
    }
}
