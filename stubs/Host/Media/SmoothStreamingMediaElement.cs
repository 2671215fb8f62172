// Stand-in for Smooth Streaming's Microsoft.Web.Media.SmoothStreaming.SmoothStreamingMediaElement (and SeekCompletedEventArgs): the adaptive plugin's media element; the SMF player stand-in raises its MediaOpened and SeekCompleted. Nothing is decoded or drawn.
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Web.Media.SmoothStreaming
{
    public class SeekCompletedEventArgs : EventArgs
    {
        public SeekCompletedEventArgs(bool success)
        {
            this.Success = success;
        }

        public bool Success { get; private set; }
    }

    /// <summary>
    /// The element the stream plays in. Its CookieContainer, when set, goes with the stream requests.
    /// </summary>
    public class SmoothStreamingMediaElement : Control
    {
        public event RoutedEventHandler MediaOpened;

        public event EventHandler<SeekCompletedEventArgs> SeekCompleted;

        public CookieContainer CookieContainer { get; set; }

        internal void RaiseMediaOpened()
        {
            RoutedEventHandler handler = this.MediaOpened;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }
        }

        internal void RaiseSeekCompleted()
        {
            EventHandler<SeekCompletedEventArgs> handler = this.SeekCompleted;
            if (handler != null)
            {
                handler(this, new SeekCompletedEventArgs(true));
            }
        }
    }
}
