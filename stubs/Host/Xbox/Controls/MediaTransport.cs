// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls media transport (MediaTransport, TransportBar, TransportBarButton, MediaCommand): the player's control bar, with the console's own buttons (play/pause, rewind, fast forward, stop, closed captions, block, unblock) as children of the bar, and its overlay, as state only.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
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
            this.TransportBarButtons.CollectionChanged += this.OnTransportBarButtonsChanged;
            this.Markers = new ObservableCollection<object>();

            // The console's buttons; the app adds its own after them and may remove these.
            this.AddButton("Rewind", MediaCommand.Rewind);
            this.AddButton("Play", MediaCommand.Play);
            this.AddButton("Fast Forward", MediaCommand.FastForward);
            this.AddButton("Stop", MediaCommand.Stop);
            this.AddButton("Closed Captions", MediaCommand.None);
            this.AddButton("Block", MediaCommand.Block);
            this.AddButton("Unblock", MediaCommand.Unblock);
        }

        private void AddButton(string statusText, MediaCommand command)
        {
            this.TransportBarButtons.Add(new TransportBarButton { StatusText = statusText, Content = statusText, TargetMediaCommand = command });
        }

        /// <summary>
        /// The bar's buttons are its children, so they take the player's DataContext (the page's
        /// view model) for their bindings.
        /// </summary>
        private void OnTransportBarButtonsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (TransportBarButton button in (e.OldItems ?? new object[0]).OfType<TransportBarButton>())
            {
                this.TransportBar.ReplaceChild(button, null);
            }

            foreach (TransportBarButton button in (e.NewItems ?? new object[0]).OfType<TransportBarButton>())
            {
                this.TransportBar.ReplaceChild(null, button);
            }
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
