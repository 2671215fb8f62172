// Stand-in for Silverlight's System.Windows.Controls.Control: the base of the controls (no templates here).
namespace System.Windows.Controls
{
    /// <summary>
    /// The base of the elements the user works with.
    /// </summary>
    public abstract class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));

        protected Control()
        {
        }

        public bool IsEnabled
        {
            get { return (bool)this.GetValue(IsEnabledProperty); }
            set { this.SetValue(IsEnabledProperty, value); }
        }
    }
}
