// Stand-in for Silverlight's System.Windows.Controls.Control: the base of the controls, with focus and IsEnabled (only a Template the XAML sets is applied: no default styles).
using System.Windows.Input;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    /// <summary>
    /// The base of the elements the user works with. Only a Template set on the control is applied
    /// (its elements become the control's child, then OnApplyTemplate); without one
    /// GetTemplateChild returns null.
    /// </summary>
    public abstract class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true, OnIsEnabledChanged));

        public static readonly DependencyProperty IsTabStopProperty = DependencyProperty.Register(
            "IsTabStop", typeof(bool), typeof(Control), new PropertyMetadata(true));

        public static readonly DependencyProperty TemplateProperty = DependencyProperty.Register(
            "Template", typeof(ControlTemplate), typeof(Control), new PropertyMetadata(OnTemplateChanged));

        private FrameworkElement templateRoot;

        protected Control()
        {
        }

        public event DependencyPropertyChangedEventHandler IsEnabledChanged;

        public bool IsEnabled
        {
            get { return (bool)this.GetValue(IsEnabledProperty); }
            set { this.SetValue(IsEnabledProperty, value); }
        }

        public bool IsTabStop
        {
            get { return (bool)this.GetValue(IsTabStopProperty); }
            set { this.SetValue(IsTabStopProperty, value); }
        }

        public ControlTemplate Template
        {
            get { return (ControlTemplate)this.GetValue(TemplateProperty); }
            set { this.SetValue(TemplateProperty, value); }
        }

        /// <summary>
        /// Console: whether the Kinect cursor is drawn to the control.
        /// </summary>
        public bool IsMagnetic { get; set; }

        protected object DefaultStyleKey { get; set; }

        /// <summary>
        /// Gives the control the focus (GotFocus/LostFocus bubble); false when it is disabled or
        /// not a tab stop.
        /// </summary>
        public bool Focus()
        {
            if (!this.IsEnabled || !this.IsTabStop)
            {
                return false;
            }

            FocusManager.SetFocusedElement(this);
            return true;
        }

        public bool ApplyTemplate()
        {
            if (this.templateRoot != null || this.Template == null || this.Template.Content == null)
            {
                return false;
            }

            this.templateRoot = XamlLoader.LoadTemplateContent(this.Template) as FrameworkElement;
            if (this.templateRoot == null)
            {
                return false;
            }

            this.ReplaceChild(null, this.templateRoot);
            this.OnApplyTemplate();
            return true;
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            return this.templateRoot == null ? null : this.templateRoot.FindName(childName) as DependencyObject;
        }

        protected virtual void OnGotFocus(RoutedEventArgs e)
        {
        }

        protected virtual void OnLostFocus(RoutedEventArgs e)
        {
        }

        protected virtual void OnMouseEnter(MouseEventArgs e)
        {
        }

        protected virtual void OnMouseLeave(MouseEventArgs e)
        {
        }

        protected virtual void OnLostMouseCapture(MouseEventArgs e)
        {
        }

        internal override void OnFocusChanged(RoutedEventArgs e, bool got)
        {
            if (got)
            {
                this.OnGotFocus(e);
            }
            else
            {
                this.OnLostFocus(e);
            }
        }

        private static void OnTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Control)d).ApplyTemplate();
        }

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (Control)d;
            if (control.IsEnabledChanged != null)
            {
                control.IsEnabledChanged(control, e);
            }
        }
    }
}
