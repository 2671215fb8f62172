// Stand-in for Silverlight's System.Windows.DependencyPropertyChangedEventArgs and its handler: what a change callback is told.
namespace System.Windows
{
    public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);

    /// <summary>
    /// The property that changed with its value before and after the change.
    /// </summary>
    public sealed class DependencyPropertyChangedEventArgs
    {
        public DependencyPropertyChangedEventArgs()
        {
        }

        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            this.Property = property;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public DependencyProperty Property { get; private set; }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }
}
