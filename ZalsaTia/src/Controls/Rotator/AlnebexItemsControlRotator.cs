/*
 * Rotator that, on gaining focus, sets HasFocus, shows its border and enlarges itself about its
 * centre; losing focus runs the base handler and returns it to scale 1. The focus scale defaults
 * to 1.03, and OnApplyTemplate replaces it with the FocusSizeMultiplier application resource when
 * that resource reads as a double.
 */
namespace ZalsaTia.Controls.Rotator
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ZalsaTia.UI;
    using ZalsaTia.UI.SharedItemViews;
    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Samples.Video.Controls.Rotator;

    public class AlnebexItemsControlRotator : ItemsControlRotator
    {
        private double _focusSizeMultiplier = 1.03;
        private const string _focusBorderName = "FocusBorder";

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            double multiplier = _focusSizeMultiplier;

            try{
                // A missing key or a value that is not a double makes this cast throw; the empty
                // catch then leaves the 1.03 default, or any earlier value, in place.
                multiplier = (double)Application.Current.Resources["FocusSizeMultiplier"];
            }catch{}

            _focusSizeMultiplier = multiplier;
        }

        /// <summary>
        /// Overrides the base handler without calling it, so HasFocus and the border are set here
        /// before scaling up.
        /// </summary>
        protected override void ItemsRotator_GotFocus(object sender, RoutedEventArgs e)
        {
            HasFocus = true;

            SetBorderVisibility(Visibility.Visible);

            _ScaleRotatorSize(_focusSizeMultiplier);
        }

        protected override void ItemsRotator_LostFocus(object sender, RoutedEventArgs e)
        {
            base.ItemsRotator_LostFocus(sender, e);

            _ScaleRotatorSize(1);
        }

        private void _ScaleRotatorSize(double multiplier)
        {
            ScaleTransform st = new ScaleTransform();
            st.ScaleX = multiplier; st.ScaleY = multiplier;

            // Origin (.5, .5) scales about the centre: at 1.03 a 200-pixel-wide rotator draws 206
            // wide, 3 pixels past each edge, and scale 1 restores its normal size.
            RenderTransformOrigin = new System.Windows.Point(.5, .5);
            RenderTransform = st;
        }

        /// <summary>
        /// A and C both run the command of the shown item; other buttons are ignored. Content that
        /// is not a AlnebexItemViewModel does nothing.
        /// </summary>
        public override void ItemsControlRotator_GamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            if (e.Button == GamePadButton.A || e.Button == GamePadButton.C)
            {
                ContentPresenter cp = transitioningContentControl.GetSelectedContent();
                object theVm = cp.Content;

                if (theVm is AlnebexItemViewModel)
                {
                    (theVm as AlnebexItemViewModel).ItemCommand.Execute(null);
                }
            }
        }
    }
}
