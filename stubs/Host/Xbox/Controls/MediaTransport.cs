// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls media transport (MediaTransport, TransportBar, TransportBarButton, MediaCommand): the player's control bar and overlay, as state only.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    public enum MediaCommand
    {
        None,
        Play,
        Pause,
        Stop,
        Rewind,
        FastForward,
        Block,
        Unblock,
    }

    public class MediaCommandEventArgs : EventArgs
    {
        public MediaCommandEventArgs(MediaCommand mediaCommand)
        {
            this.MediaCommand = mediaCommand;
        }

        public MediaCommand MediaCommand { get; private set; }
    }

    public class TransportBar : Control
    {
    }

    public class TransportBarButton : Button
    {
        public static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register(
            "StatusText", typeof(string), typeof(TransportBarButton), null);

        public string StatusText
        {
            get { return (string)this.GetValue(StatusTextProperty); }
            set { this.SetValue(StatusTextProperty, value); }
        }

        public MediaCommand TargetMediaCommand { get; set; }
    }

    /// <summary>
    /// The player's transport bar (its buttons) and overlay: what is shown is kept as state; the
    /// player sets Position and EndPosition.
    /// </summary>
    public class MediaTransport : Control
    {
        private bool isOverlayVisible;

        public MediaTransport()
        {
            this.TransportBar = new TransportBar();
            this.TransportBarButtons = new ObservableCollection<TransportBarButton>();
            this.Markers = new ObservableCollection<object>();
        }

        public event EventHandler IsOverlayVisibleChanged;

        public TransportBar TransportBar { get; private set; }

        public ObservableCollection<TransportBarButton> TransportBarButtons { get; private set; }

        public ObservableCollection<object> Markers { get; private set; }

        public Style TransportBarButtonStyle { get; set; }

        public object UpperOverlayContent { get; set; }

        public bool IsPlayCountUsageEnabled { get; set; }

        public TimeSpan Position { get; set; }

        public TimeSpan EndPosition { get; set; }

        public bool IsTransportBarVisible { get; private set; }

        public bool IsOverlayVisible
        {
            get
            {
                return this.isOverlayVisible;
            }

            private set
            {
                if (this.isOverlayVisible != value)
                {
                    this.isOverlayVisible = value;
                    if (this.IsOverlayVisibleChanged != null)
                    {
                        this.IsOverlayVisibleChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void ShowTransportBar(bool useTransitions)
        {
            this.IsTransportBarVisible = true;
        }

        public void HideTransportBar()
        {
            this.IsTransportBarVisible = false;
        }

        public void ShowOverlay(bool useTransitions)
        {
            this.IsOverlayVisible = true;
        }

        public void HideOverlay()
        {
            this.IsOverlayVisible = false;
        }

        public void HideStatus()
        {
        }
    }
}
