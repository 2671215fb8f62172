/*
 * Wires gamepad navigation between the overlay's previous and next video buttons and ties their
 * focus to the player's overlay and transport bar. SetupNavigation registers each button with its
 * left and right neighbours; RegisterNavigation attaches focus, D-pad and thumbstick handlers that
 * share PlayerBar, FocusTransportBarButton and the ignoreThumbStick latch. Both properties must be
 * assigned before any handler fires.
 */
namespace Alnebex.Video.PlayerUI.Player {
    using Microsoft.Xbox.Samples.Video.UI;
    using Microsoft.Xbox.Input;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A partial class for the custom Overlay
    /// </summary>
    public partial class VideoInfoOverlay : CoreView {
        /// <summary>
        /// Instance field shared by both buttons' handlers: set when a right-stick push acts, and
        /// cleared only when the stick reports exactly (0,0), so each push acts once.
        /// </summary>
        private bool ignoreThumbStick;

        public Microsoft.Xbox.Controls.MediaTransport PlayerBar {
            get;
            set;
        }

        public Microsoft.Xbox.Controls.TransportBarButton FocusTransportBarButton {
            get;
            set;
        }

        public VideoInfoOverlay() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Calling this more than once adds another set of handlers to each button.
        /// </summary>
        public void SetupNavigation() {
            this.RegisterNavigation(null, this.btnPrevVideo, this.btnNextVideo);
            this.RegisterNavigation(this.btnPrevVideo, this.btnNextVideo, null);
        }

        /// <summary>
        /// A null neighbour makes that direction a no-op through SetFocus.
        /// </summary>
        private void RegisterNavigation(Button prevButton, Button button, Button nextButton) {
            Action<Button> SetFocus = delegate(Button b) {
                if (b != null)
                    b.Focus();
            };
            Action ShowPlayerBar = delegate() {
                    if (!this.PlayerBar.IsTransportBarVisible && Kinect.CurrentInputModality == InputModality.Controller) {
                        this.PlayerBar.ShowTransportBar(true);
                    }
                    // Focus moves to the transport button even when the bar was already visible.
                    this.FocusTransportBarButton.Focus();
                };
            Action HideOverlay = delegate() {
                this.PlayerBar.HideOverlay();
                this.PlayerBar.HideTransportBar();
            };
            button.GotFocus += delegate(object s, RoutedEventArgs e) {
                this.PlayerBar.ShowOverlay(true);
                if (Kinect.CurrentInputModality == InputModality.Controller) {
                    this.PlayerBar.ShowTransportBar(true);
                }
            };

            button.GamePadButtonDown += delegate(object s, GamePadButtonEventArgs e) {
                // Every gamepad button is marked handled here, including ones with no action
                // below.
                e.Handled = true;
                if (e.Button == GamePadButton.DPadLeft) {
                    SetFocus(prevButton);
                } else if (e.Button == GamePadButton.DPadRight) {
                    SetFocus(nextButton);
                } else if (e.Button == GamePadButton.DPadUp) {
                    ShowPlayerBar();
                } else if (e.Button == GamePadButton.A) {
                    HideOverlay();
                }
            };
            button.GamePadThumbStickMoved += delegate(object s, GamePadThumbStickMovedEventArgs e) {
                // Left-stick input is returned unhandled, so other handlers can still receive it.
                if (e.Side == GamePadSide.Left)
                    return;

                e.Handled = true;
                if (ignoreThumbStick) {
                    if (e.XPosition == 0 && e.YPosition == 0)
                        ignoreThumbStick = false;

                    return;
                }
                // Y is tested first, so a diagonal push such as X=0.95, Y=-0.95 shows the player
                // bar rather than moving focus.
                if (e.YPosition < -0.92) {
                    ignoreThumbStick = true;
                    ShowPlayerBar();
                }
                else if (e.XPosition > 0.92) {
                    ignoreThumbStick = true;
                    SetFocus(nextButton);
                }
                else if (e.XPosition < -0.92) {
                    ignoreThumbStick = true;
                    SetFocus(prevButton);
                }
            };
        }
    }
}
