/*
 * Shows an exit button only while Kinect is the current input modality. A click runs a bound
 * command if one is set, and otherwise sends a back-navigation message. Visibility is recomputed
 * on Loaded, on each modality change while the control is loaded, and after the template is
 * applied. On entering Kinect mode, the control remembers which control had focus. On leaving
 * Kinect mode, if focus has moved since then, focus is reset to the page's start element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace Microsoft.Xbox.Samples.Video.Controls.NuiBack
{
    [TemplatePart(Name = "ExitButton", Type = typeof(ButtonBase))]
    public class NuiBackButton : Control
    {
        /// <summary>
        /// The button starts collapsed until UpdateVisibility sees the Kinect modality.
        /// </summary>
        public static readonly DependencyProperty ButtonVisibilityProperty =
            DependencyProperty.Register("ButtonVisibility", typeof(Visibility), typeof(NuiBackButton), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty OnClickCommandProperty =
            DependencyProperty.Register("OnClickCommand", typeof(ICommand), typeof(NuiBackButton), new PropertyMetadata(null));

        /// <summary>
        /// This holds the control that had focus when Kinect mode began, so leaving Kinect mode can
        /// tell whether focus moved in the meantime.
        /// </summary>
        private Control _prevFocus;
        private Button exitButton;

        public NuiBackButton()
        {
            Loaded += NuiBackButton_Loaded;
            Unloaded += NuiBackButton_Unloaded;

            GotFocus += NuiBackButton_GotFocus;

            DefaultStyleKey = typeof(NuiBackButton);
        }

        private void NuiBackButton_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only focus on the control itself is passed on to the template's exit button, so
            // focus already inside the template is left alone.
            if (exitButton != null && FocusManager.GetFocusedElement() == this)
                exitButton.Focus();
        }

        void NuiBackButton_Unloaded(object sender, RoutedEventArgs e)
        {
            // This pairs with the subscription in Loaded, so modality changes are not handled
            // while the control is unloaded.
            Kinect.InputModalityChanged -= Kinect_InputModalityChanged;
        }

        private void NuiBackButton_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateVisibility();

            Kinect.InputModalityChanged += Kinect_InputModalityChanged;
        }

        private void Kinect_InputModalityChanged(object sender, InputModalityChangedEventArgs e)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            if (Kinect.CurrentInputModality == InputModality.Kinect)
            {
                _prevFocus = FocusManager.GetFocusedElement() as Control;
                ButtonVisibility = Visibility.Visible;
            }
            else
            {
                // Focus is reset only if the button was actually shown and focus has changed since
                // Kinect mode started. For example, if focus ended up on the now-hidden exit
                // button, it goes back to the page's start focus.
                if (ButtonVisibility == Visibility.Visible && _prevFocus != FocusManager.GetFocusedElement())
                {
                    var page = VisualTreeQueryHelper.FindParentOfType<Page>(this.exitButton);
                    if (page != null)
                    {
                        GamePadFocusManager.SetFocusOnStartFocus(page);
                    }
                }
                ButtonVisibility = Visibility.Collapsed;
            }
        }

        public Visibility ButtonVisibility
        {
            get { return (Visibility)GetValue(ButtonVisibilityProperty); }
            // The setter is private, so only UpdateVisibility changes the visibility.
            private set { SetValue(ButtonVisibilityProperty, value); }
        }

        public ICommand OnClickCommand
        {
            get { return (ICommand)GetValue(OnClickCommandProperty); }
            set { SetValue(OnClickCommandProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // A ButtonBase that is not a Button yields null here, so no click handler is wired and
            // no magnetism is set.
            exitButton = GetTemplateChild("ExitButton") as Button;

            if (exitButton != null)
            {
                exitButton.Click += ExitButton_Click;
                exitButton.IsMagnetic = true;
            }

            // This runs again because the template may be applied after Loaded has already set the
            // visibility.
            UpdateVisibility();

            base.OnApplyTemplate();
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnClickCommand != null)
            {
                // A bound command takes precedence over the default back navigation and is
                // executed with a null parameter.
                OnClickCommand.Execute(null);
            }
            else
            {
                Messenger.Default.Send(new NavigateBackMessage());
            }
        }
    }
}
