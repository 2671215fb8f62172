// Stand-in for the Blend SDK's System.Windows.Interactivity.Behavior: reusable behavior attached to one element.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attach runs OnAttached with AssociatedObject set; Detach runs OnDetaching and clears it.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected Behavior()
        {
        }

        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            this.AssociatedObject = (T)dependencyObject;
            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
