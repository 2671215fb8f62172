// Stand-in for Silverlight's System.Windows.UIElement: the base of every visual element (no rendering, layout or input here yet).
namespace System.Windows
{
    /// <summary>
    /// The base of the elements that make up the visual tree.
    /// </summary>
    public abstract class UIElement : DependencyObject
    {
        protected UIElement()
        {
        }
    }
}
