// Stand-in for Silverlight's System.Windows.UIElement: the base of every visual element, with its visibility, focus events and the console's gamepad events (no rendering or layout here).
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows
{
    /// <summary>
    /// The base of the elements that make up the tree. Focus and gamepad events bubble from the
    /// element to its ancestors; a host raises the gamepad ones with RaiseGamePadButtonDown and
    /// RaiseGamePadThumbStickMoved (on the focused element, as the console does).
    /// </summary>
    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register(
            "Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register(
            "Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        public static readonly DependencyProperty RenderTransformProperty = DependencyProperty.Register(
            "RenderTransform", typeof(Transform), typeof(UIElement), null);

        public static readonly DependencyProperty RenderTransformOriginProperty = DependencyProperty.Register(
            "RenderTransformOrigin", typeof(Point), typeof(UIElement), null);

        protected UIElement()
        {
        }

        public event RoutedEventHandler GotFocus;

        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// A gamepad button went down while this element or one inside it had the focus.
        /// </summary>
        public event EventHandler<GamePadButtonEventArgs> GamePadButtonDown;

        /// <summary>
        /// A thumbstick moved while this element or one inside it had the focus.
        /// </summary>
        public event EventHandler<GamePadThumbStickMovedEventArgs> GamePadThumbStickMoved;

        public Visibility Visibility
        {
            get { return (Visibility)this.GetValue(VisibilityProperty); }
            set { this.SetValue(VisibilityProperty, value); }
        }

        public double Opacity
        {
            get { return (double)this.GetValue(OpacityProperty); }
            set { this.SetValue(OpacityProperty, value); }
        }

        public Transform RenderTransform
        {
            get { return (Transform)this.GetValue(RenderTransformProperty); }
            set { this.SetValue(RenderTransformProperty, value); }
        }

        public Point RenderTransformOrigin
        {
            get { return (Point)this.GetValue(RenderTransformOriginProperty); }
            set { this.SetValue(RenderTransformOriginProperty, value); }
        }

        /// <summary>
        /// Nothing is laid out, so every element has no size.
        /// </summary>
        public Size RenderSize
        {
            get { return new Size(); }
        }

        /// <summary>
        /// The transform from this element to another of the same tree: with no layout, none moves
        /// anything. Elements of different trees throw ArgumentException, as on the console.
        /// </summary>
        public GeneralTransform TransformToVisual(UIElement visual)
        {
            if (visual != null && Root(visual) != Root(this))
            {
                throw new ArgumentException("The elements are not in the same tree.");
            }

            return new ScaleTransform();
        }

        /// <summary>
        /// Host: raises GamePadButtonDown on this element and then on each ancestor until one marks it
        /// handled; an element's handlers run first, then, when none handled it, the element's own
        /// response (a button clicks on A). Returns whether it was handled.
        /// </summary>
        public bool RaiseGamePadButtonDown(GamePadButton button)
        {
            var e = new GamePadButtonEventArgs(button) { OriginalSource = this };
            foreach (UIElement element in this.Route())
            {
                if (element.GamePadButtonDown != null)
                {
                    element.GamePadButtonDown(element, e);
                }

                if (!e.Handled)
                {
                    element.OnGamePadButtonDownCore(e);
                }

                if (e.Handled)
                {
                    break;
                }
            }

            return e.Handled;
        }

        /// <summary>
        /// Host: raises GamePadThumbStickMoved on this element and its ancestors until handled.
        /// </summary>
        public bool RaiseGamePadThumbStickMoved(GamePadSide side, double xPosition, double yPosition)
        {
            var e = new GamePadThumbStickMovedEventArgs(side, xPosition, yPosition) { OriginalSource = this };
            foreach (UIElement element in this.Route())
            {
                if (element.GamePadThumbStickMoved != null)
                {
                    element.GamePadThumbStickMoved(element, e);
                }

                if (e.Handled)
                {
                    break;
                }
            }

            return e.Handled;
        }

        internal virtual void OnGamePadButtonDownCore(GamePadButtonEventArgs e)
        {
        }

        internal virtual void OnFocusChanged(RoutedEventArgs e, bool got)
        {
        }

        /// <summary>
        /// Raises GotFocus (or LostFocus) on this element and its ancestors.
        /// </summary>
        internal void RaiseFocusEvent(bool got)
        {
            var e = new RoutedEventArgs { OriginalSource = this };
            foreach (UIElement element in this.Route())
            {
                element.OnFocusChanged(e, got);
                RoutedEventHandler handler = got ? element.GotFocus : element.LostFocus;
                if (handler != null)
                {
                    handler(element, e);
                }
            }
        }

        /// <summary>
        /// This element and its ancestors, innermost first.
        /// </summary>
        internal IEnumerable<UIElement> Route()
        {
            for (DependencyObject current = this; current != null; current = VisualTreeHelper.GetParent(current))
            {
                UIElement element = current as UIElement;
                if (element != null)
                {
                    yield return element;
                }
            }
        }

        private static DependencyObject Root(DependencyObject element)
        {
            DependencyObject parent;
            while ((parent = VisualTreeHelper.GetParent(element)) != null)
            {
                element = parent;
            }

            return element;
        }
    }
}
