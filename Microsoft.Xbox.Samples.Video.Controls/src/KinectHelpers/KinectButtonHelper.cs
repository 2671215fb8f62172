/*
 * Gives buttons an attached boolean property that, when it changes to true, makes the button
 * magnetic unless the code is running inside a design tool. All the work happens in the change
 * callback. Because the default is false, the effect applies only on a change to true. Setting the
 * value back to false leaves IsMagnetic as it was.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Xbox.Input;

namespace Microsoft.Xbox.Samples.Video.Controls.KinectHelpers
{
    public static class KinectButtonHelper
    {
        /// <summary>
        /// The default of false means assigning false never triggers the callback on a fresh
        /// button.
        /// </summary>
        public static readonly DependencyProperty IsSmallButtonProperty =
            DependencyProperty.RegisterAttached(
                "IsSmallButton",
                typeof(bool),
                typeof(KinectButtonHelper),
                new PropertyMetadata(false, OnIsSmallButtonPropertyChanged));

        public static bool GetIsSmallButton(Button element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsSmallButtonProperty);
        }

        public static void SetIsSmallButton(Button element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsSmallButtonProperty, value);
        }

        /// <summary>
        /// The property can be attached to any DependencyObject through SetValue, so anything that
        /// is not a Button is ignored here.
        /// </summary>
        private static void OnIsSmallButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = d as Button;
            var isSet = (bool)e.NewValue;

            if (isSet && button != null)
            {
                KinectButtonHelper.ApplyAsSmallButton(button);
            }
        }

        private static void ApplyAsSmallButton(Button button)
        {
            // This is skipped in design tools so designer previews do not get the magnetic
            // behaviour.
            if (!DesignerProperties.IsInDesignTool)
                button.IsMagnetic = true;
        }
    }
}
